/*
 * Measures how far the view ray travels from the camera before hitting something.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
	public float CurrentDistance()
	{
		RaycastHit tHit;
		// The mask ignores layers 29 and 30. A miss within 1000 units returns -1.
		if(Physics.Raycast(transform.position, transform.forward, out tHit, 1000f, ~((1 << 29) | (1 << 30))))
		{
			return tHit.distance;
		}
		return -1f;
	}
}
