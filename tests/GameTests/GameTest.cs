using System;
using System.IO;
using Facebook;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a clean engine, the levels as shipped, fresh game state and its own PlayerPrefs file and data folder.
public abstract class GameTest : IDisposable
{
	static readonly int[,,] levels = (int[,,])GameContext.mapLevel.Clone();
	protected readonly string dir = Directory.CreateTempSubdirectory("bomb").FullName;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Engine.Reset();
		FB.Reset();
		PlayerPrefs.filePath = Path.Combine(dir, "prefs.txt");
		Application.dataPath = dir;
		Array.Copy(levels, GameContext.mapLevel, levels.Length);
		GameContext.reset();
		GameContext.resetPlayer();
		GameContext.NUMBER_LIVES_PLAYER = 2;
		GameContext.curLevelMap = 0;
		GameContext.userMap = false;
		UserLevelMap.userMap = new int[11, 27];
		UserLevelMap.construction = string.Empty;
		UnityEngine.Random.InitState(7);
		Engine.SceneBuilder = Scenes.Build;
		Console.SetOut(output);
	}

	/// <summary>Loads a scene and runs its first frame, as the example does.</summary>
	protected static void Load(string scene) { Engine.Load(scene); Engine.Frame(); }

	/// <summary>Typed commands, as the example takes them.</summary>
	protected static void Do(params string[] commands) { foreach (string c in commands) Program.Command(c); }

	protected string Printed { get { return output.ToString(); } }

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		Directory.Delete(dir, true);
	}
}
