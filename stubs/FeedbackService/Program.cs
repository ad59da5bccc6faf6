// Stands in for the form service and the JSON database service the game posts to (feedback forms, player ids, match recordings).
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace FeedbackService
{
	public class Program
	{
		// Posted forms: each form's fields, in the order they arrived.
		public readonly List<Dictionary<string, string>> forms = new List<Dictionary<string, string>>();
		// Posted documents: path (without ".json") -> key -> document.
		public readonly Dictionary<string, Dictionary<string, JsonNode>> documents = new Dictionary<string, Dictionary<string, JsonNode>>();

		public static void Main(string[] args)
		{
			new Program().Build(args).Run();
		}

		// Builds the service; --urls (e.g. http://127.0.0.1:5055) chooses where it listens.
		public WebApplication Build(string[] args)
		{
			WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
			WebApplication app = builder.Build();

			app.MapPost("/forms/d/e/{formId}/formResponse", async (HttpRequest req) =>
			{
				IFormCollection form = await req.ReadFormAsync();
				Dictionary<string, string> fields = new Dictionary<string, string>();
				foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> f in form)
				{
					fields[f.Key] = f.Value.ToString();
				}
				lock (forms)
				{
					forms.Add(fields);
				}
				return Results.Text("Your response has been recorded.");
			});
			app.MapGet("/forms/d/e/{formId}/formResponse", () =>
			{
				lock (forms)
				{
					return Results.Json(forms);
				}
			});

			// A POST pushes the document under its path with a fresh key and answers {"name":"<key>"}.
			app.MapPost("/{**path}", async (string path, HttpRequest req) =>
			{
				if (!path.EndsWith(".json"))
				{
					return Results.NotFound();
				}
				JsonNode doc = await JsonNode.ParseAsync(req.Body);
				string key = "-" + Guid.NewGuid().ToString("N");
				string at = path.Substring(0, path.Length - ".json".Length);
				lock (documents)
				{
					if (!documents.ContainsKey(at))
					{
						documents[at] = new Dictionary<string, JsonNode>();
					}
					documents[at][key] = doc;
				}
				return Results.Json(new Dictionary<string, string> { { "name", key } });
			});
			// A GET of a path answers the documents kept under it, by key (null if none).
			app.MapGet("/{**path}", (string path) =>
			{
				if (!path.EndsWith(".json"))
				{
					return Results.NotFound();
				}
				string at = path.Substring(0, path.Length - ".json".Length);
				lock (documents)
				{
					if (!documents.ContainsKey(at))
					{
						return Results.Text("null", "application/json");
					}
					JsonObject o = new JsonObject();
					foreach (KeyValuePair<string, JsonNode> d in documents[at])
					{
						o[d.Key] = d.Value == null ? null : d.Value.DeepClone();
					}
					return Results.Text(o.ToJsonString(), "application/json");
				}
			});
			return app;
		}
	}
}
