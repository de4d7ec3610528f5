/*
 * Holds static editor state shared between scripts: the 11 by 27 grid, its dimensions and the
 * selected construction keyword.
 */
using UnityEngine;

public class UserLevelMap {

	public static int maxILevelMap = 11;
	public static int maxJLevelMap = 27;
	public static string construction = string.Empty;
	public static int[,] userMap = new int[11, 27];
	public static int[,,] mapLevel = new int[3, 11, 27];

	public static void SetValueMatrix(int a, int b, int value)
	{
		userMap [a, b] = value;
	}
}
