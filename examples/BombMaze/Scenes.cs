using UnityEngine;

// The scenes the game loads by name, built in code (the art is blank).
public static class Scenes
{
	public static void Build(string name)
	{
		switch (name)
		{
		case "MainGame": MainGameScene.Build(); break;
		case "UserMap": EditorScenes.UserMap(); break;
		case "NavMesh": EditorScenes.NavMesh(); break;
		case "Home": case "Level": break;
		default: Debug.LogError("no scene " + name); break;
		}
	}
}
