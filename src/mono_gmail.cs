using UnityEngine;
using System.Net.Mail;

/// <summary>
/// Sends player feedback as an e-mail. The mail server and both addresses are settings
/// (GAME_SMTP_HOST, GAME_SMTP_PORT, GAME_SMTP_FROM, GAME_SMTP_TO) that default to this machine.
/// </summary>
public static class mono_gmail
{
	public static void FlambergeFeedback(string name, string message, string subject)
	{
		string host = Setting("GAME_SMTP_HOST", "localhost");
		int port = int.Parse(Setting("GAME_SMTP_PORT", "25"));

		MailMessage mail = new MailMessage(Setting("GAME_SMTP_FROM", "game@localhost"), Setting("GAME_SMTP_TO", "feedback@localhost"));
		mail.Subject = subject;
		// The player's name heads the body; the message already carries the game info.
		mail.Body = "From: " + name + "\n\n" + message;

		SmtpClient smtp = new SmtpClient(host, port);
		try
		{
			smtp.Send(mail);
			Debug.Log("Feedback mailed.");
		}
		catch (SmtpException e)
		{
			// A failed send is only logged, so the feedback screen carries on.
			Debug.Log("Feedback mail failed: " + e.Message);
		}
		smtp.Dispose();
		mail.Dispose();
	}

	static string Setting(string key, string fallback)
	{
		string v = System.Environment.GetEnvironmentVariable(key);
		if (string.IsNullOrEmpty(v))
		{
			return fallback;
		}
		return v;
	}
}
