using Rotorz.Tile;
using UnityEngine;

namespace MarsMiner.Tests
{
	/// A game in the Meteor mine: the miner, the mine's tiles and the setup the mine tests share.
	public abstract class MineRun : HostRun
	{
		protected static PlayerManager Player { get { return PlayerManager.Instance; } }
		protected static TileSystem Tiles { get { return TileSystemManager.Instance.MineTileSystem; } }

		/// The slot with these save tags (owned items and the like), in the Meteor mine, messages read.
		protected void EnterMeteor(string tags = "", int slot = 1)
		{
			WriteSave("SG" + slot + ".dat", "{\"startMessage\":true,\"tutorialOffered\":true" + tags + "}");
			Run("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame " + slot, "wait 0.1", "tap UIManager_LevelSelect.OnClick_MeteorButton", "wait 2.5",
				"tap UIManager_PopUp.HidePopUp", "wait 0.5");
		}

		/// A new game in slot 2, into the tutorial from level select's offer.
		protected void EnterTutorial()
		{
			Run("wait 3.1", "tap UIManager_MainMenu.OnClick_NewGame 2", "wait 0.1", "tap UIManager_LevelSelect.OnClick_TutorialButton", "wait 2");
		}

		/// Puts the miner (test setup) in the tile at that row and column, feet on the tile below; his tile after a moment.
		protected TileIndex StandAt(int row, int column)
		{
			Player.characterGO.transform.position = Tiles.WorldPositionFromTileIndex(new TileIndex(row, column)) - new Vector3(0, 0.5f, 0);
			Run("wait 0.3");
			return Player.GetPlayerTileIndex();
		}

		/// The first surface column right of the start whose ground below can be mined.
		protected TileIndex DiggableSpot()
		{
			TileIndex start = Player.GetPlayerTileIndex();
			for (int column = start.column + 1; ; column++)
			{
				TileData below = Tiles.GetTile(start.row + 1, column), at = Tiles.GetTile(start.row, column);
				if (below != null && TileFlags.TileCanBeMined(below.UserFlags) && (at == null || TileFlags.GetTileType(at.UserFlags) == TileType_ENUM.SkySurface))
					return new TileIndex(start.row, column);
			}
		}
	}
}
