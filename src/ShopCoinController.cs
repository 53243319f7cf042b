using UnityEngine;

/// <summary>
/// The coin shop; credits the coins of a bought pack.
/// </summary>
public class ShopCoinController : MonoBehaviour {

	public void addCoin(int coin) {
		GamePref.addCoin(coin);
	}
}
