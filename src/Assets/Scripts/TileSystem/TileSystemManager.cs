using UnityEngine;

/// <summary>
/// One shared instance exposes the five layer tile systems for other scripts to reach.
/// </summary>
public class TileSystemManager: Singleton<TileSystemManager> 
	{

	public Rotorz.Tile.TileSystem MineTileSystem;
	public Rotorz.Tile.TileSystem BackgroundTileSystem;
	public Rotorz.Tile.TileSystem SupportTileSystem;
	public Rotorz.Tile.TileSystem BridgeTileSystem;
	public Rotorz.Tile.TileSystem FogOfWarTileSystem;
	// Use this for initialization
	void Start () 
	{
		

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	}
