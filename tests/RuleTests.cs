/*
 * Drives the Game scene from fresh saves and checks coins, hits and revives, the end-of-run bonus
 * and record, and the character shop. Each test calls Run.Start to reload the scene, then reads
 * the live components and the saved values. The seed passed to Run.Start decides what the run
 * meets, so timed waits only line up with hits for the seeds given.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, through the Game scene as the host builds it.
/// </summary>
public class RuleTests
{
	[Fact]
	public void CoinsChangeOnlyWhileAllowedAndAreStoredAsTwoUnitsACoin()
	{
		Run.Start(1, "Coins\t41\n");
		CoinManager cm = Run.Get<CoinManager>("CoinManager");
		// The save holds 41 units, read as 20 coins because two units make a coin and the odd unit
		// is dropped.
		Assert.Equal(20, cm.Coins);

		cm.AddAmount(10);
		Assert.Equal(20, cm.Coins);
		cm.RemoveAmount(4);
		cm.SetCoins();
		Assert.Equal(20, cm.Coins);
		Assert.Equal(41, PlayerPrefs.GetInt("Coins"));

		// With changes allowed, 41 + 10 - 4 = 47 units are saved, which reads back as 23 coins.
		cm.AllowChange = true;
		cm.AddAmount(10);
		cm.RemoveAmount(4);
		cm.SetCoins();
		Assert.Equal(23, cm.Coins);
		Assert.Equal(47, PlayerPrefs.GetInt("Coins"));
	}

	[Fact]
	public void HitsCostRevivesTheShieldAbsorbsThemAndAHoleKillsAtOnce()
	{
		Run.Start(1, "ExtraLife\tOne\n", 3);
		Player player = Run.Get<Player>("Player");
		Run.Do("wait 0.5");
		Assert.Equal(1, player.Revives);
		Assert.Equal("None", PlayerPrefs.GetString("ExtraLife"));
		// With seed 3, the first hit comes at about 11.1 seconds and uses up the revive; the
		// second hit, 0.8 seconds later, ends the run.
		Run.Do("tap PlayButton", "wait 11.1");
		Assert.Equal(0, player.Revives);
		Assert.False(player.YouLost);
		Run.Do("wait 0.8");
		Assert.True(player.YouLost);
		Assert.NotNull(GameObject.Find("Flames(Clone)"));

		Run.Start(1, "UseShield\tProtectMe\n", 3);
		player = Run.Get<Player>("Player");
		Run.Do("wait 0.5", "tap PlayButton", "wait 12");
		Assert.Equal(0, player.Revives);
		Assert.False(player.YouLost);

		// With seed 1, the run ends by 11 seconds even though an extra life is loaded.
		Run.Start(1, "ExtraLife\tOne\n", 1);
		player = Run.Get<Player>("Player");
		Run.Do("wait 0.5", "tap PlayButton", "wait 11");
		Assert.True(player.YouLost);
		Assert.Equal(0, player.Revives);
	}

	[Fact]
	public void EndDisplayPaysTheDistanceBonusAndSavesOnlyABeatenRecord()
	{
		// For example, 2750 m pays the 2000 m bonus of 200 units, so the end screen shows 4 + 100
		// = 104 coins. The save then holds only those 200 units.
		int[] metres = { 2750, 700, 300, 3001 };
		string[] bonusLines = { "2000m = +100$", "500m = +10$", "", "3000m = +150$" };
		int[] units = { 200, 20, 0, 300 };
		for(int i = 0; i < metres.Length; i++)
		{
			Run.Start(1, "HighScore\t3000\n");
			Run.Do("wait 0.1");
			ObstaclesSpawner spawner = Run.Get<ObstaclesSpawner>("GameManager");
			spawner.Metri = metres[i];
			spawner.CollectedCoins = 4;
			spawner.SendMessage("EndDisplay");
			Assert.Equal(bonusLines[i], spawner.Line2.text);
			Assert.Equal("YOU EARNED " + (4 + units[i] / 2) + " COINS", spawner.Line3.text);
			Assert.Equal(units[i], PlayerPrefs.GetInt("Coins"));
			// Only 3001 m beats the saved record of 3000.
			Assert.Equal(i == 3 ? 3001 : 3000, PlayerPrefs.GetInt("HighScore"));
			Assert.Equal(i == 3, spawner.Line0.text == "_ NEW HIGHSCORE _");
		}
	}

	[Fact]
	public void TheCharacterBrowserOffersToBuyWhatIsNotOwnedAndToSelectWhatIs()
	{
		Run.Start(1, "CharacterAcquistati\tDefaultBall\nCharacter\tBall\nCoins\t100\n");
		Run.Do("wait 0.5", "tap StoreButton", "tap CharShopButton", "tap LeftButton");
		Assert.NotNull(GameObject.Find("SelectButton"));
		Assert.Null(GameObject.Find("BuyDefault"));
		Run.Do("tap RightButton");
		Assert.NotNull(GameObject.Find("BuyPig"));
		Assert.Null(GameObject.Find("SelectButton"));
		// The owned list is unchanged after this tap.
		Run.Do("tap BuyPig");
		Assert.Equal("DefaultBall", PlayerPrefs.GetString("CharacterAcquistati"));
		Run.Do("tap RightButton");
		Assert.Null(GameObject.Find("BuyBall"));
		Assert.Null(GameObject.Find("SelectButton"));
		// Back in the shop, the browser opens on Default, so selecting it saves "Default".
		Run.Do("tap BackButton", "tap CharShopButton", "tap SelectButton");
		Assert.Equal("Default", PlayerPrefs.GetString("Character"));
	}
}
