/*
 * Runs one touch-driven menu button whose action depends on which flag is set, checked in the
 * order GoToOptions, BackOptions, TurnMusicOn, TurnMusicOff, Reset, so the first set flag wins.
 * Music on or off is the global listener volume, stored as 1 or 0 under "MusicOn". Back reloads
 * the current scene after saving prefs. After any accepted touch, the timer restarts and this
 * button's own object is deactivated.
 */
using UnityEngine;

public class Options : MonoBehaviour {

	public GUITexture myImg;
	public bool AllowInput;
	public GameObject Sfondo;
	public GameObject PlayButton;
	public GameObject StoreButton;
	public GameObject WebButton;
	public bool GoToOptions;
	public bool BackOptions;
	public bool TurnMusicOn;
	public bool TurnMusicOff;
	public bool Reset;
	public string ResetLevel;

	public GameObject backButton;
	public GameObject MusicOption;
	public GameObject OtherMusicOption;
	public GameObject ResetButton;

	int X;

	//Prevents accidental page changes. This variable sets for how long between touches you don't touch.
	public float InputDelay;
	private float timer;

	void Start()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so music starts muted until "MusicOn" is
		// saved as 1.
		int MusicOn = PlayerPrefs.GetInt ("MusicOn");

		if(MusicOn == 1)
		{
			AudioListener.volume = 1;
		}
		else
		{
			AudioListener.volume = 0;
		}
	}
	void Update () 
	{
		// The timer grows by a fixed 0.01 per frame, not per second, so an InputDelay of 0.3 needs
		// 30 frames before a touch counts.
		timer += 0.01f;
		if (timer > InputDelay) 
		{
			AllowInput = true;
		}
		else
		{
			AllowInput = false;
		}

		if(BackOptions)
		{
			// Escape acts as back only on the button flagged BackOptions, and it ignores the input
			// delay.
			if (Input.GetKeyDown("escape")) 
			{
				PlayerPrefs.Save();
				Application.LoadLevel(Application.loadedLevel);
			}
		}
		if (Input.touchCount > 0) 
		{
			// Only the first touch is tested, against this GUITexture's screen rectangle.
			if (myImg.HitTest (Input.GetTouch (0).position) && AllowInput)
			{
				timer = 0;
				if(GoToOptions)
				{
					PlayButton.SetActive (false);
					StoreButton.SetActive (false);
					WebButton.SetActive (false);
					backButton.SetActive (true);
					Sfondo.SetActive(true);
					int MusicOn = PlayerPrefs.GetInt ("MusicOn");

					// The music toggle shown matches the saved setting.
					if(MusicOn == 1)
					{
						AudioListener.volume = 1;
						MusicOption.SetActive(true);
						OtherMusicOption.SetActive(false);
					}
					else
					{
						AudioListener.volume = 0;
						MusicOption.SetActive(false);
						OtherMusicOption.SetActive(true);
					}
					ResetButton.SetActive(true);
				}
				else
				{
					if(BackOptions)
					{
						PlayerPrefs.Save();
						Application.LoadLevel(Application.loadedLevel);
					}
					else
					{
						if(TurnMusicOn)
						{
							OtherMusicOption.SetActive(true);
							AudioListener.volume = 1;
							PlayerPrefs.SetInt("MusicOn", 1);
							PlayerPrefs.Save();
						}
						else
						{
							if(TurnMusicOff)
							{
								OtherMusicOption.SetActive(true);
								AudioListener.volume = 0;
								PlayerPrefs.SetInt("MusicOn", 0);
								PlayerPrefs.Save();
							}
							else if(Reset)
							{
								// ResetLevel is loaded by scene name.
								Application.LoadLevel(ResetLevel);
							}
						}
					}
				}
				timer = 0;
				gameObject.SetActive(false);

			}
		}
	}
}
