/*
 * Groups one level's map generation settings: grid size, noise height, densities for boxes,
 * artifacts, collectibles, stone and chasms, a chasm depth range, and four crust levels. Each
 * crust level has an enable flag followed by its ore, gem or fossil densities. Because the class
 * is Serializable, Unity can show and store it as a nested inspector field.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelParams
{
	public Level_Enum level;
	public int size_x;
	public int size_y;
	public int noiseHeight;
	public int artifactDensity;
	public int boxDensity;
	public int collectibleDensity;
	public int mapDensity;
	public int stoneFallDensity;
	public int stoneNoFallDensity;
	public int chasmDensity;
	/// <summary>
	/// chasmDepthMin and chasmDepthMax are meant as the lower and upper bounds of one range.
	/// </summary>
	public int chasmDepthMin;
	public int chasmDepthMax;

	public bool crustLevel0Enabled;
	public int ironDensity;
	public int leadDensity;
	public int copperDensity;
	public int amethystDensity;

	public bool crustLevel1Enabled;
	public int nickelDensity;
	public int cobaltDensity;
	public int silverDensity;
	public int garnetDensity;
	public int topazDensity;

	public bool crustLevel2Enabled;
	public int goldDensity;
	public int sapphireDensity;
	public int rubyDensity;
	public int emeraldDensity;

	public bool crustLevel3Enabled;
	public int platinumDensity;
	public int uraniumDensity;
	public int diamondDensity;
	public int bonesDensity;
	public int fossilDensity;
}
