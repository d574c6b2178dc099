using UnityEngine;

/// <summary>
/// The coin balance. Coins are stored as units, two units a coin, under the "Coins" key; Coins is
/// the balance in coins, which is shown and compared with prices. Changes only go through while
/// AllowChange is set.
/// </summary>
public class CoinManager : MonoBehaviour
{
	public int Coins;
	public bool AllowChange;
	
	private int Units;
	
	// Loaded at creation, so that Upgrader's Start adds to the saved balance.
	void Awake()
	{
		GetCoins();
	}
	
	public void GetCoins()
	{
		Units = PlayerPrefs.GetInt("Coins");
		Coins = Units / 2;
	}
	
	// Writes the units back; the callers save.
	public void SetCoins()
	{
		PlayerPrefs.SetInt("Coins", Units);
	}
	
	public void AddAmount(int amount)
	{
		if(AllowChange)
		{
			Units += amount;
			Coins = Units / 2;
		}
	}
	
	public void RemoveAmount(int amount)
	{
		AddAmount(-amount);
	}
}
