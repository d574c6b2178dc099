/*
 * Drives the store screens. ShopIndex 1 is the hub, 2 the character browser and 3 the power pages.
 * The chosen character is saved under "Character", and owned characters are the names appended
 * together under "CharacterAcquistati" and tested with Contains. CoinManager holds the balance,
 * and purchases open its AllowChange only around RemoveAmount.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour
{
	public bool Storing;
	
	public int ShopIndex;
	
	public GameObject PlayButton;
	public GameObject MetriGUI;
	public GameObject CoinsGUI;
	
	public bool CharShop;
	public GameObject CharShopButton;
	
	public bool PowerShop;
	public GameObject PowerShopButton;
	
	public GameObject BackButton;
	
	public GameObject PowerItemsParent;
	
	public int CharacterIndex;
	public string CurrentPlayerMesh;
	public string CharacterAcquistati;
	
	public GameObject SelectButton;
	
	public GameObject RightButton;
	public GameObject LeftButton;
	
	public int CurrentMoney;
	
	public GameObject TouchInput;
	
	public GameObject PageGUI;

	public int PageIndex;
	public int TotalPages;
	
	private bool DoPageUp;
	private bool DoPageDown;
	
	private int PageUpCount;
	private int PageDownCount;
	
	public int PowerItemIndex = 1; //The count begins with 1 instead of 0 for easyness of reading
	
	public List<GameObject> PowerItems = new List<GameObject>();
	public List<GameObject> Characters = new List<GameObject>();
	public List<GameObject> CharactersButton = new List<GameObject>();
	
	public GameObject Sfondo;
	
	public CoinManager CM;
	
	void Start()
	{
		CurrentPlayerMesh = PlayerPrefs.GetString("Character");
		CharacterAcquistati = PlayerPrefs.GetString("CharacterAcquistati");
		
		// On first run, this records Default as owned (appended to any existing list) and selects
		// it.
		if(!CharacterAcquistati.Contains("Default"))
		{
			PlayerPrefs.SetString("CharacterAcquistati", CharacterAcquistati + "Default");
			PlayerPrefs.SetString("Character", "Default");
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Enters the hub, tells TouchInput, and rereads the balance and saved character data.
	/// </summary>
	public void StartShopping()
	{
		Storing = true;
		ShopIndex = 1;
		PlayButton.SetActive(false);
		MetriGUI.SetActive(false);
		BackButton.SetActive(true);
		
		CharShopButton.SetActive(true);
		PowerShopButton.SetActive(true);
		
		TouchInput.SendMessage("StartStoring");
		
		CM.GetCoins();
		
		CoinsGUI.guiText.text = CM.Coins + "$";
		
		CurrentPlayerMesh = PlayerPrefs.GetString("Character");
		CharacterAcquistati = PlayerPrefs.GetString("CharacterAcquistati");
	}
	
	public void GoPlaying()
	{
		// Leaving the store reloads the current scene instead of restoring the hidden menu.
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void GoBack()
	{
		CoinsGUI.guiText.text = CM.Coins + "$";
		
		// Steps back one screen. The ShopIndex 1 check comes first, so returning from 2 or 3 to
		// the hub does not also reload the scene.
		if(ShopIndex == 1)
		{
			GoPlaying();
		}
		
		if(ShopIndex == 2)
		{
			ShopIndex = 1;
			CharShopButton.SetActive(true);
			PowerShopButton.SetActive(true);
			RightButton.SetActive(false);
			LeftButton.SetActive(false);
			Sfondo.SetActive(true);
			
			for(int i = 0; i < Characters.Count; i++)
			{
				Characters[i].SetActive(false);
				CharactersButton[i].SetActive(false);
			}
			
			SelectButton.SetActive(false);
		}
		
		if(ShopIndex == 3)
		{
			ShopIndex = 1;
			
			for(int i = 0; i < PowerItems.Count; i++)
			{
				PowerItems[i].SetActive(false);
			}
			
			PageGUI.SetActive(false);
			
			CharShopButton.SetActive(true);
			PowerShopButton.SetActive(true);
		}
	}
	
	public void SelectCharacter()
	{
		CoinsGUI.guiText.text = CM.Coins + "$";
		CurrentPlayerMesh = PlayerPrefs.GetString("Character");
		
		ShopIndex = 2;
		CharShopButton.SetActive(false);
		PowerShopButton.SetActive(false);
		RightButton.SetActive(true);
		LeftButton.SetActive(true);
		
		Characters[CharacterIndex].SetActive(true);
		
		// Starts at index 1, so only the first character stays shown. The browser always opens on
		// it, with CharacterIndex back at 0.
		for(int i = 1; i < Characters.Count; i++)
		{
			Characters[i].SetActive(false);
			CharactersButton[i].SetActive(false);
		}
		
		Characters[0].SetActive(true);
		CharacterIndex = 0;
		
		// The select button is shown whenever the saved character is not Default, even though the
		// browser opens on index 0.
		if(CurrentPlayerMesh == "Default")
		{
			CharacterIndex = 0;
		}
		
		else
		{
			SelectButton.SetActive(true);
		}
	}
	
	public void SelectPower()
	{
		CoinsGUI.guiText.text = CM.Coins + "$";
		ShopIndex = 3;
		CharShopButton.SetActive(false);
		PowerShopButton.SetActive(false);
		
		PageGUI.SetActive(true);
		PageGUI.guiText.text = PageIndex + "/" + TotalPages;
		
		for(int i = 0; i < PowerItems.Count; i++)
		{
			PowerItems[i].SetActive(true);
		}
	}
	
	/// <summary>
	/// Saves the pref, then charges Cost*2 because each coin collected adds 2. Type 2 marks a
	/// character, whose name is appended to the owned list only once.
	/// </summary>
	public void BuyItem(string prefName, string value, int Cost, int type)
	{
		if(Cost <= CM.Coins)
		{
			CoinsGUI.guiText.text = CM.Coins + "$";
			
			PlayerPrefs.SetString(prefName, value);
			
			CM.AllowChange = true;
			CM.RemoveAmount(Cost*2);
			CM.AllowChange = false;
			CM.SetCoins();
			
			CoinsGUI.guiText.text = CM.Coins + "$";
			
			if(type == 2)
			{
				string CharacterAcquistatiTemp = PlayerPrefs.GetString("CharacterAcquistati");
				if(!CharacterAcquistatiTemp.Contains(value))
				{
					CharacterAcquistatiTemp = CharacterAcquistatiTemp + value;
					PlayerPrefs.SetString("CharacterAcquistati", CharacterAcquistatiTemp);
					CharacterAcquistati = CharacterAcquistatiTemp;
				}
				
				CheckForSelectedPlayerMesh();
			}
		}
	}
	
	void Update()
	{
		// Each page slides 0.1 a frame for 10 frames, one unit a page, so the speed follows the
		// frame rate.
		if(DoPageUp)
		{
			PageUpCount ++;
			PowerItemsParent.transform.Translate(-.1f, 0, 0);
			if(PageUpCount >= 10)
			{
				DoPageUp = false;
			}
		}
		
		if(DoPageDown)
		{
			PageDownCount ++;
			PowerItemsParent.transform.Translate(.1f, 0, 0);
			if(PageDownCount >= 10)
			{
				DoPageDown = false;
			}
		}
	}

	public void PageUp()
	{
		// Pages run from 1 to TotalPages.
		if(PageIndex >= TotalPages)
		{
			return;
		}
		PageIndex ++;
		// A press during a slide adds its ten steps to the ones left.
		PageUpCount = DoPageUp ? PageUpCount - 10 : 0;
		DoPageUp = true;
		PageGUI.guiText.text = PageIndex + "/" + TotalPages;
	}
	
	public void PageDown()
	{
		if(PageIndex == 1)
		{
			return;
		}
		PageIndex --;
		PageDownCount = DoPageDown ? PageDownCount - 10 : 0;
		DoPageDown = true;
		PageGUI.guiText.text = PageIndex + "/" + TotalPages;
	}
	
	public void NextChar()
	{
		CurrentPlayerMesh = PlayerPrefs.GetString("Character");
		
		CheckForSelectedPlayerMesh();

		
		// CheckForSelectedPlayerMesh runs before and after the move, so the buttons match the
		// index even when the move is refused at an end.
		if(CharacterIndex >= Characters.Count - 1)
		{
			return;
		}
		
		Characters[CharacterIndex].SetActive(false);
		CharactersButton[CharacterIndex].SetActive(false);
		CharacterIndex++;
		Characters[CharacterIndex].SetActive(true);
		
		CheckForSelectedPlayerMesh();
	}
	
	public void PrevChar()
	{
		CurrentPlayerMesh = PlayerPrefs.GetString("Character");
		
		CheckForSelectedPlayerMesh();
		
		if(CharacterIndex <= 0)
		{
			return;
		}
		
		Characters[CharacterIndex].SetActive(false);
		CharactersButton[CharacterIndex].SetActive(false);
		CharacterIndex--;
		Characters[CharacterIndex].SetActive(true);
		
		CheckForSelectedPlayerMesh();
	}
	
	/// <summary>
	/// Indices 0, 1 and 2 map to Default, Pig and Ball. The equipped character hides both buttons,
	/// an owned one shows SelectButton, and an unowned one shows its buy button. Any other index
	/// changes nothing.
	/// </summary>
	void CheckForSelectedPlayerMesh()
	{
		CurrentPlayerMesh = PlayerPrefs.GetString("Character");
		
		if(CharacterIndex == 0)
		{
			if(CurrentPlayerMesh == "Default")
			{
				CharactersButton[0].SetActive(false);
				SelectButton.SetActive(false);
			}
			
			else if(CharacterAcquistati.Contains("Default"))
			{
				SelectButton.SetActive(true);
			}
			
			else
			{
				CharactersButton[0].SetActive(true);
			}
		}
		
		if(CharacterIndex == 1)
		{
			if(CurrentPlayerMesh == "Pig")
			{
				CharactersButton[1].SetActive(false);
				SelectButton.SetActive(false);
			}
			
			else if(CharacterAcquistati.Contains("Pig"))
			{
				SelectButton.SetActive(true);
			}
			
			else
			{
				CharactersButton[1].SetActive(true);
				SelectButton.SetActive(false);
			}
		}
		
		if(CharacterIndex == 2)
		{
			if(CurrentPlayerMesh == "Ball")
			{
				CharactersButton[2].SetActive(false);
				SelectButton.SetActive(false);
			}
			
			else if(CharacterAcquistati.Contains("Ball"))
			{
				SelectButton.SetActive(true);
			}
			
			else
			{
				CharactersButton[2].SetActive(true);
				SelectButton.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Uses the same index-to-name mapping as CheckForSelectedPlayerMesh and saves it at once.
	/// </summary>
	public void SelectChar()
	{
		if(CharacterIndex == 0)
		{
			PlayerPrefs.SetString("Character", "Default");
		}
		
		if(CharacterIndex == 1)
		{
			PlayerPrefs.SetString("Character", "Pig");
		}
		
		if(CharacterIndex == 2)
		{
			PlayerPrefs.SetString("Character", "Ball");
		}
		
		PlayerPrefs.Save();
	}
	
}
