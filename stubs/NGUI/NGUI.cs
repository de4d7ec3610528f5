// Stand-in for the NGUI plug-in: the widgets and tweens the game's scripts touch, as plain fields.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; public Color color = Color.white; }
public class UISprite : MonoBehaviour { public string spriteName = ""; }
public class UIPlaySound : MonoBehaviour { public float volume = 1f; }
public class TweenAlpha : MonoBehaviour { public float from = 1f; }
public class TweenScale : MonoBehaviour { }
