/*
 * On start, if global.dat has a skin tag, applies the saved skin by using its enum value as an
 * index into parallel arrays of body materials, backpack materials and optional accessory objects.
 */
using UnityEngine;

public class MainMenuCharacterSkin : MonoBehaviour
{
	public SkinnedMeshRenderer characterMesh;
	public MeshRenderer backpackMesh;
	public Material[] characterSkins;
	public Material[] characterSkinsBackpack;
	public GameObject[] characterSkinAccessories;
	void Start()
	{
		if (ES2.Exists("global.dat?tag=skin"))
		{
			SetCharacterSkin(ES2.Load<CharacterSkin_ENUM>("global.dat?tag=skin"));
		}
	}
	void Update(){}


	public void SetCharacterSkin(CharacterSkin_ENUM skin)
	{
		// Each array needs an entry for every skin value, in enum order, or this index is out of
		// range.
		characterMesh.material=characterSkins[(int)skin];
		backpackMesh.material=characterSkinsBackpack[(int)skin];

		// A null entry means that skin has no accessory.
		if(characterSkinAccessories[(int)skin]!=null)
		{
			characterSkinAccessories[(int)skin].SetActive(true);
		}

	}

}
