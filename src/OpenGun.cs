/*
 * Swings a gun to a random roll angle, then fires in bursts until the next swing. Every
 * rotInternal seconds it picks a new target about local Z and turns the light off. Update eases
 * toward that target, and once within minAngle the light flickers with period shotInterval. Each
 * off-to-on edge launches one bullet from each of the first two fire positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpenGun : MonoBehaviour {
	public float rotInternal = 2.0f;
	public float rotRate = 0.1f;
	
	public Light l;
	public GameObject bullet;
	public float minAngle = 1.0f;
	public float shotInterval = 0.1f;
	public float bulletSpeed = 10.0f;
	public float bulletLifeTime = 10.0f;
	
	public float randRate = 1.0f;
	
	public Transform[] firePos;

	private Transform trans;
	private float lastTime;
	private Quaternion targetQuat;
	private bool boolRot;

	private List<GameObject> lightMiscs = new List<GameObject>();

	// Use this for initialization
	void Start () {
		trans = transform;
		// The children of every fire position are toggled together with the light.
		foreach(var transPos in firePos) {
			foreach(Transform tf in transPos) {
				lightMiscs.Add(tf.gameObject);		
			}	
		}
	}
	
	private void SetLight(bool b) {
		l.enabled = b;
		foreach(var go in lightMiscs) {
			go.active = b;		//this is a bug of unity, activeself is useless. do as SetActiveRecursively
		}
	}
	
	IEnumerator WaitAndFly(GameObject b, Vector3 dir, float bulletSpeed) {
		yield return new WaitForFixedUpdate();
		
		b.rigidbody.AddForce(dir * bulletSpeed, ForceMode.VelocityChange);
	}
	
	// Update is called once per frame
	void Update () {
		if ( boolRot ) {
			
			trans.localRotation = Quaternion.Lerp(trans.localRotation, targetQuat, rotRate*Time.deltaTime);
			
			if ( Quaternion.Angle(trans.localRotation, targetQuat) < minAngle ) {
				SetLight(true);
				boolRot = false;
			}
			
		}
		else {
			bool tempStatus = l.enabled;
			
			// For example, shotInterval 0.1 lights the gun when the elapsed phase exceeds 0.05,
			// giving a half-on, half-off flicker.
			SetLight((Time.time - lastTime) % shotInterval > (shotInterval/2));
			
			// Firing only on the rising edge gives one volley per flicker.
			if ( !tempStatus && l.enabled ) {
				//show light miscs, send out bullet
				//left pos and right pos
				for(int i = 0; i < 2; i++) {
				
					// Requires at least two fire positions; each bullet is turned 90 degrees about
					// X plus a random spread of up to randRate degrees.
					Quaternion bulletQua = firePos[i].rotation * Quaternion.AngleAxis(90.0f + Random.Range(-randRate,randRate), Vector3.right);
					GameObject bulletG = Instantiate(bullet, firePos[i].position, bulletQua) as GameObject;
					
					// The force is applied after the next fixed update rather than at spawn.
					StartCoroutine(WaitAndFly(bulletG, bulletQua * Vector3.forward, bulletSpeed));
					
					Destroy(bulletG, bulletLifeTime);
				}
			}
			
			if ( Time.time - lastTime > rotInternal ) {
				lastTime = Time.time;
				//randomize a quat
				targetQuat = Quaternion.AngleAxis(Random.Range(0, 360), Vector3.forward);
				boolRot = true;
				
				//hide light misc
				SetLight(false);
			}
		}
	}
}
