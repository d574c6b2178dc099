/*
 * Each test calls Run.Start with a level index, optional prefs lines in the key, tab, value form
 * that PlayerPrefs reads, and an optional seed. It then feeds Run.Do host commands such as wait,
 * tap, swipe, key and leave, which run in order. The asserts read the state the game's scripts
 * leave in the stubs: GUIText text, Animation clips, PlayerPrefs, AudioListener.volume,
 * Time.timeScale and transform positions. Run.Get fetches a component from a named object,
 * Run.Output gives printed text to search, and Run.Prefs names the file that saved prefs are read
 * back from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, each played from the start by the host's commands on the scenes it builds. The
/// seeds fix the track: 3 opens with a wall, 9 with a speed gate, 21 with coins.
/// </summary>
public class JobTests
{
	[Fact]
	public void LaunchShowsTheAdvertThenOpensTheGame()
	{
		// Level 0 holds the splash; by 0.1 s level 1 must be loaded and the splash gone.
		Run.Start(0);
		Assert.NotNull(GameObject.Find("SplashScreen"));
		Run.Do("wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(GameObject.Find("SplashScreen"));
		Assert.NotNull(GameObject.Find("PlayButton"));
	}

	[Fact]
	public void MainMenuSlidesInWithBestDistanceBalanceAndMusic()
	{
		Run.Start(1, "HighScore\t120\nCoins\t40\nMoney\t30\nMusicOn\t1\n");
		Run.Do("wait 0.5");
		// GUI elements sit in viewport units, so y 0.5 means the button has slid to mid-screen
		// within half a second; the third argument compares to three decimals.
		Assert.Equal(0.5f, GameObject.Find("PlayButton").transform.position.y, 3);
		Assert.Equal("_ 120m _", Run.Get<GUIText>("Metri").text);
		// On the menu the balance shows half the stored Coins, so the saved 100 gives 50$. The 100
		// is 40 plus twice the Money of 30, and the Money key must be gone from the file.
		Assert.Equal("50$", Run.Get<GUIText>("Coins").text);
		// MusicOn 1 gives full volume; without the key the options test expects 0.
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("Coins\t100", Array.Find(File.ReadAllLines(Run.Prefs), l => l.StartsWith("Coins")));
		Assert.DoesNotContain(File.ReadAllLines(Run.Prefs), l => l.StartsWith("Money"));
	}

	[Fact]
	public void PlayStartsTheRunUsesUpTheShieldAndAllowsSteeringAfterFiveSeconds()
	{
		Run.Start(1, "UseShield\tProtectMe\n");
		Player player = Run.Get<Player>("Player");
		Run.Do("wait 0.5", "tap PlayButton", "wait 1");
		Assert.Null(GameObject.Find("PlayButton"));
		Assert.Null(GameObject.Find("StoreButton"));
		Assert.Equal("Open", Run.Get<Animation>("Hull").clip);
		Assert.Equal("BeginAnim", Run.Get<Animation>("MainCamera").clip);
		Assert.True(player.DefaultPlay);
		Assert.True(GameObject.Find("Shield").activeSelf);
		// A shield waiting in the prefs is used by this run: ProtectMe becomes GoAway.
		Assert.Equal("GoAway", PlayerPrefs.GetString("UseShield"));
		// One second after the tap steering is still locked; four seconds later, five in all, it
		// is allowed.
		Assert.False(player.AllowRotation);
		Run.Do("wait 4");
		Assert.True(player.AllowRotation);
		Assert.True(player.transform.position.z > 50);
	}

	[Fact]
	public void TrackIsLaidEightApartAndPassedPiecesAreRecycled()
	{
		Run.Start(1, "UseShield\tProtectMe\n", 3);
		ObstaclesSpawner spawner = Run.Get<ObstaclesSpawner>("GameManager");
		Run.Do("wait 0.5", "tap PlayButton", "wait 1");
		Assert.Equal(6, spawner.DefaultObjsAmount);
		// Six pieces are laid at the start, the furthest at z 180.
		Assert.Equal(180, spawner.Last.transform.position.z, 3);
		Run.Do("wait 14");
		float runner = GameObject.Find("Player").transform.position.z;
		Assert.True(spawner.Last.transform.position.z > 200);
		Assert.True(spawner.DefaultObjsAmount <= 6);
		foreach(GameObject piece in Engine.Objects)
			if(piece.activeInHierarchy && piece.GetComponent<TrackRecycler>())
				Assert.True(piece.transform.position.z > runner - 16);
	}

	[Fact]
	public void DistanceCountsAndTheRecordShowsOnce()
	{
		Run.Start(1, "HighScore\t100\n");
		ObstaclesSpawner spawner = Run.Get<ObstaclesSpawner>("GameManager");
		Run.Do("wait 0.5", "tap PlayButton", "wait 1.5");
		// After 1.5 s of running the distance lies between 50 and 100, so the stored record of 100
		// is passed in the next second, and its notice clears within 2.5 s more.
		Assert.True(spawner.Metri > 50 && spawner.Metri < 100);
		Assert.Equal(spawner.Metri + "m", Run.Get<GUIText>("Metri").text);
		Run.Do("wait 1");
		Assert.Equal("_ NEW RECORD _", spawner.Line0.text);
		Run.Do("wait 2.5");
		Assert.Equal("", spawner.Line0.text);
	}

	[Fact]
	public void SwipesTurnTheWorldPastAWallAndJumpLandsByTheRay()
	{
		Run.Start(1, "", 3);
		Player player = Run.Get<Player>("Player");
		Run.Do("wait 0.5", "tap PlayButton", "wait 10", "swipe left", "swipe right", "wait 0.5");
		// The two swipes leave the world turned 90 degrees about z, within one degree, which must
		// take the runner past the wall that seed 3 puts first.
		Assert.Equal(90, GameObject.Find("DefaultWorld").transform.rotation.eulerAngles.z, 1);
		Run.Do("wait 1");
		Assert.True(player.transform.position.z > 145);
		Assert.False(player.YouLost);
		Run.Do("swipe up");
		Assert.True(player.jumping);
		// A jump sets the vertical velocity to 8. In this normal mode a swipe down ends the jump
		// but leaves that velocity, unlike the speed mode below, where it takes the 8 off again.
		Assert.Equal(8, player.rigidbody.velocity.y, 3);
		Run.Do("wait 0.1", "swipe down");
		Assert.False(player.jumping);
		Assert.Equal(8, player.rigidbody.velocity.y, 3);
	}

	[Fact]
	public void CoinsAreCollectedAndTheMagnetPullsInMore()
	{
		Run.Start(1, "Coins\t10\n", 21);
		Run.Do("wait 0.5", "tap PlayButton", "wait 12");
		// Starting from 10 stored coins the run shows 3$ while the manager counts 8, and a
		// CoinEffect clone must exist.
		Assert.Equal("3$", Run.Get<GUIText>("Coins").text);
		Assert.Equal(8, Run.Get<CoinManager>("CoinManager").Coins);
		Assert.NotNull(GameObject.Find("CoinEffect(Clone)"));

		Run.Start(1, "UseMagnet\tGimmeCoins\n", 21);
		Run.Do("wait 0.5", "tap PlayButton", "wait 1");
		// The coins that are active one second in are listed; with the magnet all 4 must be
		// deactivated by 12 s.
		List<GameObject> coins = new List<GameObject>(Engine.Objects).FindAll(o => o.name == "Coin" && o.activeInHierarchy);
		Run.Do("wait 11");
		Assert.Equal("4$", Run.Get<GUIText>("Coins").text);
		Assert.Equal(4, coins.Count);
		Assert.DoesNotContain(coins, coin => coin.activeSelf);
	}

	[Fact]
	public void SpeedGateStartsLanesAndTheGateBackReturnsTheRunner()
	{
		Run.Start(1, "UseShield\tProtectMe\n", 9);
		Player player = Run.Get<Player>("Player");
		Run.Do("wait 0.5", "tap PlayButton", "wait 11");
		Assert.True(player.SpeedPlay);
		Assert.True(GameObject.Find("SpeedTimer").activeSelf);
		Assert.Null(GameObject.Find("DefaultWorld"));
		Run.Do("swipe left");
		// Lanes are 1.5 apart in x: one swipe left from the centre moves the runner to -1.5.
		Assert.Equal(-1.5f, player.transform.position.x, 3);
		Run.Do("swipe left", "wait 0.5");
		// After the second swipe left the speed world must stand at 90 degrees about z.
		Assert.Equal(90, GameObject.Find("SpeedWorld").transform.rotation.eulerAngles.z, 1);
		float fall = player.rigidbody.velocity.y;
		Run.Do("swipe up");
		// In speed mode a jump adds 8 to the current fall speed and a swipe down takes the same 8
		// off.
		Assert.Equal(fall + 8, player.rigidbody.velocity.y, 3);
		Run.Do("swipe down");
		Assert.Equal(fall, player.rigidbody.velocity.y, 3);
		Run.Do("wait 2");
		GameObject obstacle = GameObject.Find("SpeedWall(Clone)");
		Assert.Equal(47, obstacle.transform.position.y, 2);
		// IEEERemainder by 1.5 is near 0 only for an x on a lane, for example -1.5, 0 or 3; the
		// obstacle must also sit at height 47 and ahead below z 100.
		Assert.Equal(0, Math.IEEERemainder(obstacle.transform.position.x, 1.5), 2);
		Assert.True(obstacle.transform.position.z < 100);
		Run.Do("wait 5");
		Assert.False(player.SpeedPlay);
		Assert.True(player.DefaultPlay);
		// Seven seconds later the gate back has returned the runner to normal play at y -3, more
		// than 40 behind the furthest piece. Three seconds after that the next speed stretch
		// begins.
		Assert.Equal(-3, player.transform.position.y, 1);
		ObstaclesSpawner spawner = Run.Get<ObstaclesSpawner>("GameManager");
		Assert.True(player.transform.position.z < spawner.Last.transform.position.z - 40);
		Run.Do("wait 3");
		Assert.True(player.SpeedPlay);
		int made = spawner.SpeedMade.Count;
		Run.Do("wait 3");
		// Between one and four speed obstacles must be made in three seconds.
		Assert.InRange(spawner.SpeedMade.Count - made, 1, 4);
	}

	[Fact]
	public void WallWithoutTurnKillsTheRunner()
	{
		Run.Start(1, "MusicOn\t1\n", 3);
		Player player = Run.Get<Player>("Player");
		Run.Do("wait 0.5", "tap PlayButton", "wait 11");
		Assert.True(player.YouLost);
		Assert.False(player.gameObject.activeSelf);
		// Without a turn the runner dies at the seed-3 wall, is deactivated, and a DeadDefault
		// clone appears.
		Assert.NotNull(GameObject.Find("DeadDefault(Clone)"));
		Transform deadCamera = GameObject.Find("DeadCamera").transform;
		Vector3 toCorpse = GameObject.Find("DeadDefault(Clone)").transform.position - deadCamera.position;
		// The dead camera must face the body: a dot product above 0.999 keeps the angle under
		// about 2.6 degrees.
		Assert.True(Vector3.Dot(deadCamera.forward, toCorpse.normalized) > 0.999f);
		// Music at full volume drops to 1/1.5, about 0.667, after death.
		Assert.Equal(1 / 1.5f, AudioListener.volume, 3);
		Assert.NotNull(GameObject.Find("TryAgain"));
	}

	[Fact]
	public void SummarySlidesInAndSavesRecordAndCoins()
	{
		Run.Start(1, "", 3);
		Run.Do("wait 0.5", "tap PlayButton", "wait 11.5");
		int metri = Run.Get<ObstaclesSpawner>("GameManager").Metri;
		Assert.Equal(0.5f, GameObject.Find("ScorePanel").transform.position.y, 3);
		Assert.Equal("_ NEW HIGHSCORE _", Run.Get<GUIText>("Line0").text);
		Assert.Equal("COLLECTED COINS: 0", Run.Get<GUIText>("Line1").text);
		// The empty prefs start at 0 coins, and 10$ earned is saved as Coins 20, two stored coins
		// to the dollar as on the menu. The run's distance becomes the high score.
		Assert.Equal("500m = +10$", Run.Get<GUIText>("Line2").text);
		Assert.Equal("YOU EARNED 10 COINS", Run.Get<GUIText>("Line3").text);
		string[] saved = File.ReadAllLines(Run.Prefs);
		Assert.Contains("HighScore\t" + metri, saved);
		Assert.Contains("Coins\t20", saved);
	}

	[Fact]
	public void TryAgainRestartsTheSceneWithTheVolumeRestored()
	{
		Run.Start(1, "MusicOn\t1\n", 3);
		Player dead = Run.Get<Player>("Player");
		Run.Do("wait 0.5", "tap PlayButton", "wait 12", "tap TryAgain");
		// The old Player tests false because the stub's Object does so once destroyed. The new
		// scene's Player has not lost, and the volume is back to 1.
		Assert.False(dead);
		Assert.False(Run.Get<Player>("Player").YouLost);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void PauseStopsTheRunAndLeavingTheAppPausesIt()
	{
		Run.Start(1);
		Player player = Run.Get<Player>("Player");
		Run.Do("wait 0.5", "tap PlayButton", "wait 2", "tap PauseButton");
		float z = player.transform.position.z;
		int metri = Run.Get<ObstaclesSpawner>("GameManager").Metri;
		Run.Do("wait 1");
		// Pausing sets timeScale to 0, which freezes both position and distance for a second.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(z, player.transform.position.z);
		Assert.Equal(metri, Run.Get<ObstaclesSpawner>("GameManager").Metri);
		Run.Do("tap UnPauseButton", "wait 1");
		Assert.True(player.transform.position.z > z);
		Run.Do("leave");
		// The leave command stands for leaving the app; the game must pause and show its resume
		// button.
		Assert.True(player.GameIsPaused);
		Assert.NotNull(GameObject.Find("UnPauseButton"));
	}

	[Fact]
	public void StoreOpensAndGoesBackHomeByTapOrEscape()
	{
		Run.Start(1, "Coins\t30\n");
		Run.Do("wait 0.5", "tap StoreButton");
		Assert.Null(GameObject.Find("PlayButton"));
		Assert.NotNull(GameObject.Find("CharShopButton"));
		// The store shows half the stored 30 coins.
		Assert.Equal("15$", Run.Get<GUIText>("Coins").text);
		Run.Do("tap BackButton");
		Assert.NotNull(GameObject.Find("PlayButton"));
		// Escape in the store returns to the menu, as the back button does.
		Run.Do("wait 0.5", "tap StoreButton", "key escape");
		Assert.NotNull(GameObject.Find("PlayButton"));
	}

	[Fact]
	public void PowerUpsArePagedAndBoughtWhileCoinsLast()
	{
		Run.Start(1, "Coins\t100\n");
		Run.Do("wait 0.5", "tap StoreButton", "tap PowerShopButton", "tap ShieldItem", "tap MagnetItem");
		// With 100 coins the shield is bought from the first page, but MagnetItem is bought only
		// once page 2 is shown. The extra life on page 3 then fails with the balance at 0$.
		Assert.Equal("ProtectMe", PlayerPrefs.GetString("UseShield"));
		Assert.Equal("", PlayerPrefs.GetString("UseMagnet"));
		Run.Do("tap PageUpButton", "wait 0.5", "tap MagnetItem");
		Assert.Equal("2/3", Run.Get<GUIText>("PageNumber").text);
		Assert.Equal("GimmeCoins", PlayerPrefs.GetString("UseMagnet"));
		Run.Do("tap PageUpButton", "wait 0.5", "tap ExtraLifeItem");
		Assert.Equal("", PlayerPrefs.GetString("ExtraLife"));
		Assert.Equal("0$", Run.Get<GUIText>("Coins").text);
		Run.Do("tap PageDownButton", "wait 0.5");
		Assert.Equal("2/3", Run.Get<GUIText>("PageNumber").text);
		// Paging down from 3 returns to 2, with MagnetItem centred at x 0.5 in viewport units.
		Assert.Equal(0.5f, GameObject.Find("MagnetItem").transform.position.x, 3);
	}

	[Fact]
	public void CharacterIsBoughtSelectedAndUsedInTheNextRun()
	{
		Run.Start(1, "Coins\t300\n", 3);
		Run.Do("wait 0.5", "tap StoreButton", "tap CharShopButton", "tap RightButton", "tap BuyPig");
		// Buying records the pig under CharacterAcquistati and removes its buy button; selecting
		// stores the chosen character's name.
		Assert.Equal("DefaultPig", PlayerPrefs.GetString("CharacterAcquistati"));
		Assert.Null(GameObject.Find("BuyPig"));
		Run.Do("tap LeftButton", "tap SelectButton");
		Assert.Equal("Default", PlayerPrefs.GetString("Character"));
		// Two escapes lead back to the menu, where PigPlayer must be found, and the pig then dies
		// at the seed-3 wall as a DeadPig clone.
		Run.Do("tap RightButton", "tap SelectButton", "key escape", "key escape", "wait 0.1");
		Assert.Equal("Pig", PlayerPrefs.GetString("Character"));
		Assert.NotNull(GameObject.Find("PigPlayer"));
		Run.Do("wait 0.5", "tap PlayButton", "wait 11");
		Assert.NotNull(GameObject.Find("DeadPig(Clone)"));
	}

	[Fact]
	public void OptionsTurnTheMusicOnAndReset()
	{
		Run.Start(1);
		Run.Do("wait 1");
		// Without MusicOn in the prefs the listener is silent.
		Assert.Equal(0, AudioListener.volume);
		Run.Do("tap OptionsButton", "wait 1", "tap MusicOnButton");
		Assert.Equal(1, AudioListener.volume);
		Assert.Contains("MusicOn\t1", File.ReadAllLines(Run.Prefs));
		Assert.NotNull(GameObject.Find("MusicOffButton"));
		Run.Do("wait 1", "tap OptionsBack");
		Assert.NotNull(GameObject.Find("PlayButton"));
		Run.Do("wait 1", "tap OptionsButton", "wait 1");
		// Reset is checked only by the printed text containing GO.
		Assert.Contains("GO", Run.Output("tap ResetButton"));
	}

	[Fact]
	public void WebButtonOpensTheLink()
	{
		Run.Start(1);
		string output = Run.Output("wait 0.5", "tap WebButton");
		// Compares the first position of this address with that of the last OpenURL printed, so a
		// second opening of any address makes them differ.
		Assert.Equal(output.IndexOf("OpenURL https://example.com/"), output.LastIndexOf("OpenURL"));
	}

	[Fact]
	public void ShaderSwapsOnTheTimerAndOnJump()
	{
		Run.Start(1);
		Material material = Run.Get<Renderer>("TubeSkin").sharedMaterial;
		Assert.Equal("Shader1", material.shader.name);
		Run.Do("wait 2.1");
		// The shader swaps from Shader1 to Shader2 by 2.1 s, and the Jump key swaps it back.
		Assert.Equal("Shader2", material.shader.name);
		Run.Do("key Jump");
		Assert.Equal("Shader1", material.shader.name);
	}

	[Fact]
	public void BackgroundObstaclesSlideAndTimedPickupsAppearAndMove()
	{
		Run.Start(1);
		// Three background obstacles move toward lower z within 3.1 s. By then a Gem clone has
		// appeared at x -20, and it keeps moving toward lower z.
		Assert.Equal(3, Run.Get<Obstacles>("Background").Objs.Count);
		float z = Run.Get<Obstacles>("Background").Objs[0].position.z;
		Run.Do("wait 3.1");
		Assert.True(Run.Get<Obstacles>("Background").Objs[0].position.z < z);
		GameObject pickup = GameObject.Find("Gem(Clone)");
		Assert.Equal(-20, pickup.transform.position.x);
		float pickupZ = pickup.transform.position.z;
		Run.Do("wait 0.5");
		Assert.True(pickup.transform.position.z < pickupZ);
	}
}
