using System.IO;
using Xunit;

namespace MarsMiner.Tests
{
	public class LevelSelectTests : HostRun
	{
		/// Slot 1 with the tutorial offered and the given levels cleared, at its level select.
		string OpenSlot(string cleared)
		{
			WriteSave("SG1.dat", "{\"level\":0,\"levelSelect\":true,\"tutorialOffered\":true" + cleared + "}");
			return Screen("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 1", "wait 0.1");
		}

		[Fact]
		public void ClearedPlanetsShowTheirFlag()
		{
			string screen = OpenSlot(",\"level0cleared\":true,\"level1cleared\":false");
			Assert.Contains("Meteor/Flag", screen);
			Assert.DoesNotContain("Moon/Flag", screen);
			Assert.DoesNotContain("Star/Flag", screen);
		}

		[Fact]
		public void SwipesMoveBetweenPlanetsAndTheMineButtonStartsOnlyUnlockedOnes()
		{
			string start = OpenSlot("");
			Assert.Contains("Meteor/Menu/Name: METEOR", start);

			string moon = Screen("swipe -40 2");
			Assert.Contains("Moon/Menu/Name: MOON", moon);
			Assert.Contains("Moon/Menu/LockImage", moon);
			Assert.DoesNotContain("Meteor/Menu", moon);
			Assert.Contains("scenes: LevelSelectScene", Screen("tap Moon/Menu/MineButton", "wait 0.1"));

			Assert.Contains("Meteor/Menu/Name: METEOR", Screen("swipe 40 0"));
			Assert.Contains("Meteor/Menu/Name: METEOR", Screen("swipe 40 0"));
			Assert.Contains("scenes: LoadingScene", Screen("tap Meteor/Menu/MineButton", "wait 0.1"));
			Assert.Equal(Level_Enum.Meteor, LevelManager.Instance.currentLevel);
		}

		[Fact]
		public void LaterPlanetsUnlockWhenAllBeforeThemAreCleared()
		{
			OpenSlot(",\"level0cleared\":true,\"level1cleared\":true,\"level3cleared\":true");
			Assert.DoesNotContain("LockImage", Screen("swipe -40 0", "swipe -40 0"));
			Assert.Contains("Ice/Menu/LockImage", Screen("swipe -40 0"));
			Assert.Contains("Cheese/Menu/LockImage", Screen("swipe -40 0"));
		}

		[Fact]
		public void FirstVisitOffersTheTutorialAndNoRecordsIt()
		{
			string offer = Screen("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 1", "wait 0.1");
			Assert.Contains("LevelSelectCanvas/TutorialPopUp", offer);
			Assert.DoesNotContain("TutorialButton", offer);
			Assert.DoesNotContain("Moon/Menu", Screen("swipe -40 0"));

			string no = Screen("tap UIManager_LevelSelect.OnClick_TutorialPopUp_NO");
			Assert.DoesNotContain("TutorialPopUp", no);
			Assert.Contains("LevelSelectCanvas/TutorialButton", no);
			Assert.Contains("\"tutorialOffered\":true", ReadSave("SG1.dat"));
			Assert.Contains("Moon/Menu", Screen("swipe -40 0"));
		}

		[Fact]
		public void WithAllLevelsClearedAPlanetAsksNewOrContinue()
		{
			OpenSlot(",\"level0cleared\":true,\"level1cleared\":true,\"level2cleared\":true,\"level3cleared\":true,\"level4cleared\":true,\"level5cleared\":true");
			WriteSave("SG1L5.dat", "{}");
			Assert.Contains("LevelSelectCanvas/NewMinePopUp", Screen("tap UIManager_LevelSelect.OnClick_MarsButton"));
			Assert.DoesNotContain("NewMinePopUp", Screen("tap UIManager_LevelSelect.OnClick_NewMinePopUp_Close"));

			Run("tap UIManager_LevelSelect.OnClick_MarsButton");
			Assert.Contains("scenes: LoadingScene", Screen("tap UIManager_LevelSelect.OnClick_NewMinePopUp_New", "wait 0.1"));
			Assert.False(File.Exists(Path.Combine(SaveFolder, "SG1L5.dat")));
		}

		[Fact]
		public void ContinueKeepsTheMineAndBackReturnsToTheMenu()
		{
			OpenSlot(",\"level0cleared\":true,\"level1cleared\":true,\"level2cleared\":true,\"level3cleared\":true,\"level4cleared\":true,\"level5cleared\":true");
			WriteSave("SG1L2.dat", "{}");
			Assert.Contains("scenes: MenuScene", Screen("tap UIManager_LevelSelect.OnClick_BackButton", "wait 0.1"));
			Run("tap UIManager_MainMenu.OnClick_NewGame 1", "wait 0.1", "tap UIManager_LevelSelect.OnClick_StarButton");
			Assert.Contains("scenes: LoadingScene", Screen("tap UIManager_LevelSelect.OnClick_NewMinePopUp_Continue", "wait 0.1"));
			Assert.True(File.Exists(Path.Combine(SaveFolder, "SG1L2.dat")));
		}
	}
}
