// Stand-in for the Unity engine: saved preferences, the application, logging, gizmos and web
// requests. Application calls are recorded in Engine for the host and printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();

		/// <summary>Host side: keeps the preferences in this file, read now and written by Save.</summary>
		public static void Open(string path)
		{
			file = path;
			if (!File.Exists(path)) return;
			foreach (var parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
				values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
					: parts[1] == "f" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
		}

		/// <summary>
		/// Writes only after Open has named a file, one line per key with a type letter and value
		/// split by tabs. Unity's Save writes to the platform's preference store without such a
		/// step.
		/// </summary>
		public static void Save()
		{
			if (file != null)
				File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
					+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Engine.QuitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void LoadLevel(string name)
		{
			Engine.LevelToLoad = name;
			Debug.Log("Application.LoadLevel " + name);
		}

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing, where Unity draws the named icon at center in the Scene view.
		/// </summary>
		public static void DrawIcon(Vector3 center, string name) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	/// <summary>A real HTTP GET; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		readonly string url;
		readonly Task<byte[]> request;

		public WWW(string url)
		{
			this.url = url;
			request = Get(url);
		}

		static async Task<byte[]> Get(string url)
		{
			using var client = new HttpClient();
			using var response = await client.GetAsync(url);
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsByteArrayAsync();
		}

		public bool isDone => request.IsCompleted;
		public string error => request.IsFaulted ? request.Exception.InnerException.Message : null;
		public string text => request.IsCompletedSuccessfully ? Encoding.UTF8.GetString(request.Result) : "";
		public Texture2D texture => new Texture2D { name = url, bytes = request.IsCompletedSuccessfully ? request.Result : new byte[0] };
	}
}
