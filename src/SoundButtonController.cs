/*
 * Toggles the sound by saving an on or off flag in PlayerPrefs and setting the global
 * AudioListener volume to 1 or 0. The button's sprite shows the current state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButtonController : MonoBehaviour {
	private static string sound = "sound";

	public Sprite soundOn;
	public Sprite soundOff;

	private Image image;

	void Awake() {
		image = GetComponent<Image>();

		// Wired in Awake so the button works and shows the saved state from the first frame.
		GetComponent<Button>().onClick.AddListener(clicked);
		
		updateUI();
	}
	
	void clicked() {
		enableSound (!isSoundEnable());
		updateUI();
	}
	
	void updateUI() {
		image.sprite = isSoundEnable() ? soundOn : soundOff;
	}

	public static void enableSound(bool flag)
	{
		PlayerPrefs.SetInt (sound, flag == false ? 0 : 1);
		PlayerPrefs.Save ();

		_enableAudio (flag);
	}

	public static bool isSoundEnable()
	{
		// Defaults to 1, so the sound is on until the player turns it off. Reading the flag also
		// applies the volume.
		bool flag = PlayerPrefs.GetInt (sound, 1) == 1;
		
		_enableAudio (flag);
		return flag;
	}

	private static void _enableAudio(bool flag)
	{
		AudioListener.volume = (flag == false ? 0 : 1);
	}
}
