using System;
using System.IO;
using System.Runtime.CompilerServices;

// One data folder (saves, PlayerPrefs) for the whole run: the game reads its save folder once,
// into statics, as it does in a real run.
static class TestData
{
	[ModuleInitializer]
	internal static void Init()
	{
		string data = Path.Combine(Path.GetTempPath(), "gameTests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
	}
}
