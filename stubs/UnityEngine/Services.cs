// Stand-in for the engine's services: saved preferences, the application's paths and settings,
// file loading, sound (printed), animation clips (timed, with events) and physics types that
// only hold values (contacts are delivered by the host).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Kept in memory; Save writes them to PlayerPrefs.txt in persistentDataPath, read at the next start.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;
		private static string loadedFrom;

		/// <summary>A new start reads the saved file again; what was not saved is gone.</summary>
		internal static void Reload() { values = null; }

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				loadedFrom = FilePath;
				values = new Dictionary<string, string>();
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Replace("\\\\", "\\");
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value.Replace("\\", "\\\\").Replace("\n", "\\n"));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public enum SystemLanguage { English, Japanese, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	/// <summary>Settings come from the environment: GAME_SAVE_DIR, LANG and GAME_OFFLINE (see README).</summary>
	public static class Application
	{
		public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") is string dir && dir != ""
			? Path.GetFullPath(dir) : Path.Combine(Environment.CurrentDirectory, "save");
		public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static SystemLanguage systemLanguage = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja")
			? SystemLanguage.Japanese : SystemLanguage.English;
		public static NetworkReachability internetReachability = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1"
			? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

		/// <summary>The renderer is not rebuilt: writes a blank 1x1 white JPEG in persistentDataPath.</summary>
		public static void CaptureScreenshot(string filename)
		{
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(BlankJpeg));
			Console.WriteLine("[screenshot] " + filename);
		}

		private const string BlankJpeg = "/9j/4AAQSkZJRgABAQAAAQABAAD/2wBDABALDA4MChAODQ4SERATGCgaGBYWGDEjJR0oOjM9PDkzODdASFxOQERXRTc4UG1RV19iZ2hnPk1xeXBkeFxlZ2P/wAALCAABAAEBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAB//EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8AQH//2Q==";
	}

	/// <summary>Reads a file of this machine (a path or a file:// URL) at once; a coroutine waiting on it resumes next frame.</summary>
	public class WWW
	{
		public byte[] bytes { get; private set; }

		public WWW(string url)
		{
			bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
		}

		public static string EscapeURL(string s, System.Text.Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}

	public sealed class WaitForEndOfFrame { }

	public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

	/// <summary>Prints what starts playing, unless muted.</summary>
	public class AudioSource : Behaviour
	{
		public bool mute;
		public AudioClip clip;
		public void Play()
		{
			if (!mute && clip != null) Console.WriteLine("[" + name + "] play " + clip.name);
		}
		public void Pause() { }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volume)
		{
			if (!mute && clip != null) Console.WriteLine("[" + name + "] " + clip.name + (volume < 1f ? " (volume " + volume + ")" : ""));
		}
	}

	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	/// <summary>Plays for length seconds of scaled time and sends its events to its object.</summary>
	public class Animation : Behaviour
	{
		public float length = 1f;
		public bool playAutomatically;
		public AnimationEvent[] events;
		private float playedTime = -1f;

		public bool isPlaying { get { return playedTime >= 0f; } }
		public void Play()
		{
			playedTime = 0f;
			Console.WriteLine("[" + name + "] animation plays");
		}

		private void OnEnable() { if (playAutomatically) Play(); }
		private void OnDisable() { playedTime = -1f; }

		private void Update()
		{
			if (!isPlaying) return;
			float before = playedTime;
			playedTime += Time.deltaTime;
			foreach (AnimationEvent e in events)
				if (e.time >= before && e.time < playedTime) gameObject.SendMessage(e.functionName, null);
			if (playedTime >= length) playedTime = -1f;
		}
	}

	public enum ForceMode2D { Force, Impulse }

	/// <summary>No simulation: holds the body's values; an impulse adds to the velocity (mass 1).</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public bool fixedAngle;
		public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity += force;
		}
	}

	public class Collider2D : Behaviour { public bool isTrigger; }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
		public Vector2 offset;
	}

	public class Collision2D
	{
		public Collider2D collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Collision2D(Collider2D collider) { this.collider = collider; }
	}
}
