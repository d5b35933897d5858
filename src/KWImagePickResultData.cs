/*
 * Turns the Result element of a native message into an image-pick outcome. OK and UseDefault map
 * directly, while a missing or any other value counts as Canceled.
 */
using UnityEngine;

public struct KWImagePickResultData
{
	public KWImagePickResult result;
	
	public void Decode(KWNativeMessage message)
	{
		string v = message.GetElement("Result");
		if (v != null && v.Equals("OK")) {
			this.result = KWImagePickResult.OK;
		} else if (v != null && v.Equals("UseDefault")) {
			this.result = KWImagePickResult.UseDefault;
		} else {
			this.result = KWImagePickResult.Canceled;
		}
	}
}
