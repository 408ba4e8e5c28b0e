using UnityEngine;

public class TileFlags : MonoBehaviour 
	{
    public static bool TileIsNormal(int flags)
        {
        return ((flags & (1 << (12))) == 0 && (flags & (1 << (11))) == 0);
        }

	public static TileType_ENUM GetTileType(int flags) //6-bit integer represents index in TileType_ENUM.
		{
		if (TileIsNormal (flags) == true) 
			{
			return (TileType_ENUM)(flags & (63)); 
			}
		return TileType_ENUM._Invalid;
		}

	public static TileState_ENUM GetTileState(int flags) //2-bit integer represents index in TileState_ENUM.
		{
		return (TileState_ENUM)((flags & (192)) >> 6);     
		}

	public static int GetStrikesToNextState(int flags) // 2-bit integer representing an "index" (0-3): 0=3 strikes,1=2 strikes,2=1 strike,3=END. Represents how many times the tile needs to be struck BEFORE becoming the NEXT state.
		{
		return (flags & (768)) >> 8;
		}

	public static int DecrementStrikesToNextState(int flags)
		{
		int index = TileFlags.GetStrikesToNextState (flags);
		int toReturn = flags;

		if (index > 0)
			{
			index -= 1;
			toReturn = (flags & (64512+255)) | (index << 8); //compress the flags index back to bits 9 and 10, where it belongs.
			}

		return toReturn;
		}

	public static int DecrementStrikesToNextState(int flags, int numToDecrement)
		{
		int index = TileFlags.GetStrikesToNextState (flags);
		int toReturn = flags;

		if (index - numToDecrement >= 0) 
			{
			index -= numToDecrement;

			toReturn = (flags & (64512+255)) | (index << 8); //compress the flags index back to bits 9 and 10, where it belongs.
			}

		return toReturn;
		}

	public static bool TileCanFall(int flags) //10th bit boolean represents whether the tile falls if the tile below it is mined.
		{
		return ((flags & (1 << (10))) == (1 << (10)));  //10th bit set
		}

	public static bool TileIsItem(int flags) //12th bit: 0=block, items are excluded from collision rules.
		{
		return ((flags & (1 << (11))) == (1 << (11)));  //11th bit set
		}

	public static bool TileCanBeMined(int flags) //13th bit: 0=cant be mined, 1=can be mined.
		{
		return ((flags & (1 << (13))) == (1 << (13)));  //13th bit set
		}

	public static TileItem_ENUM GetTileItemType(int flags) //6-bit integer represents index in TileItem_ENUM.
		{
		if (TileIsItem (flags)) 
			{
			return (TileItem_ENUM)(flags & (63)); 
			}
		return TileItem_ENUM._Invalid;
		}

	public static bool TileIsOre(int flags)
		{
		return ((flags & (1 << (12))) == (1 << (12))); //12th bit set
		}

	public static bool TileIsGround(int flags)
		{
		return ((TileFlags.TileIsNormal (flags)) && 
				(((flags & (63)) == (int)TileType_ENUM.Ground0)||
				((flags & (63)) == (int)TileType_ENUM.Ground1)||
				((flags & (63)) == (int)TileType_ENUM.Ground2)||
				((flags & (63)) == (int)TileType_ENUM.Ground3))); 
		}

	public static TileOre_ENUM GetTileOreType(int flags) //6-bit integer represents index in TileOre_ENUM.
		{
		if (TileIsOre (flags)) 
			{
			return (TileOre_ENUM)(flags & (63)); 
			}
		return TileOre_ENUM._Invalid;
		}

	public static bool TileIsMtnEdgeLeft(int flags)
		{
		return ((flags & 63) == (int)TileType_ENUM.MountainEdgeLeft);
		}

	public static bool TileIsMtnEdgeRight(int flags)
		{
		return ((flags & 63) == (int)TileType_ENUM.MountainEdgeRight);
		}

	public static bool TileIsMtnEdge(int flags)
		{
		return ((flags & 63) == (int)TileType_ENUM.MountainEdgeRight || (flags & 63) == (int)TileType_ENUM.MountainEdgeLeft);
		}

	public static bool BackgroundTileIsEdge(int flags)
		{
		return ((flags & 1) == 1 || (flags & 2) == 2);
		}
     }
