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
	readonly List<string> log = new List<string>();

	public FeedbackServiceTests()
	{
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
	public void FeedbackSentFromTheMenuKeepsNameAndTextWithGameInfo()
	{
		// Title, campaign, development info, feedback: a name and a text typed, then send.
		Host.Out = new StringWriter();
		Host.frameLimit = 0;
		Host.Start();
		Host.Run(new StringReader("wait 3\nkey Space\nwait 1\nclick main_campaignBtn\nwait 1\nclick devButton\nwait 1\nclick feedbackBtn\nwait 1\n"
			+ "click feedbackName\ntype Tester\nclick feedbackText\ntype The bridge level is too hard.\nwait 0.2\nclick feedbackSend\n"));
		RunUntil(() => service.forms.Count > 0);

		Assert.Single(service.forms);
		Assert.Equal("Tester", service.forms[0]["entry.783160469"]);
		// The game's info (version, scene, play time) follows the text in brackets.
		string info = fgm.InfoToAppendInFeedback();
		Assert.StartsWith("The bridge level is too hard. [" + info.Substring(0, info.IndexOf("played")), service.forms[0]["entry.719265776"]);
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
