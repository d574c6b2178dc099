/*
 * Adds twice the saved Money value to the coin manager at start, then deletes that saved key.
 */
using UnityEngine;

public class Upgrader : MonoBehaviour {
	public CoinManager CM;
	private void Start () {
		int money = PlayerPrefs.GetInt ("Money");
		CM.AllowChange = true;
		CM.AddAmount (money * 2);
		CM.AllowChange = false;
		CM.SetCoins();
		PlayerPrefs.DeleteKey ("Money");
		PlayerPrefs.Save ();
	}
}
