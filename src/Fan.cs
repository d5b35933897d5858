/*
 * Spins the object about its local x axis at speed degrees per second.
 */
using UnityEngine;

public class Fan : MonoBehaviour
{
	public float speed = 2100;
	
	void FixedUpdate()
	{
		gameObject.transform.Rotate( Vector3.right, speed * Time.deltaTime );
	}
}
