/*
 * Stores the best score and the coin and item counts in PlayerPrefs under fixed keys. Every setter
 * saves at once, and every count reads as 0 until first written.
 */
using UnityEngine;

public static class GamePref {
	private static string score = "score";
	private static string Coin = "Coin";
	private static string shield = "shield";
	private static string health = "health";
	private static string freeze = "freeze";
	private static string superArrow = "superArrow";
	/// <summary>
	/// Keeps the best score only: it writes when the value is above the stored one, so 120 over a
	/// stored 150 changes nothing.
	/// </summary>
	public static void updateScore(int value) {
		if (value > getScore()) {
			PlayerPrefs.SetInt(score, value);
			PlayerPrefs.Save();
		}
	}
	
	public static int getScore() {
		return PlayerPrefs.GetInt(score, 0);
	}
	
	public static void addCoin(int number) {
		// Adds a signed amount and clamps at zero, so spending 80 of 50 coins stores 0. The
		// shield, health, freeze and superArrow counts below work the same way.
		PlayerPrefs.SetInt(Coin, Mathf.Max(0, getCoin() + number));
		PlayerPrefs.Save();
	}

	public static int getCoin() {
		return PlayerPrefs.GetInt(Coin, 0);
	}

	public static int getShield() {
		return PlayerPrefs.GetInt(shield, 0);
	}

	public static void addShield(int number) {
		PlayerPrefs.SetInt(shield, Mathf.Max(0, getShield() + number));
		PlayerPrefs.Save();
	}

	public static int getHealth() {
		return PlayerPrefs.GetInt(health, 0);
	}

	public static void addHealth(int number) {
		PlayerPrefs.SetInt(health, Mathf.Max(0, getHealth() + number));
		PlayerPrefs.Save();
	}

	public static int getFreeze() {
		return PlayerPrefs.GetInt(freeze, 0);
	}
	
	public static void addFreeze(int number) {
		PlayerPrefs.SetInt(freeze, Mathf.Max(0, getFreeze() + number));
		PlayerPrefs.Save();
	}
	
	public static int getSA() {
		return PlayerPrefs.GetInt(superArrow, 0);
	}
	
	public static void addSA(int number) {
		PlayerPrefs.SetInt(superArrow, Mathf.Max(0, getSA() + number));
		PlayerPrefs.Save();
	}
}
