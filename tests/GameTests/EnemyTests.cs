using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Enemies acting by themselves (J8) and the path finder they rest on.
public class EnemyTests : GameTest
{
	[Fact]
	public void EnemiesWalkTheGridAndDropBombsThatBlowUp()
	{
		Load("MainGame");
		Do("wait 1.1");
		Vector3 start = Find("Enemy4(Clone)").transform.position;
		bool dropped = false, blown = false, walked = false;
		for (int frame = 0; frame < 600 && !blown; frame++)
		{
			Engine.Frame();
			GameObject bomb = GameObject.FindGameObjectsWithTag("boom").FirstOrDefault(b => b.name.StartsWith("BomEnemy "));
			if (bomb)
			{
				dropped = true;
				Assert.Equal(10, GameContext.mapLevel[0, GameUtil.Instance().getI(bomb), GameUtil.Instance().getJ(bomb)]);
			}
			blown = dropped && !bomb && GameObject.FindGameObjectsWithTag("nhanhbom").Length > 0;
			GameObject enemy = Find("Enemy4(Clone)");
			walked |= enemy && enemy.transform.position != start && enemy.GetComponent<Animator>().GetInteger("StateEnemy") > 0;
		}
		Assert.True(walked && dropped && blown);
	}

	[Fact]
	public void EnemiesTargetTheCellsBesideThePlayer()
	{
		Load("MainGame");
		Do("wait 2.6", "joystick 90 1.5");
		EnemyControler enemy = Object.FindObjectOfType<EnemyControler>();
		enemy.GetArrItemInMap();
		Assert.Contains(Find("map 1 3"), enemy.objs);
		Assert.DoesNotContain(Find("map 1 2"), enemy.objs);
	}

	[Fact]
	public void PathRunsOverWalkableCellsOrIsEmpty()
	{
		int from = PathFinder.GetCell(1, 1), to = PathFinder.GetCell(1, 4);
		ArrayList path = PathFinder.FindPath(GameContext.mapLevel, 0, 10, 26, from, to);
		Assert.Equal(new[] { from, PathFinder.GetCell(1, 2), PathFinder.GetCell(1, 3), to }, path.Cast<int>());
		Assert.Empty(PathFinder.FindPath(GameContext.mapLevel, 0, 10, 26, from, PathFinder.GetCell(1, 6)));
		GameContext.SetValueMatrix(0, 1, 1, 36);
		Assert.Equal(4, PathFinder.FindPath(GameContext.mapLevel, 0, 10, 26, from, to).Count);
		GameContext.SetValueMatrix(0, 1, 3, 36);
		Assert.Empty(PathFinder.FindPath(GameContext.mapLevel, 0, 10, 26, from, to));
	}
}
