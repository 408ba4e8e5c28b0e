/*
 * Groups a level's five tile-system prefabs so Unity can serialize and assign them as one field.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelPrefab
{
	public GameObject mineTileSystemPrefab;
	public GameObject backgroundTileSystemPrefab;
	public GameObject supportTileSystemPrefab;
	public GameObject bridgeTileSystemPrefab;
	public GameObject fowTileSystemPrefab;
}
