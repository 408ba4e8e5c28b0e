/*
 * Refills the player's fuel tank once per entry into the trigger; playerInside blocks further
 * refills until the player leaves.
 */
using UnityEngine;

public class FuelBlock : MonoBehaviour 
{
	bool playerInside;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player" && playerInside == false)
		{
			playerInside = true;
			Singleton<PlayerManager>.Instance.fuelTank.RefillFuelTank();
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			playerInside = false;
		}
	}
}
