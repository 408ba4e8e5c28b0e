using Rotorz.Tile;
using UnityEngine;
using Xunit;

namespace MarsMiner.Tests
{
	/// The miner's controls: digging up and down, the tap controls and the Mine button, the saved choice, the map view.
	public class ControlsTests : MineRun
	{
		/// Digs down from the surface for that long; the miner's tile after it.
		TileIndex DigDown(float seconds)
		{
			StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Run("stick 0 -1", "wait " + seconds, "stick 0 0", "wait 0.5");
			return Player.GetPlayerTileIndex();
		}

		void PaintGround(int row, int column)
		{
			MineGenerator.Instance.mine_brushes[(int)TileType_ENUM.Ground0][0].Paint(Tiles, row, column);
		}

		[Fact]
		public void PushingUpDigsTheTileAboveStandingAndFromALadder()
		{
			EnterMeteor();
			TileIndex bottom = DigDown(3);
			PaintGround(bottom.row - 1, bottom.column);
			Run("stick 0 1", "wait 0.1");
			Assert.Equal(CharacterMineState.MINEUP, Player.controller.MineState);
			Run("wait 3", "stick 0 0");
			Assert.Null(Tiles.GetTile(bottom.row - 1, bottom.column));

			Assert.True(MineManager.Instance.PlaceLadderAtIndex(bottom));
			PaintGround(bottom.row - 1, bottom.column);
			Run("stick 0 1", "wait 0.3");
			Assert.Equal(CharacterState.CLIMBING, Player.controller.State);
			Assert.Equal(CharacterMineState.CLIMBMINEUP, Player.controller.MineState);
			Run("wait 3", "stick 0 0");
			Assert.Null(Tiles.GetTile(bottom.row - 1, bottom.column));
		}

		[Fact]
		public void DiggingDownOffTheColumnsCentreDropsTheMinerIntoTheHole()
		{
			EnterMeteor();
			TileIndex spot = StandAt(Player.GetPlayerTileIndex().row, DiggableSpot().column);
			Player.characterGO.transform.position += new Vector3(0.16f, 0, 0);
			Run("wait 0.1", "stick 0 -1", "wait 1.5", "stick 0 0", "wait 0.5");
			Assert.Null(Tiles.GetTile(spot.row + 1, spot.column));
			Assert.Equal(spot.row + 1, Player.GetPlayerTileIndex().row);
		}

		[Fact]
		public void TapControlsWalkTowardTheTouchAndDigWithAutoMineOrTheMineButton()
		{
			EnterTutorial();
			Run("tap UIManager_Tutorial.ClickTapControls", "wait 0.5");
			TileIndex start = Player.GetPlayerTileIndex();
			Run("touch 1000 400", "wait 1", "touch 1100 300", "wait 1", "untouch", "wait 0.3");
			TileIndex walked = Player.GetPlayerTileIndex();
			Assert.True(walked.column >= start.column + 3);
			Run("wait 0.5");
			Assert.Equal(walked, Player.GetPlayerTileIndex());

			Run("touch 640 100", "wait 2", "untouch", "wait 0.5");
			Assert.True(Player.GetPlayerTileIndex().row > walked.row);

			TileIndex dug = Player.GetPlayerTileIndex();
			Run("tap UIManager_HUD.ToggleAutoMine", "touch 640 100", "wait 1.5");
			Assert.Equal(dug, Player.GetPlayerTileIndex());
			Run("press MineButton", "wait 1.5", "release MineButton", "untouch", "wait 0.5");
			Assert.True(Player.GetPlayerTileIndex().row > dug.row);
			Assert.Contains("error: no touch area shown", Run("tap UIManager_Tutorial.ClickJoystickControls", "touch 640 100"));
		}

		[Fact]
		public void TheMineButtonDigsTheTileTheMinerFacesWithTheJoystick()
		{
			EnterMeteor();
			TileIndex at = DigDown(3);
			PaintGround(at.row, at.column + 1);
			Run("stick 1 0", "wait 0.05", "stick 0 0", "press MineButton", "wait 3", "release MineButton");
			Assert.Null(Tiles.GetTile(at.row, at.column + 1));
		}

		[Fact]
		public void ALevelStartsWithTheSavedControls()
		{
			WriteSave("global.dat", "{\"tapControls\":true,\"tapControlsAutoMine\":false}");
			EnterMeteor();
			string screen = Run("screen");
			Assert.Contains("HUD/tapControlButton", screen);
			Assert.DoesNotContain("MovementJoystick", screen);
			Assert.False(UIManager_HUD.Instance.tapAutoMine);

			Restart();
			WriteSave("global.dat", "{\"tapControls\":false}");
			EnterMeteor();
			Assert.Contains("MovementJoystick", Run("screen"));
			Assert.False(UIManager_HUD.Instance.tapControls);
		}

		[Fact]
		public void TheMapViewHidesTheControlsButItsButtonPullsTheCameraBackAndStopsTheFog()
		{
			EnterMeteor();
			float near = CameraFollow2D.Instance.transform.position.z;
			string map = Screen("press MapButton", "release MapButton");
			Assert.Contains("map view: on", map);
			Assert.Contains("controls: MapButton\n", map);
			Assert.True(CameraFollow2D.Instance.transform.position.z < near - 20);

			int fog = FogCount();
			StandAt(MineManager.Instance.respawnPoint.row + 20, 30);
			Assert.Equal(fog, FogCount());

			string back = Screen("press MapButton", "release MapButton");
			Assert.DoesNotContain("map view", back);
			Assert.Contains("MovementJoystick", back);
			Assert.Equal(near, CameraFollow2D.Instance.transform.position.z, 1);
		}

		[Fact]
		public void AStrongMinerDigsDownATileAtATimeWithoutDyingOfTheFall()
		{
			EnterMeteor(",\"StrengthLevel\":3");
			Assert.Equal(4, Player.strength.currStrength);
			TileIndex spot = DiggableSpot();
			TileIndex bottom = DigDown(2);
			Assert.False(Player.playerDead);
			Assert.Equal(0, Player.playerStats.totalFallDeaths);
			Assert.True(bottom.row >= spot.row + 3);
		}

		static int FogCount()
		{
			TileSystem fog = TileSystemManager.Instance.FogOfWarTileSystem;
			int count = 0;
			for (int row = 0; row < fog.RowCount; row++)
				for (int column = 0; column < fog.ColumnCount; column++)
					if (fog.GetTile(row, column) != null) count++;
			return count;
		}
	}
}
