// Stand-in for the EasyTouch plug-in: the tap and joystick events, raised by the host (Tap, Hold, Release).
using System;
using UnityEngine;

public class Gesture { public GameObject pickObject; }

public class EasyTouch
{
	public delegate void SimpleTapHandler(Gesture gesture);
	public static event SimpleTapHandler On_SimpleTap;

	// Host: a tap on this object.
	public static void Tap(GameObject picked) { if (On_SimpleTap != null) On_SimpleTap(new Gesture { pickObject = picked }); }
}

public class MovingJoystick
{
	public Vector2 joystickAxis;
	public float Axis2Angle(bool inDegree)
	{
		double a = Math.Atan2(joystickAxis.x, joystickAxis.y);
		return (float)(inDegree ? a * 180.0 / Math.PI : a);
	}
}

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);
	public static event JoystickMoveHandler On_JoystickMoveStart, On_JoystickMove, On_JoystickMoveEnd;

	static bool held;
	static Vector2 axis;
	bool moving;

	// Host: hold the stick at this angle (degrees clockwise from up) until Release.
	public static void Hold(float angleDegrees)
	{
		double r = angleDegrees * Math.PI / 180.0;
		axis = new Vector2((float)Math.Sin(r), (float)Math.Cos(r));
		held = true;
	}
	public static void Release() { held = false; }

	void Update()
	{
		MovingJoystick m = new MovingJoystick { joystickAxis = held ? axis : Vector2.zero };
		if (held)
		{
			if (!moving && On_JoystickMoveStart != null) On_JoystickMoveStart(m);
			moving = true;
			if (On_JoystickMove != null) On_JoystickMove(m);
		}
		else if (moving)
		{
			moving = false;
			if (On_JoystickMoveEnd != null) On_JoystickMoveEnd(m);
		}
	}
}
