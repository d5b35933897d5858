/*
 * Mouse or first-touch drag adds to yaw and pitch each frame. Yaw spins the room about the
 * vertical axis, clamped pitch tilts the aim about its forward axis, and the radar is laid flat by
 * a 90-degree X turn and then given the opposite yaw.
 */
using UnityEngine;

public class Control : MonoBehaviour {
	public Transform room;
	public Transform aim;
	public Transform radar;
	float pitch;
	float yaw;
	public float rotSpeed=1, rotSpeedMobile=1;
	public Vector2 pitchLimit = new Vector2(-89, 0);
	
	void Start() {}
	/// <summary>
	/// Input is read in Update, so each frame's movement turns the turret once.
	/// </summary>
	void Update(){
		if(Application.platform==RuntimePlatform.Android||Application.platform==RuntimePlatform.IPhonePlayer){
			if(Input.touchCount>0){
				yaw+=rotSpeedMobile*Input.touches[0].deltaPosition.x;
				pitch+=-rotSpeedMobile*Input.touches[0].deltaPosition.y;
			}
		}else{
			yaw+=rotSpeed*Input.GetAxis("Mouse X");
			pitch+=-rotSpeed*Input.GetAxis("Mouse Y");
		}
		// Yaw is never clamped, while pitch stays within the limits, -89 to 0 by default.
		pitch=Mathf.Clamp(pitch, pitchLimit.x, pitchLimit.y);
		room.localRotation=Quaternion.AngleAxis(yaw, Vector3.up);
		aim.localRotation=Quaternion.AngleAxis(pitch, Vector3.forward);
		radar.rotation=Quaternion.AngleAxis(90, Vector3.right)*Quaternion.AngleAxis(-yaw, Vector3.up);
	}
}
