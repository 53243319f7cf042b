/*
 * Checks that saved player progress adds up and is clamped, that the sound button toggles the
 * saved setting and its sprite, and that the in-app shop credits coins for each pack index. The
 * constructor zeroes all five item counters and the stored score, so each fact starts from
 * nothing. Shop facts build a handler through shop(), set OpenIAB.paid and then read the resulting
 * coin balance.
 */
using System;
using System.IO;
using OnePF;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : SceneTest {

	/// <summary>
	/// Pairs each add method with its getter, so the constructor and the first fact can treat all
	/// five counters alike.
	/// </summary>
	static readonly (Action<int> add, Func<int> get)[] items = {
		(GamePref.addCoin, GamePref.getCoin), (GamePref.addShield, GamePref.getShield), (GamePref.addHealth, GamePref.getHealth),
		(GamePref.addFreeze, GamePref.getFreeze), (GamePref.addSA, GamePref.getSA) };

	public ProgressTests() {
		// add takes a delta, so adding the negated current value zeroes it: a count of 7 gets
		// add(-7) and becomes 0.
		foreach (var item in items) item.add(-item.get());
		// The score is reset through PlayerPrefs directly, because updateScore keeps the higher
		// value and could never lower it.
		PlayerPrefs.SetInt("score", 0);
	}

	[Fact]
	public void progressAddsUpAndIsSaved() {
		GamePref.updateScore(50);
		foreach (var item in items) {
			item.add(3);
			item.add(4);
			// 3 then 4 must give 7, which shows add accumulates rather than overwrites.
			Assert.Equal(7, item.get());
		}
		Assert.Equal(50, GamePref.getScore());
		// The saved score is expected as a "score=50" line in PlayerPrefs.txt, read relative to
		// the working directory.
		Assert.Contains("score=50", File.ReadAllLines("PlayerPrefs.txt"));
	}

	[Fact]
	public void aLowerScoreKeepsTheBestAndItemsStopAtZero() {
		GamePref.updateScore(50);
		// 20 is below the stored 50, so the best of 50 must survive.
		GamePref.updateScore(20);
		Assert.Equal(50, GamePref.getScore());
		GamePref.addHealth(2);
		// 2 - 5 would give -3, and the count is expected to stop at 0 instead.
		GamePref.addHealth(-5);
		Assert.Equal(0, GamePref.getHealth());
	}

	[Fact]
	public void theSoundButtonFlipsTheSavedSettingAndItsSprite() {
		// Sound is forced on first, so Awake has to pick the on sprite whatever an earlier test
		// left behind.
		SoundButtonController.enableSound(true);
		GameObject g = make("Sound", null, typeof(Image), typeof(Button), typeof(SoundButtonController));
		SoundButtonController button = g.GetComponent<SoundButtonController>();
		button.soundOn = new Sprite();
		button.soundOff = new Sprite();
		// Awake is sent only after both sprites are assigned, so it has them to pick from.
		g.SendMessage("Awake");
		Image image = g.GetComponent<Image>();
		Assert.Same(button.soundOn, image.sprite);
		// Each click flips the setting: off gives volume 0 and the off sprite, and a second click
		// restores volume 1.
		g.GetComponent<Button>().onClick.Invoke();
		Assert.Same(button.soundOff, image.sprite);
		Assert.Equal(0, AudioListener.volume);
		Assert.False(SoundButtonController.isSoundEnable());
		g.GetComponent<Button>().onClick.Invoke();
		Assert.Same(button.soundOn, image.sprite);
		Assert.Equal(1, AudioListener.volume);
	}

	static PurchaseInappHandler shop() {
		GameObject g = make("Shop", null, typeof(ShopCoinController), typeof(PurchaseInappHandler));
		// Start is sent by hand, since the handler is only expected to be usable after it runs.
		g.SendMessage("Start");
		return g.GetComponent<PurchaseInappHandler>();
	}

	[Fact]
	public void aPaidPackCreditsItsCoins() {
		PurchaseInappHandler handler = shop();
		OpenIAB.paid = true;
		// With paid set, pack index 1 is expected to add 11000 coins.
		handler.Purchase(null, 1);
		Assert.Equal(11000, GamePref.getCoin());
	}

	[Fact]
	public void anUnpaidPurchaseCreditsNothing() {
		// paid is left false, as Dispose resets it after every test, so no coins may be credited.
		shop().Purchase(null, 1);
		Assert.Equal(0, GamePref.getCoin());
	}

	[Fact]
	public void anyOtherIndexBuysTheLastPack() {
		PurchaseInappHandler handler = shop();
		OpenIAB.paid = true;
		// Index 9 is past the listed packs and is expected to fall through to the last pack of
		// 210000.
		handler.Purchase(null, 9);
		Assert.Equal(210000, GamePref.getCoin());
	}

	[Fact]
	public void aGivenEventFiresInsteadOfCrediting() {
		PurchaseInappHandler handler = shop();
		OpenIAB.paid = true;
		bool fired = false;
		UnityEvent done = new UnityEvent();
		done.AddListener(() => fired = true);
		// A non-null event replaces the coin credit: its listener must run and the balance must
		// stay 0.
		handler.Purchase(done, 0);
		Assert.True(fired);
		Assert.Equal(0, GamePref.getCoin());
	}

	[Fact]
	public void aSecondHandlerDestroysItselfAndTheFirstKeepsWorking() {
		PurchaseInappHandler first = shop();
		PurchaseInappHandler second = shop();
		// The second handler is expected to destroy its own object during Start, while the first
		// one still credits 3500 for index 0.
		Assert.True(UniGOFunc.IsDestroyed(second.gameObject));
		OpenIAB.paid = true;
		first.Purchase(null, 0);
		Assert.Equal(3500, GamePref.getCoin());
	}
}
