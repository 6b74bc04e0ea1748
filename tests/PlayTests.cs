/*
 * Drives the game as a player would. Each test starts a game, or the shop, through the base
 * helpers. It then feeds in simulated hits, triggers, touches, drags and timed runs, and checks
 * GameManager, Bar, ball and brick state. The tests follow play from the placed map through win
 * and loss, round mode, steering, power-ups, special bricks, pause, sound, banners and ads to the
 * shop.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each part of play, in the order a player meets them.</summary>
public class PlayTests : GameTest {
	[Fact]
	public void LevelMapPlacedBallWaitsTapLaunchesClockCounts() {
		var bar = Play ();
		// There are five Br objects but only four map entries, so one brick does not count toward
		// the map.
		Assert.Equal (5, Scenes.Find ("Br").Length);
		Assert.Equal (4, GameManager.instance.brickOfMap.Count);
		Assert.Equal (Constant.TYPE_OF_BRICK.Type_0_1_1000, Brick (1000).type);
		Assert.Same (Brick (4).sprBrick [8], Brick (4).GetComponent<SpriteRenderer> ().sprite);
		Assert.Single (Scenes.Find ("gear"));
		Assert.Single (Scenes.Find ("light"));
		Assert.Single (Scenes.Find ("Bomb"));
		// With numHeart reset to 4, the heart label reads one less.
		Assert.Equal ("3", bar.Txtheart.text);
		Scenes.Run (1);
		// Before a tap the ball is held, so a second of play leaves its vertical speed at zero.
		Assert.Equal (0, Ball.GetComponent<Rigidbody2D> ().velocity.y);
		Scenes.Touch (0, TouchPhase.Ended);
		Assert.True (Ball.GetComponent<Ball> ().CheckRun);
		Assert.True (Ball.GetComponent<Rigidbody2D> ().velocity.y > 0);
		Scenes.Run (1);
		// One second before launch plus one after gives 2 s, shown as minutes:seconds without
		// padding.
		Assert.Equal ("Time 0:2", bar.Txttime.text);
	}

	[Fact]
	public void BallBouncesBreaksBricksAndIsKickedWhenFlat() {
		var bar = Play ();
		var ball = Ball.GetComponent<Ball> ();
		// Hitting the paddle 0.3 right of centre sends the ball up and to the right. The asserted
		// lower bounds are 0.9 for x and 3.8 for y.
		ball.transform.position = bar.transform.position + new Vector3 (0.3f, 0.2f);
		Scenes.Hit (Ball, bar.gameObject);
		Assert.True (ball.rig.velocity.x > 0.9f && ball.rig.velocity.y > 3.8f);
		var brick = Brick (2);
		// A 2-life brick drops to 1 life and shows sprite 2. The next hit removes it within a
		// frame, and brickOfMap shrinks from 4 to 3.
		Scenes.Hit (Ball, brick.gameObject);
		Assert.Equal (1, brick.lifeBr);
		Assert.Same (brick.sprBrick [2], brick.GetComponent<SpriteRenderer> ().sprite);
		Scenes.Hit (Ball, brick.gameObject);
		Scenes.Run (0.1f);
		Assert.True (brick == null);
		Assert.Equal (3, GameManager.instance.brickOfMap.Count);
		Scenes.Hit (Ball, Scenes.Find ("Wall") [0]);
		Assert.Same (ball.hitWall, GameManager.instance.efxSource.clip);
		// A running ball moving almost flat (y speed 0.1) has an upward speed above 0.7 after 1.2
		// s.
		ball.CheckRun = true;
		ball.rig.velocity = new Vector2 (4, 0.1f);
		Scenes.Run (1.2f);
		Assert.True (ball.rig.velocity.y > 0.7f);
	}

	[Fact]
	public void LastBrickWinsAndNextGoesToTheShop() {
		var bar = Play ();
		// Every map brick is broken, yet one light hit keeps the level at 1. The gear hit then
		// stops time at once. After 1.1 s the win panel shows three stars and both level counters
		// reach 2.
		foreach (var brick in GameManager.instance.brickOfMap.ToArray ()) Scenes.Break (Ball, brick);
		Scenes.Hit (Ball, Scenes.Find ("light") [0]);
		Assert.Equal (1, GameManager.level);
		Scenes.Hit (Ball, Scenes.Find ("gear") [0]);
		Assert.Equal (0, Time.timeScale);
		Scenes.Run (1.1f);
		Assert.Equal (0, bar.win.transform.position.y);
		Assert.Equal (3, Stars ());
		Assert.Equal (2, GameManager.level);
		Assert.Equal (2, GameManager.levelMax);
		// Next loads the shop, restores time and clears the gear count.
		bar.OnClickNext ();
		Scenes.Run (0.1f);
		Assert.Equal ("ChoseItem", Engine.Scenes [Application.loadedLevel].name);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0, GameManager.numGearOn);
	}

	[Fact]
	public void LastBallOnTheFloorTakesAHeartThenLosesAndRetryResets() {
		var bar = Play ();
		var first = Ball;
		// A floor hit destroys the first ball, takes a heart (3 to 2) and leaves a new ball that
		// is not launched.
		Scenes.Hit (Ball, Scenes.Find ("Floor") [0]);
		Scenes.Run (0.2f);
		Assert.True (first == null);
		Assert.Equal ("2", bar.Txtheart.text);
		Assert.False (Ball.GetComponent<Ball> ().CheckRun);
		// Placing the ball at y 8 also costs a heart within 0.1 s.
		Ball.transform.position = new Vector3 (0, 8);
		Scenes.Run (0.1f);
		Assert.Equal ("1", bar.Txtheart.text);
		// At the last heart a floor hit ends the level: the panel shows level 1 and 0 bonus coin,
		// and time stops.
		Scenes.Hit (Ball, Scenes.Find ("Floor") [0]);
		Assert.Equal ("Finish Level :1", bar.TxtLevel.text);
		Assert.Equal ("Bonus Coin :0", bar.TxtCoin.text);
		Assert.Equal (0, Time.timeScale);
		// Retry rebuilds the scene within 1.2 s. It brings a new Bar with the label back at 3 and
		// time running.
		bar.OnClickRestry ();
		Scenes.Run (1.2f);
		Assert.NotSame (bar, Bar.instance);
		Assert.Equal ("3", Bar.instance.Txtheart.text);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void RoundModeClearsMapsAndCountsDown() {
		// Round mode builds a 15-brick Map. Clearing it raises round to 1 and replaces the Map
		// with a new 15-brick one.
		var bar = Play (true);
		var map = Map.instance;
		Assert.Equal (15, map.br.Count);
		foreach (var brick in map.br.ToArray ()) Scenes.Break (Ball, brick);
		Scenes.Run (0.1f);
		Assert.Equal (1, GameManager.round);
		Assert.True (map == null);
		Assert.Equal (15, Map.instance.br.Count);
		// From 12 s left, 1.2 s of play shows 0:10 because 10.8 is cut to 10, and music source 2
		// starts. Ten more seconds run out the time, which shows the round finished and stops
		// time.
		Bar.timeLeft = 12;
		Scenes.Run (1.2f);
		Assert.True (GameManager.instance.musicSource [2].isPlaying);
		Assert.Equal ("Time 0:10", bar.Txttime.text);
		Scenes.Run (10);
		Assert.Equal ("Finish Round :1", bar.TxtRound.text);
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void MovingTouchInsideTheFieldSteersPaddleAndWaitingBall() {
		var bar = Play ();
		// A moved touch at x 1.5 carries the paddle and the waiting ball there. At 2.5 the paddle
		// stays put.
		Scenes.Touch (1.5f, TouchPhase.Moved);
		Assert.Equal (1.5f, bar.transform.position.x, 3);
		Assert.Equal (1.5f, Ball.transform.position.x, 3);
		Scenes.Touch (2.5f, TouchPhase.Moved);
		Assert.Equal (1.5f, bar.transform.position.x, 3);
	}

	[Fact]
	public void PaddleCatchesPowerUps() {
		var bar = Play ();
		var ball = Ball.GetComponent<Ball> ();
		// Each Catch applies its item at once. The tag 1 item is expected to set the speed to 6.
		Catch (1);
		Assert.Equal (6, ball.speed);
		Catch (2);
		Assert.Equal (1.2f, bar.transform.localScale.x, 3);
		Catch (3);
		// The coin item adds a random 3 to 10 coins and records the same amount as bonus coin.
		Assert.InRange (GameManager.coin, 3, 10);
		Assert.Equal (GameManager.coin, Bar.bonusCoin);
		Catch (4);
		Assert.Equal ("4", bar.Txtheart.text);
		Catch (5);
		Assert.True (bar.sheld.activeSelf);
		// Tag 9 takes 10 s off the elapsed time.
		float elapsed = Bar.timeElapsed;
		Catch (9);
		Assert.Equal (elapsed - 10, Bar.timeElapsed, 3);
		Catch (10);
		Assert.Equal (1.5f, ball.transform.localScale.x, 3);
		Catch (11);
		// Tags 11 and 12 stack damage from 1 to 2 to 3.
		Assert.Equal (2, ball.dameBall);
		Catch (12);
		Assert.Equal (3, ball.dameBall);
		Catch (14);
		Assert.True (ball.coll.activeSelf);
		Catch (7);
		// Tag 7 adds two balls to the list.
		Assert.Equal (3, bar.listGo.Count);
		Catch (0);
		// Tag 0 cuts the speed to 2. After 5.1 s the speed settles at 4 and damage at 1, so these
		// effects are timed.
		Assert.Equal (2, ball.speed);
		Scenes.Run (5.1f);
		Assert.Equal (4, ball.speed);
		Assert.Equal (1, ball.dameBall);
		// After tag 6 the paddle holds a ball that touches it until the next tap.
		Catch (6);
		Scenes.Hit (Ball, bar.gameObject);
		Assert.False (ball.CheckRun);
		Scenes.Touch (0, TouchPhase.Ended);
		Assert.True (ball.CheckRun);
	}

	[Fact]
	public void ShieldGearLightAndBombReactToTheBall() {
		var bar = Play ();
		Catch (5);
		// After a ball hit the shield is still up at 0.2 s and gone by 0.4 s.
		Scenes.Hit (Ball, bar.sheld);
		Scenes.Run (0.2f);
		Assert.True (bar.sheld.activeSelf);
		Scenes.Run (0.2f);
		Assert.False (bar.sheld.activeSelf);
		var gear = Scenes.Find ("gear") [0];
		// Two hits still count one gear turned, shown with the on sprite.
		Scenes.Hit (Ball, gear);
		Scenes.Hit (Ball, gear);
		Assert.Equal (1, GameManager.numGearOn);
		Assert.Same (gear.GetComponent<GearBrick> ().gearOn, gear.GetComponent<SpriteRenderer> ().sprite);
		var light = Scenes.Find ("light") [0];
		// A light toggles: one hit turns it on and the next turns it off with the off sprite.
		Scenes.Hit (Ball, light);
		Assert.Equal (1, GameManager.numLightOn);
		Scenes.Hit (Ball, light);
		Assert.Equal (0, GameManager.numLightOn);
		Assert.Same (light.GetComponent<LightBrick> ().lightOff, light.GetComponent<SpriteRenderer> ().sprite);
		// The bomb's trigger removes it within 0.1 s and leaves one Explosion.
		Scenes.Trigger (Ball, Scenes.Find ("Bomb") [0]);
		Scenes.Run (0.1f);
		Assert.Empty (Scenes.Find ("Bomb"));
		Assert.Single (Engine.Objects, g => g.name == "Explosion");
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestartsItAfterASecond() {
		var bar = Play ();
		// Time stays frozen for 0.9 s after Resume and runs by 1.1 s. Meanwhile the clock text
		// does not change, and afterwards the panel returns to -750 and the banner hides.
		bar.OnClickPause ();
		Scenes.Run (1.1f);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (0, bar.pause.transform.localPosition.x);
		Assert.True (bar.pop.activeSelf && bar.baner [0].activeSelf);
		string clock = bar.Txttime.text;
		bar.OnClickResume ();
		Scenes.Run (0.9f);
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (clock, bar.Txttime.text);
		Scenes.Run (0.2f);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (-750, bar.pause.transform.localPosition.x);
		Assert.False (bar.baner [0].activeSelf);
	}

	[Fact]
	public void SoundAndMusicSwitches() {
		var bar = Play ();
		var gm = GameManager.instance;
		// Music source 1 plays in the game scene, not source 0.
		Assert.True (gm.musicSource [1].isPlaying);
		Assert.False (gm.musicSource [0].isPlaying);
		// After OnClickMute, PlaySingle leaves efxSource idle until OnClickSound.
		bar.OnClickMute ();
		Assert.True (bar.sound.activeSelf && !bar.mute.activeSelf);
		gm.efxSource.Stop ();
		gm.PlaySingle (bar.coin);
		Assert.False (gm.efxSource.isPlaying);
		bar.OnClickSound ();
		gm.PlaySingle (bar.coin);
		Assert.True (gm.efxSource.isPlaying && bar.mute.activeSelf);
		bar.OnClickMusicOff ();
		Assert.False (gm.musicSource [1].isPlaying);
		Assert.True (bar.music.activeSelf);
		bar.OnClickMusic ();
		Assert.True (gm.musicSource [1].isPlaying && bar.musicOff.activeSelf);
	}

	[Fact]
	public void EarnCoinBanersStoreLinkAdsAndChangeScene() {
		var bar = Play ();
		// Store links and interstitial ads are checked as text written to the console, so console
		// output is captured.
		var console = new StringWriter ();
		System.Console.SetOut (console);
		// EarnCoin adds 150 to 299 coins. Its panel is at y 0 after 1.1 s and back at 1000 after
		// another 3.1 s.
		bar.EarnCoin ();
		Assert.InRange (GameManager.coin, 150, 299);
		Scenes.Run (1.1f);
		Assert.Equal (0, bar.earnCoin.transform.localPosition.y);
		Scenes.Run (3.1f);
		Assert.Equal (1000, bar.earnCoin.transform.localPosition.y);
		// Successive pauses alternate between banner 0 and banner 1.
		bar.OnClickPause ();
		Assert.True (bar.baner [0].activeSelf && !bar.baner [1].activeSelf);
		bar.OnClickPause ();
		Assert.True (bar.baner [1].activeSelf && !bar.baner [0].activeSelf);
		bar.OnclickBaner ("game.id");
		// Taken together, the three PopUpWin calls and the scene change must print Interstitial
		// exactly three times.
		bar.PopUpWin ();
		bar.PopUpWin ();
		bar.PopUpWin ();
		bar.ChangeScene ("ChoseItem");
		Scenes.Run (0.1f);
		// Standard output is restored before the asserts, so a failure does not leave later tests
		// writing into the capture.
		System.Console.SetOut (new StreamWriter (System.Console.OpenStandardOutput ()) { AutoFlush = true });
		Assert.Contains ("OpenURL market://details?id=game.id", console.ToString ());
		Assert.Equal (3, console.ToString ().Split ("Interstitial").Length - 1);
		Assert.Equal ("ChoseItem", Engine.Scenes [Application.loadedLevel].name);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void ShopUnlocksChargesAndPlayAppliesTheItems() {
		GameManager.coin = 100;
		GameManager.level = 2;
		Shop ();
		// At level 2 item 4's collider is enabled and item 2's is not.
		Assert.True (Scenes.Find ("4") [0].GetComponent<Collider2D> ().enabled);
		Assert.False (Scenes.Find ("2") [0].GetComponent<Collider2D> ().enabled);
		// Dragging item 3 onto the slot area buys it into slot 0 for 50, so the total falls from
		// 100 to 50. The next game starts with 3 to 10 bonus coins.
		Scenes.Drag (Scenes.Find ("3") [0], new Vector3 (-1, -2));
		Assert.Equal (50, GameManager.coin);
		Assert.Equal ("50", Home.instance.TxtTotal.text);
		Assert.Equal (3, GameManager.instance.arrItem [0]);
		Home.instance.OnClickPlay ("Game");
		Scenes.Run (0.1f);
		Assert.InRange (Bar.bonusCoin, 3, 10);
	}

	[Fact]
	public void CameraAspectAndTimedDestroy() {
		var bar = Play ();
		// A catch leaves a HitItem object that is gone after 0.6 s.
		Assert.Equal (0.6f, bar.cam.aspect);
		Catch (2);
		Assert.Single (Engine.Objects, g => g.name == "HitItem");
		Scenes.Run (0.6f);
		Assert.DoesNotContain (Engine.Objects, g => g.name == "HitItem");
	}
}
