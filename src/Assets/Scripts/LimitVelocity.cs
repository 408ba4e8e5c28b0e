/*
 * Each physics step, if the Rigidbody is not kinematic and its squared speed is above maxVelocity
 * squared, cuts its velocity by 10%; for example, speed 7 with a maximum of 5 drops to 6.3.
 */
using UnityEngine;

public class LimitVelocity : MonoBehaviour
{
	public float maxVelocity = 5;

	

	void FixedUpdate()
	{
		if (!GetComponent<Rigidbody>().isKinematic)
		{
			Vector3 v=GetComponent<Rigidbody>().velocity;
			Debug.Log(v.sqrMagnitude);

			if (GetComponent<Rigidbody>().velocity.sqrMagnitude > maxVelocity * maxVelocity)
			{
				GetComponent<Rigidbody>().velocity *= 0.9f;
			}
		}
	}
}
