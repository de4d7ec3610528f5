/*
 * Runs the main game scene to check how the enemies behave on their own and calls their lookups
 * and moves directly: walking and bombing, targeting cells beside the player, moving when walled
 * in, tile lookups that find nothing, and the path finder. The tests change cells in layer 0 of
 * GameContext.mapLevel through SetValueMatrix to shape what an enemy or path can reach.
 */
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
		// Runs at most 600 frames and stops as soon as a bomb seen earlier is gone and an object
		// tagged nhanhbom is present.
		for (int frame = 0; frame < 600 && !blown; frame++)
		{
			Engine.Frame();
			GameObject bomb = GameObject.FindGameObjectsWithTag("boom").FirstOrDefault(b => b.name.StartsWith("BomEnemy "));
			if (bomb)
			{
				dropped = true;
				// While an enemy bomb exists, its cell in layer 0 must hold 10.
				Assert.Equal(10, GameContext.mapLevel[0, GameUtil.Instance().getI(bomb), GameUtil.Instance().getJ(bomb)]);
			}
			blown = dropped && !bomb && GameObject.FindGameObjectsWithTag("nhanhbom").Length > 0;
			GameObject enemy = Find("Enemy4(Clone)");
			// Walking counts only when the enemy has left its start and its animator state is
			// above 0 in the same frame.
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
	public void EnemyWithLittleInReachStaysOrStepsToTheCellBeside()
	{
		Load("MainGame");
		Do("wait 1.6");
		EnemyControler enemy = Find("Enemy4(Clone)").GetComponent<EnemyControler>(), other = Find("Enemy3(Clone)").GetComponent<EnemyControler>();
		// Both enemies are disabled so that they move only through the direct calls below.
		enemy.enabled = other.enabled = false;
		Vector3 start = enemy.transform.position, otherStart = other.transform.position;
		// Walled in on 1 9: nothing in reach, with a bonus of another key and with none.
		GameContext.SetValueMatrix(0, 1, 8, 36);
		GameContext.SetValueMatrix(0, 2, 9, 36);
		GameObject bonus = new GameObject("bonus");
		// The bonus key differs by one from the enemy's key; MoveEnemy2 is then called once with
		// the bonus active and once with it hidden, and neither call may move the enemy.
		bonus.AddComponent<ItemBonus>().key = enemy.key + 1;
		enemy.MoveEnemy2();
		bonus.SetActive(false);
		enemy.MoveEnemy2();
		Assert.Equal(start, enemy.transform.position);
		// Only the cell below in reach: the first steps go there.
		GameContext.SetValueMatrix(0, 2, 9, 0);
		GameContext.SetValueMatrix(0, 3, 9, 36);
		enemy.MoveEnemy();
		enemy.MoveEnemy();
		Assert.True(enemy.transform.position.y < start.y);
		// Called twice, as MoveEnemy is above; afterwards the other enemy must be further left
		// than where it started.
		other.MoveTo(5, 8);
		other.MoveTo(5, 8);
		Assert.True(other.transform.position.x < otherStart.x);
	}

	[Fact]
	public void LookupsOfAbsentTilesGiveNothing()
	{
		Load("MainGame");
		Do("wait 1.6");
		GameScreenControl gsc = GameScreenControl.Instance;
		gsc.GetListAllItem();
		gsc.GetListItemCandestroy();
		EnemyControler enemy = Object.FindObjectOfType<EnemyControler>();
		Assert.Equal(Find("map 1 1"), gsc.GetObject(1, 1));
		// Lookups of cells without a tile give null: (0, 0) for GetObject, 1 6 for destroyable
		// items, and row 11 for GetObject2.
		Assert.Null(gsc.GetObject(0, 0));
		Assert.Equal(Find("item 1 5"), gsc.GetObjectCanDestroy(1, 5));
		Assert.Null(gsc.GetObjectCanDestroy(1, 6));
		Assert.NotNull(gsc.GetObject2(1, 5));
		Assert.Null(gsc.GetObject2(11, 0));
		Assert.Equal(Find("map 1 1"), enemy.GetObject(1, 1));
		Assert.Null(enemy.GetObject(0, 0));
		// The cell given as (1, 4) is written one column to the right, into cell 1 5 of layer 0.
		enemy.setValueCellBoomTrigger(1, 4, 99);
		Assert.Equal(99, GameContext.mapLevel[0, 1, 5]);
	}

	[Fact]
	public void PathRunsOverWalkableCellsOrIsEmpty()
	{
		// Runs without loading a scene and searches layer 0 of GameContext.mapLevel directly; the
		// path lists both end cells.
		int from = PathFinder.GetCell(1, 1), to = PathFinder.GetCell(1, 4);
		ArrayList path = PathFinder.FindPath(GameContext.mapLevel, 0, 10, 26, from, to);
		Assert.Equal(new[] { from, PathFinder.GetCell(1, 2), PathFinder.GetCell(1, 3), to }, path.Cast<int>());
		// Cell 1 6 cannot be reached from 1 1, so the result is empty rather than null.
		Assert.Empty(PathFinder.FindPath(GameContext.mapLevel, 0, 10, 26, from, PathFinder.GetCell(1, 6)));
		// Putting 36 in the start cell does not change the four-cell path, while putting it in 1 3
		// cuts the path and leaves the result empty.
		GameContext.SetValueMatrix(0, 1, 1, 36);
		Assert.Equal(4, PathFinder.FindPath(GameContext.mapLevel, 0, 10, 26, from, to).Count);
		GameContext.SetValueMatrix(0, 1, 3, 36);
		Assert.Empty(PathFinder.FindPath(GameContext.mapLevel, 0, 10, 26, from, to));
	}
}
