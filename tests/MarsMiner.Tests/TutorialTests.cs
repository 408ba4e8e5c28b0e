using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MarsMiner.Tests
{
	public class TutorialTests : MineRun
	{
		string Global { get { return ReadSave("global.dat"); } }

		[Fact]
		public void TheTutorialOpensWithFullTanksAndItsControlsChoiceAndLaunchesBack()
		{
			string offer = Screen("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 2", "wait 0.1");
			Assert.Contains("LevelSelectCanvas/TutorialPopUp", offer);
			string tutorial = Screen("tap UIManager_LevelSelect.OnClick_TutorialButton", "wait 2");
			Assert.True(LevelManager.Instance.tutorialLevel);
			Assert.Contains("UIManager_Tutorial/tutControlsPopup", tutorial);
			Assert.Contains("UIManager_Tutorial/tutWorldSpaceCanvas", tutorial);
			Assert.Equal(O2TankLevel_ENUM.Level5, Player.o2Tank.currO2TankLevel);
			Assert.Equal(FuelTankLevel_ENUM.Level5, Player.fuelTank.currFuelTankLevel);
			Assert.Equal(FlashlightLevel_ENUM.Level9, Player.flashlight.currFlashlightLevel);
			Assert.Equal(Player.o2Tank.currO2TankSize, Player.o2Tank.O2Remaining);

			string tap = Screen("tap UIManager_Tutorial.ClickTapControls");
			Assert.DoesNotContain("tutControlsPopup", tap);
			Assert.Contains("HUD/tapControlButton", tap);
			Assert.DoesNotContain("MovementJoystick", tap);
			Assert.Contains("\"tapControls\":true", Global);
			Run("tap UIManager_HUD.ToggleAutoMine");
			Assert.Contains("\"tapControlsAutoMine\":false", Global);
			Assert.DoesNotContain("tutWorldSpaceCanvas", Screen("tap UIManager_Tutorial.HideAllToolTips"));
			Assert.Contains("tutGUICanvas", Screen("tap UIManager_Tutorial.ShowAllToolTips"));

			Assert.Contains("scenes: LevelSelectScene", Screen("tap UIManager_HUD.OnClick_LaunchButton", "wait 0.2"));
			Assert.Contains("\"tutorialCleared\":true", ReadSave("SG2.dat"));
			Assert.DoesNotContain("SG2L", string.Join(",", Directory.GetFiles(SaveFolder)));
		}

		[Fact]
		public void JoystickControlsAreRecordedToo()
		{
			EnterTutorial();
			string joystick = Screen("tap UIManager_Tutorial.ClickJoystickControls");
			Assert.Contains("MovementJoystick", joystick);
			Assert.DoesNotContain("tapControlButton", joystick);
			Assert.Contains("\"tapControls\":false", Global);
		}

		[Fact]
		public void TooltipZonesShowTheChosenControlsTipGiveTheirItemAndHideOnLeaving()
		{
			EnterTutorial();
			string both = Screen("wait 0.1");
			Assert.Contains("StartZoneTip/Hint: Push the joystick", both);
			Assert.Contains("StartZoneTapTip/Hint: Touch left or right", both);
			int ladders = Player.inventory.GetItemCount(InventoryItem_Enum.Ladder);

			Run("tap UIManager_Tutorial.ClickTapControls");
			StandAt(MarsMinerHost.TutorialMine.Surface - 1, 15);
			string dig = Run("screen");
			Assert.Contains("DigZoneTapTip/Hint: Touch below the miner", dig);
			Assert.DoesNotContain("DigZoneTip", dig);
			Assert.DoesNotContain("StartZone", dig);
			Assert.Equal(ladders + 1, Player.inventory.GetItemCount(InventoryItem_Enum.Ladder));

			StandAt(MarsMinerHost.TutorialMine.Surface - 1, 27);
			string jetpack = Run("screen");
			Assert.DoesNotContain("DigZone", jetpack);
			Assert.DoesNotContain("JetpackZone", jetpack);
			Assert.True(Player.inventory.Own(InventoryItem_Enum.JetPack));
			Assert.Contains("JetpackZoneTapTip/Hint: The jetpack is on", Screen("press JetpackButton", "release JetpackButton", "wait 0.2"));
		}

		[Fact]
		public void OutsideTheTutorialItsManagerAndToolTipsGo()
		{
			EnterMeteor();
			string screen = Run("screen");
			Assert.Null(Object.FindObjectOfType<UIManager_Tutorial>());
			Assert.DoesNotContain("tutWorldSpaceCanvas", screen);
		}

		[Fact]
		public void SwipesFlingTheDeadMinerAndTheFarthestFlingIsKept()
		{
			EnterMeteor();
			Rigidbody ragdoll = Player.characterModelGO.GetComponent<PlayerMecanimAnimator>().root.GetComponent<Rigidbody>();
			Run("tap UIManager_Inventory.UseSuicide", "wait 0.3", "swipe 5000 3000");
			Assert.True(ragdoll.velocity.magnitude > 10);
			Assert.True(ragdoll.velocity.magnitude <= 50.01f);
			Run("swipe -5000 3000", "swipe 5000 3000");
			Vector3 before = ragdoll.velocity;
			Run("swipe 5000 3000");
			Assert.True(Vector3.Distance(before, ragdoll.velocity) < 5);
			string flying = Screen("wait 0.5");
			Assert.Contains("titleTextGO/valueText: ", flying);
			Run("wait 8");
			Assert.False(Player.playerDead);
			Assert.True(Player.playerStats.maxRagdollDistance > 1);
			Assert.True(CloudOnce.Leaderboards.FarthestRagDollFling.HighScore > 100);
		}
	}
}
