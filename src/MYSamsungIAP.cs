/*
 * Destroys its own GameObject in Awake unless the config marks a Samsung build.
 */
using UnityEngine;

public class MYSamsungIAP : MonoBehaviour {
	Config config;

	void Awake(){
		config=Config.GetInstance ();
		if (!config.isSamsung){
			Destroy(gameObject);
		}
	}
}
