using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets its own save folder, a fixed random seed and the console's output.</summary>
public abstract class SceneTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	protected readonly string save = Directory.CreateTempSubdirectory("game-test").FullName;
	protected readonly StringWriter output = new StringWriter();
	protected Shell shell;

	protected SceneTest()
	{
		Application.persistentDataPath = save;
		Application.systemLanguage = SystemLanguage.English;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UnityEngine.Random.InitState(7);
		Console.SetOut(output);
	}

	protected GameManager gm { get { return GameManager.Instance; } }

	protected Shell Game() { return shell = GameScene.Build(); }

	/// <summary>Runs typed commands and returns what they printed.</summary>
	protected string Do(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string c in commands) shell.Execute(c);
		return output.ToString().Substring(start);
	}

	/// <summary>Writes a save as an earlier session would have left it.</summary>
	protected void Saved(params object[] keysAndValues)
	{
		for (int i = 0; i < keysAndValues.Length; i += 2)
			if (keysAndValues[i + 1] is int n) PlayerPrefs.SetInt((string)keysAndValues[i], n);
			else PlayerPrefs.SetString((string)keysAndValues[i], (string)keysAndValues[i + 1]);
		PlayerPrefs.Save();
	}

	/// <summary>The object of that name whose ancestors include the names before it.</summary>
	protected static GameObject Obj(params string[] path)
	{
		return Engine.Objects.First(o => o.name == path[path.Length - 1] && path.Take(path.Length - 1).All(p => Shell.SelfOrAncestor(o, t => t.name == p)));
	}

	protected static string Text(params string[] path) { return Obj(path).GetComponent<UILabel>().text; }
	protected static string SpriteOf(params string[] path) { return Obj(path).GetComponent<UISprite>().spriteName; }
	protected static bool Active(params string[] path) { return Obj(path).activeInHierarchy; }

	protected static T Get<T>(object target, string field) { return (T)Shell.Field(target, field).GetValue(target); }

	protected static int Count(string text, string part) { return text.Split(part).Length - 1; }

	/// <summary>A first pick of characters 0 and 1 and a started run.</summary>
	protected string StartRun()
	{
		return Do("click start", "click 0", "click 1", "click ok", "wait 1.1");
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(save, true);
	}
}
