using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Breadth-first search over the 4 neighbours on the walkable cells (arrItemBG) of the current level. A cell is
/// i * maxJ + j.
/// </summary>
public static class PathFinder
{
	static readonly int[] di = { -1, 1, 0, 0 }, dj = { 0, 0, -1, 1 };

	// The cells from fromCell to toCell, both included; empty when there is no way. The start always counts.
	public static ArrayList FindPath(int[,,] map, int min, int maxI, int maxJ, int fromCell, int toCell)
	{
		Dictionary<int, int> prev = new Dictionary<int, int> { { fromCell, fromCell } };
		Queue<int> queue = new Queue<int>();
		queue.Enqueue(fromCell);
		while (queue.Count > 0)
		{
			int c = queue.Dequeue();
			if (c == toCell)
			{
				ArrayList path = new ArrayList();
				for (; c != fromCell; c = prev[c])
					path.Insert(0, c);
				path.Insert(0, fromCell);
				return path;
			}
			for (int k = 0; k < 4; k++)
			{
				int i = GetI(c) + di[k], j = GetJ(c) + dj[k];
				if (i < min || j < min || i > maxI || j > maxJ || prev.ContainsKey(GetCell(i, j))
					|| System.Array.IndexOf(GameContext.arrItemBG, map[GameContext.curLevelMap, i, j]) < 0)
					continue;
				prev[GetCell(i, j)] = c;
				queue.Enqueue(GetCell(i, j));
			}
		}
		return new ArrayList();
	}

	public static int GetCell(int i, int j)
	{
		return i * GameContext.maxJ + j;
	}

	public static int GetI(int cell)
	{
		return cell / GameContext.maxJ;
	}

	public static int GetJ(int cell)
	{
		return cell % GameContext.maxJ;
	}
}
