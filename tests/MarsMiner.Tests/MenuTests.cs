using System.IO;
using System.Linq;
using UnityEngine.Analytics;
using Xunit;

namespace MarsMiner.Tests
{
	public class MenuTests : HostRun
	{
		[Fact]
		public void IntroShowsTheMenuAfterThreeSecondsOrATap()
		{
			Assert.Contains("scenes: IntroScene", Screen("wait 2.5"));
			Assert.Contains("scenes: MenuScene", Screen("wait 0.6"));

			Restart();
			Assert.Contains("scenes: MenuScene", Screen("tap UIIntroScene.OnScreenTap", "wait 0.1"));
		}

		[Fact]
		public void MenuRecordsTheFirstLaunch()
		{
			Run("wait 3.1");
			Assert.Contains("\"LaunchedOnce\":true", ReadSave("global.dat"));
			Assert.Equal(true, Analytics.SentEvents.Single(e => e.name == "MainMenuSceneLoaded").data["firstTime"]);

			Restart();
			Run("wait 3.1");
			Assert.Equal(false, Analytics.SentEvents.Single(e => e.name == "MainMenuSceneLoaded").data["firstTime"]);
		}

		[Fact]
		public void SlotWindowLabelsSlotsFromTheSaveFilesAndCloses()
		{
			WriteSave("SG2.dat", "{\"level\":1}");
			string open = Screen("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGameButton");
			Assert.Contains("Slot1Text: EMPTY", open);
			Assert.Contains("Slot2Text: GAME 2", open);
			Assert.Contains("shown: MainMenuCanvas/NewGameWindow,", open);

			string closed = Screen("tap UIManager_MainMenu.OnClick_BackButton");
			Assert.DoesNotContain("NewGameWindow", closed);
			Assert.Contains("MainMenuCanvas/NewGameButton", closed);
		}

		[Fact]
		public void NewGameOnAnEmptySlotGoesToLevelSelectAndASavedSlotContinues()
		{
			Assert.Contains("scenes: LevelSelectScene", Screen("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 3", "wait 0.1"));

			WriteSave("SG1.dat", "{\"level\":2,\"levelSelect\":false}");
			WriteSave("SG2.dat", "{\"level\":2,\"levelSelect\":true}");
			Assert.Contains("scenes: LevelSelectScene", Screen("tap UIManager_LevelSelect.OnClick_BackButton", "wait 0.1", "tap UIManager_MainMenu.OnClick_NewGame 2", "wait 0.1"));
			Assert.Contains("scenes: LoadingScene", Screen("tap UIManager_LevelSelect.OnClick_BackButton", "wait 0.1", "tap UIManager_MainMenu.OnClick_NewGame 1", "wait 0.1"));
			Assert.Equal(Level_Enum.Star, LevelManager.Instance.currentLevel);
		}

		[Fact]
		public void HoldingASlotWarnsAndOkDeletesThatSlotEvenAfterTheRelease()
		{
			WriteSave("SG1.dat", "{\"level\":0}");
			WriteSave("SG2.dat", "{\"level\":0}");
			WriteSave("SG2L3.dat", "{}");
			Run("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGameButton", "tap UIManager_MainMenu.OnButtonDown_Slot 2", "wait 1", "tap UIManager_MainMenu.OnButtonUp_Slot", "wait 3");
			Assert.DoesNotContain("NewGameWarningWindow", Run("screen"));

			Assert.Contains("NewGameWarningWindow", Screen("tap UIManager_MainMenu.OnButtonDown_Slot 2", "wait 3.1", "tap UIManager_MainMenu.OnButtonUp_Slot"));
			Assert.Contains("Slot2Text: GAME 2", Screen("tap UIManager_MainMenu.OnClick_NewGameWarningCancel"));

			string deleted = Screen("tap UIManager_MainMenu.OnButtonDown_Slot 2", "wait 3.1", "tap UIManager_MainMenu.OnPointerExit_Slot", "tap UIManager_MainMenu.OnClick_NewGameWarningOK");
			Assert.Contains("Slot2Text: EMPTY", deleted);
			Assert.Contains("Slot1Text: GAME 1", deleted);
			Assert.False(File.Exists(Path.Combine(SaveFolder, "SG2.dat")) || File.Exists(Path.Combine(SaveFolder, "SG2L3.dat")));
			Assert.True(File.Exists(Path.Combine(SaveFolder, "SG1.dat")));
		}

		[Fact]
		public void MenuPopUpShowsQueuedMessagesOneAtATime()
		{
			string first = Screen("wait 3.1", "tap UIManager_MainMenuPopUp.AddToMessageQueue first", "tap UIManager_MainMenuPopUp.AddToMessageQueue second");
			Assert.Contains("PopUpText: first", first);
			Assert.DoesNotContain("second", first);
			Assert.Contains("PopUpText: second", Screen("tap UIManager_MainMenuPopUp.HidePopUp"));
			Assert.DoesNotContain("PopUpWindow", Screen("tap UIManager_MainMenuPopUp.HidePopUp"));
		}

		[Fact]
		public void LanguageMenuOpensAndClosesAndTheCurrentFlagShows()
		{
			string open = Screen("wait 3.1", "tap UIManager_Language.ShowLanguageMenu");
			Assert.Contains("LanguageCanvas/LanguageMenu", open);
			Assert.Contains("EnglishFlag", open);
			Assert.DoesNotContain("GermanFlag", open);
			Assert.DoesNotContain("LanguageMenu,", Screen("tap UIManager_Language.HideLanguageMenu"));
		}

		[Fact]
		public void ChoosingALanguageShowsItsFlag()
		{
			string german = Screen("wait 3.1", "tap UIManager_Language.ShowLanguageMenu", "tap LanguageMenu/German");
			Assert.Contains("GermanFlag", german);
			Assert.DoesNotContain("EnglishFlag", german);
			Assert.DoesNotContain("LanguageMenu,", german);
			Assert.Contains("FrenchFlag", Screen("tap UIManager_Language.ShowLanguageMenu", "tap LanguageMenu/French"));
		}

		[Fact]
		public void MenuCharacterWearsTheSavedSkin()
		{
			Assert.Contains("skin: Default", Screen("wait 3.1"));
			WriteSave("global.dat", "{\"skin\":5}");
			Restart();
			Assert.Contains("skin: Alien", Screen("wait 3.1"));
		}

		[Fact]
		public void WrongCommandsPrintAnErrorAndTheHostGoesOn()
		{
			string output = Run("tap Nothing.Here", "tap UIManager_MainMenu.NoSuchMethod", "tap UIManager_MainMenu.OnClick_NewGame x", "fly", "wait 3.1", "screen");
			Assert.Contains("error: no component type 'Nothing'", output);
			Assert.Contains("error: no active UIManager_MainMenu", output);
			Assert.Contains("error: unknown command 'fly'", output);
			Assert.Contains("scenes: MenuScene", output);
			Assert.Contains("has no public method NoSuchMethod", Run("tap UIManager_MainMenu.NoSuchMethod"));
			Assert.Contains("'x' is not a Int32", Run("tap UIManager_MainMenu.OnClick_NewGame x"));
		}
	}
}
