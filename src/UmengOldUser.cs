/*
 * For an existing config file, retries every 0.2 seconds until MobclickAgent reports it has
 * started, then logs "OldUser" once.
 */
using UnityEngine;

public class UmengOldUser : MonoBehaviour {
	Config config;

	void Awake(){
		config=Config.GetInstance ();
	}
	void Start () {
		if(config.configFileAlreadyExist){
			Invoke ("SendOldUser",0.2f);
		}
	}
	void SendOldUser(){
		if (MobclickAgent.isStart) {
			MyUmeng.LogEvent ("OldUser");
		} else {
			Invoke ("SendOldUser",0.2f);
		}
	}
}
