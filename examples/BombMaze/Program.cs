using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Facebook;

// The start: loads a scene (first argument, default "MainGame") and runs the typed commands, one a line.
public static class Program
{
	const string Usage = "commands: wait S | joystick ANGLE S | tap NAME | click NAME | click X Y | key KEYCODE | type TEXT | button TYPE.METHOD | cancel | show [PREFIX] | prefs";

	public static void Main(string[] args)
	{
		Engine.SceneBuilder = Scenes.Build;
		Engine.Load(args.Length > 0 ? args[0] : "MainGame");
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try { Command(line); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		}
	}

	public static void Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
		case "": break;
		case "wait": Engine.Run(Num(arg)); break;
		case "joystick":
			string[] a = arg.Split(' ');
			EasyJoystick.Hold(Num(a[0]));
			Engine.Run(Num(a[1]));
			EasyJoystick.Release();
			Engine.Frame();
			break;
		case "tap": EasyTouch.Tap(Find(arg)); Engine.Frame(); break;
		case "click":
			// At a world point "X Y", or at an object's centre.
			string[] xy = arg.Split(' ');
			Vector3 at = xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y) ? new Vector3(x, y) : Find(arg).transform.position;
			Input.mousePosition = Camera.main.WorldToScreenPoint(at);
			Engine.Frame();
			Input.SetMouseButton(0, true);
			Engine.Frame();
			Input.SetMouseButton(0, false);
			Engine.Frame();
			break;
		case "key":
			KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), arg);
			Input.SetKey(k, true);
			Engine.Frame();
			Input.SetKey(k, false);
			Engine.Frame();
			break;
		case "type":
			foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>())
				if (f.isFocused) f.text += arg;
			break;
		case "button":
			int dot = arg.LastIndexOf('.');
			Type t = typeof(GameMananger).Assembly.GetType(arg.Substring(0, dot)) ?? throw new Exception("no type " + arg.Substring(0, dot));
			t.GetMethod(arg.Substring(dot + 1)).Invoke(UnityEngine.Object.FindObjectOfType(t), null);
			Engine.Frame();
			break;
		case "cancel": FB.CancelNextDialog(); break;
		case "show": Show(arg); break;
		case "prefs": PlayerPrefs.Save(); Console.Write(File.ReadAllText(PlayerPrefs.filePath)); break;
		default: Console.WriteLine(Usage); break;
		}
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) throw new Exception("no active object " + name);
		return go;
	}

	// One line for each active object (name, tag, position, its label text or sprite), then the open dialogs.
	static void Show(string prefix)
	{
		Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>();
		foreach (Transform t in all)
		{
			if (!t.name.StartsWith(prefix)) continue;
			Vector3 p = t.position;
			string s = string.Format(CultureInfo.InvariantCulture, "{0} [{1}] ({2:0.##}, {3:0.##}, {4:0.##})", t.name, t.tag, p.x, p.y, p.z);
			UILabel label = t.GetComponent<UILabel>();
			TextMesh mesh = t.GetComponent<TextMesh>();
			UISprite sprite = t.GetComponent<UISprite>();
			if (label != null) s += " text \"" + label.text + "\"";
			if (mesh != null) s += " text \"" + mesh.text + "\"";
			if (sprite != null) s += " sprite " + sprite.spriteName;
			Console.WriteLine(s);
		}
		foreach (Transform t in all)
			if (t.name.StartsWith(prefix) && (t.name.Contains("Dialog") || t.name.Contains("PopUp")))
				Console.WriteLine("open: " + t.name);
	}
}
