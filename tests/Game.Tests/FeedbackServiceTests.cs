using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// Feedback, player id and match upload against the replacement service, started here on a free local port.
public class FeedbackServiceTests : IDisposable
{
	readonly FeedbackService.Program service = new FeedbackService.Program();
	readonly WebApplication app;
	readonly string dataPath;
	readonly List<string> log = new List<string>();

	public FeedbackServiceTests()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-net-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);

		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		app = service.Build(new[] { "--urls", url, "--Logging:LogLevel:Default", "Warning" });
		app.StartAsync().GetAwaiter().GetResult();
		Environment.SetEnvironmentVariable("GAME_SERVICE_URL", url);

		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		Analytics.currentRecording = null;
		Application.logMessageReceived += OnLog;
		Cleanup.Do();
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		EngineLoop.Reset();
		app.StopAsync().GetAwaiter().GetResult();
		Environment.SetEnvironmentVariable("GAME_SERVICE_URL", null);
		Directory.Delete(dataPath, true);
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		log.Add(condition);
	}

	// Runs frames until done() holds, for at most ten seconds of real time (the replies come from another thread).
	static void RunUntil(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done() && sw.Elapsed.TotalSeconds < 10)
		{
			EngineLoop.RunFrame();
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void FeedbackFormKeepsNameAndTextWithGameInfo()
	{
		// As FeedbackMenu.DoSend passes the typed name and text.
		string text = "The bridge level is too hard." + " [" + fgm.InfoToAppendInFeedback() + "]";
		Analytics.DoSendFeedback("Tester", text);
		RunUntil(() => log.Contains("Done, either with success or failure."));

		Assert.Single(service.forms);
		Assert.Equal("Tester", service.forms[0]["entry.783160469"]);
		Assert.Equal(text, service.forms[0]["entry.719265776"]);
	}

	[Fact]
	public void CreateIdKeepsTheReplyAndTheMatchIsStoredUnderIt()
	{
		fgm.inst.StartCoroutine(Analytics.CreateID());
		RunUntil(() => Analytics.GetID() != "");
		string id = Analytics.GetID();
		Assert.True(service.documents["players"].ContainsKey(id));

		// The end of a battle: the scores go into the recording, which is uploaded (PointScorer, manager.Lose).
		Analytics.currentRecording.redScore = 40;
		Analytics.currentRecording.loss = true;
		Analytics.UploadMatch();
		RunUntil(() => service.documents.ContainsKey("players/" + id));

		Dictionary<string, JsonNode> kept = service.documents["players/" + id];
		Assert.Single(kept);
		foreach (JsonNode match in kept.Values)
		{
			Assert.Equal(40, (int)match["redScore"]);
			Assert.True((bool)match["loss"]);
		}
	}

	[Fact]
	public void OptedOutPlayerSendsNothing()
	{
		PlayerPrefs.SetInt("Analytics", 0);
		fgm.inst.StartCoroutine(Analytics.CreateID());
		Analytics.UploadMatch();
		Stopwatch sw = Stopwatch.StartNew();
		RunUntil(() => sw.Elapsed.TotalSeconds > 1);

		Assert.Empty(service.documents);
		Assert.Equal("", Analytics.GetID());
	}
}
