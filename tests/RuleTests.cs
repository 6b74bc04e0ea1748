/*
 * Checks single rules that play depends on: map reading, star thresholds, win conditions, the
 * heart cap, unbreakable bricks, item drops, random brick types by level, the gun, the flame and
 * the shop's buying rules. Most tests start a game, set a static or call one method, then assert
 * the result.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that play rests on.</summary>
public class RuleTests : GameTest {
	[Fact]
	public void LevelMapIsReadWithTypesAndPositions() {
		// Map 1 yields eight entries: the first is a Type_0_2_1 at (-1.4, 3), the last a Type_7.
		var bricks = Function.GetListBrickFromMap ("1");
		Assert.Equal (8, bricks.Count);
		Assert.Equal (Constant.TYPE_OF_BRICK.Type_0_2_1, bricks [0].type);
		Assert.Equal (-1.4f, bricks [0].position.x);
		Assert.Equal (3f, bricks [0].position.y);
		Assert.Equal (Constant.TYPE_OF_BRICK.Type_7, bricks [7].type);
	}

	[Theory]
	[InlineData (49, 3)]
	[InlineData (55, 2)]
	[InlineData (60, 1)]
	public void StarsByElapsedTimeAndTheBestIsKept(float seconds, int stars) {
		var bar = Play ();
		// The stored best is 2, and it is replaced only by a higher result. Elapsed times of 49,
		// 55 and 60 s earn 3, 2 and 1 stars.
		GameManager.instance.stars [1] = 2;
		Bar.timeElapsed = seconds;
		bar.PopUpWin ();
		Assert.Equal (stars, Stars ());
		Assert.Equal (System.Math.Max (2, stars), GameManager.instance.stars [1]);
	}

	[Fact]
	public void WinWaitsForEveryLightOnAndGearTurned() {
		Play ();
		// With the bricks gone, toggling the light on and off and then turning the gear does not
		// win. Turning the light back on does, so the light must be on when the last piece
		// completes.
		foreach (var brick in GameManager.instance.brickOfMap.ToArray ()) Scenes.Break (Ball, brick);
		var light = Scenes.Find ("light") [0];
		Scenes.Hit (Ball, light);
		Scenes.Hit (Ball, light);
		Scenes.Hit (Ball, Scenes.Find ("gear") [0]);
		Assert.Equal (1, GameManager.level);
		Scenes.Hit (Ball, light);
		Assert.Equal (2, GameManager.level);
	}

	[Fact]
	public void HeartPickupCountsOnlyBelowSix() {
		var bar = Play ();
		// numHeart is raised to 5 after the game starts; two pickups then leave the label at 6,
		// not 7.
		Bar.numHeart = 5;
		Catch (4);
		Catch (4);
		Assert.Equal ("6", bar.Txtheart.text);
	}

	[Fact]
	public void UnbreakableBrickTakesNoDamage() {
		Play ();
		// Even damage 3 leaves the 1000-life brick whole and still present after a frame.
		Ball.GetComponent<Ball> ().dameBall = 3;
		var wall = Brick (1000);
		Scenes.Hit (Ball, wall.gameObject);
		Scenes.Run (0.1f);
		Assert.True (wall != null && wall.lifeBr == 1000);
	}

	[Fact]
	public void ItemDropsOnlyForRollsBelowTheItemCount() {
		Play ();
		// Only one Item object may exist afterwards, tagged 14, so the call with numItem 15
		// spawned nothing.
		global::Brick.numItem = 15;
		GameManager.instance.InstanItem (new Vector3 (0, 0));
		global::Brick.numItem = 14;
		GameManager.instance.InstanItem (new Vector3 (0, 0));
		Assert.Equal ("14", Engine.Objects.Single (g => g.name.StartsWith ("Item")).tag);
	}

	[Theory]
	[InlineData (1, 2, 8)]
	[InlineData (11, 9, 17)]
	[InlineData (21, 18, 26)]
	[InlineData (31, 27, 31)]
	public void RandomBrickTypeRangeByLevel(int level, int min, int max) {
		Play ();
		GameManager.level = level;
		var brick = Brick (1000);
		// Forty draws per level band check that the type's number stays in range and that its name
		// ends in _ plus the brick's life. For example, level 11 allows types 9 to 17.
		for (int i = 0; i < 40; i++) {
			brick.SetRandomBr ();
			Assert.InRange ((int)brick.type, min, max);
			Assert.EndsWith ("_" + brick.lifeBr, brick.type.ToString ());
		}
	}

	[Fact]
	public void GunFiresEightVolleysAndReusesPooledBullets() {
		var bar = Play ();
		// The gun fires two bullets, and one hitting a 2-life brick takes a single life. By 0.42 s
		// bar.Bullet is empty and three Bullet objects exist. After 3 more s the gun is off with
		// 15 objects in all.
		Catch (13);
		Assert.True (bar.gun.activeSelf);
		Assert.Equal (2, Scenes.Find ("Bullet").Length);
		var brick = Brick (2);
		Scenes.Trigger (Scenes.Find ("Bullet") [0], brick.gameObject);
		Assert.Equal (1, brick.lifeBr);
		Assert.Single (bar.Bullet);
		Scenes.Run (0.42f);
		Assert.Empty (bar.Bullet);
		Assert.Equal (3, Scenes.Find ("Bullet").Length);
		Scenes.Run (3);
		Assert.False (bar.gun.activeSelf);
		Assert.Equal (15, Scenes.Find ("Bullet").Length);
	}

	[Fact]
	public void FlamePassesThroughBricksAndEndsAfterFiveSeconds() {
		Play ();
		Catch (14);
		var ball = Ball.GetComponent<Ball> ();
		var collider = Ball.GetComponent<Collider2D> ();
		var brick = Brick (2);
		// With the flame on, a brick touching the flame collider loses a life and the ball's
		// collider becomes a trigger. A wall turns the trigger off. After 5.1 s the flame and
		// StateBall[2] are both off.
		ball.coll.SendMessage ("OnTriggerEnter2D", brick.GetComponent<Collider2D> ());
		Assert.Equal (1, brick.lifeBr);
		Assert.True (collider.isTrigger);
		ball.coll.SendMessage ("OnTriggerEnter2D", Scenes.Find ("Wall") [0].GetComponent<Collider2D> ());
		Assert.False (collider.isTrigger);
		Scenes.Run (5.1f);
		Assert.False (ball.coll.activeSelf || ball.StateBall [2].activeSelf);
	}

	[Fact]
	public void ShopRefundsReturnsUnaffordableAndIsFreeInRoundMode() {
		GameManager.coin = 160;
		GameManager.level = 2;
		Shop ();
		var item = Scenes.Find ("3") [0];
		var other = Scenes.Find ("4") [0];
		// Item 3 and item 4 cost 50 each, taking 160 to 60.
		Scenes.Drag (item, new Vector3 (-1, -2));
		Scenes.Drag (other, new Vector3 (-1, -2));
		Assert.Equal (60, GameManager.coin);
		// The trigger exit for item 3 leaves slot 0 holding item 4. Dragging item 4 out then
		// restores the full 160 and clears slot 0.
		Scenes.Find ("Item") [0].SendMessage ("OnTriggerExit2D", item.GetComponent<Collider2D> ());
		Assert.Equal (4, GameManager.instance.arrItem [0]);
		Scenes.Drag (other, new Vector3 (2, 0));
		Assert.Equal (160, GameManager.coin);
		Assert.Equal (Constant.inValid, GameManager.instance.arrItem [0]);
		GameManager.coin = 40;
		// At 40 coins item 3 stays unbought and is back at (-2, 1) within 2 s. In round mode the
		// same drag fills slot 2 for free.
		Scenes.Drag (item, new Vector3 (0, -2));
		Assert.Equal (Constant.inValid, GameManager.instance.arrItem [1]);
		Scenes.Run (2);
		Assert.Equal (new Vector3 (-2, 1), item.transform.position);
		GameManager.checkClass = true;
		Scenes.Drag (item, new Vector3 (1, -2));
		Assert.Equal (3, GameManager.instance.arrItem [2]);
		Assert.Equal (40, GameManager.coin);
	}
}
