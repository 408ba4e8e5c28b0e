/*
 * Shows and hides the language menu and keeps one of five language buttons visible. The button is
 * chosen by matching I2's LocalizationManager.CurrentLanguage against fixed language names, and
 * the check runs at start and whenever the menu closes.
 */
using UnityEngine;
using System;
using Rotorz.Tile;
using UnityEngine.UI;

using I2.Loc; //Added for translation of terms

public class UIManager_Language : MonoBehaviour {
	/* --init variables-- */
	public GameObject LanguageMenu;
	public GameObject EnglishButton;
	public GameObject GermanButton;
	public GameObject ItalianButton;
	public GameObject SpanishButton;
	public GameObject FrenchButton;

	/* --binding-- */
	void Start () {
		// Sets the visible button once at start, before the menu is ever opened.
		SetLanguageButton();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void ShowLanguageMenu(){
		LanguageMenu.SetActive(true);
	}

	public void HideLanguageMenu(){
		// Refreshed before the menu closes, so the visible button matches any language picked
		// inside the menu.
		SetLanguageButton();
		LanguageMenu.SetActive(false);
	}

	private void SetLanguageButton(){
		Debug.Log("LANG: " + LocalizationManager.CurrentLanguage);
		// Uses exact, case-sensitive string matches. Any other language name leaves all five
		// buttons as they were.
		if(LocalizationManager.CurrentLanguage.Equals("English")){
			EnglishButton.SetActive(true);
			GermanButton.SetActive(false);
			ItalianButton.SetActive(false);
			SpanishButton.SetActive(false);
			FrenchButton.SetActive(false);
		}
		else if(LocalizationManager.CurrentLanguage.Equals("German")){
			EnglishButton.SetActive(false);
			GermanButton.SetActive(true);
			ItalianButton.SetActive(false);
			SpanishButton.SetActive(false);
			FrenchButton.SetActive(false);
		}
		else if(LocalizationManager.CurrentLanguage.Equals("Italian")){
			EnglishButton.SetActive(false);
			GermanButton.SetActive(false);
			ItalianButton.SetActive(true);
			SpanishButton.SetActive(false);
			FrenchButton.SetActive(false);
		}
		else if(LocalizationManager.CurrentLanguage.Equals("Spanish")){
			EnglishButton.SetActive(false);
			GermanButton.SetActive(false);
			ItalianButton.SetActive(false);
			SpanishButton.SetActive(true);
			FrenchButton.SetActive(false);
		}
		else if(LocalizationManager.CurrentLanguage.Equals("French")){
			EnglishButton.SetActive(false);
			GermanButton.SetActive(false);
			ItalianButton.SetActive(false);
			SpanishButton.SetActive(false);
			FrenchButton.SetActive(true);
		}
	}

}
