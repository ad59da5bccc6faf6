/*
 * Runs a real SMTP round trip: a netDumbster server listens on a free loopback port, the test
 * points GAME_SMTP_HOST and GAME_SMTP_PORT at it, calls mono_gmail.FlambergeFeedback once, then
 * checks the single received mail's subject and body.
 */
using System;
using System.Net;
using System.Net.Sockets;
using netDumbster.smtp;
using Xunit;

public class MailTests
{
	[Fact]
	public void FeedbackMailReachesTheLocalServer()
	{
		// Port 0 lets the system pick a free port; the listener is stopped at once so the SMTP
		// server can bind that port.
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		SimpleSmtpServer server = Configuration.Configure().WithAddress(IPAddress.Loopback).WithPort(port).Build();
		Environment.SetEnvironmentVariable("GAME_SMTP_HOST", "127.0.0.1");
		Environment.SetEnvironmentVariable("GAME_SMTP_PORT", port.ToString());
		try
		{
			mono_gmail.FlambergeFeedback("Tester", "The bridge level is too hard. [info]", "Bridge level");

			Assert.Equal(1, server.ReceivedEmailCount);
			SmtpMessage mail = server.ReceivedEmail[0];
			Assert.Equal("Bridge level", mail.Subject);
			Assert.Contains("Tester", mail.MessageParts[0].BodyData);
			Assert.Contains("The bridge level is too hard. [info]", mail.MessageParts[0].BodyData);
		}
		finally
		{
			// Runs even when an assertion fails; setting a variable to null deletes it.
			server.Stop();
			Environment.SetEnvironmentVariable("GAME_SMTP_HOST", null);
			Environment.SetEnvironmentVariable("GAME_SMTP_PORT", null);
		}
	}
}
