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
		Assert.Equal(20, cm.Coins);

		cm.AddAmount(10);
		cm.RemoveAmount(10);
		cm.SetCoins();
		Assert.Equal(20, cm.Coins);
		Assert.Equal(41, PlayerPrefs.GetInt("Coins"));

		cm.AllowChange = true;
		cm.AddAmount(10);
		cm.RemoveAmount(4);
		cm.SetCoins();
		Assert.Equal(23, cm.Coins);
		Assert.Equal(47, PlayerPrefs.GetInt("Coins"));
	}
}
