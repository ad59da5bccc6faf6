using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start: the host's title scene driven through the same typed commands a player gives it.
public class HostTests
{
	[Fact]
	public void NewGameFromTheTitleMakesASaveAndLoadsTheNextScene()
	{
		string data = Path.Combine(Path.GetTempPath(), "hostTests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		EngineLoop.Reset();
		StringWriter output = new StringWriter();
		Host.Out = output;
		string name = "host" + Guid.NewGuid().ToString("N").Substring(0, 6);

		Host.Start();
		Host.Run(new StringReader("wait 3\nkey Space\nwait 1\nclick main_campaignBtn\nwait 1\nclick newGameButton\nwait 1\n"
			+ "click nameEntryBtn\ntype " + name + "\nkey Return\nwait 0.5\nclick start\nwait 6\nquit\n"));

		Assert.True(gameSaveLoader.Exists(name + ".flam"), output.ToString());
		Assert.Equal(name, fgm.CurrentSave().saveName);
		Assert.Equal("developmentNotice", SceneManager.GetActiveScene().name);
	}
}
