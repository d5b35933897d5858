/*
 * Holds the picker callbacks and receives string messages back from native code. KWNativeMessage
 * decodes each message into an id and a body that can be searched by element. On iOS, PickImage
 * calls the native KWShowImagePicker function. The result arrives as a string in
 * ImagePickerMessageReceiver, which decodes it and passes a KWImagePickResultData to the stored
 * callback. On Android, ImagePickerMessageReceiverAndroid calls the callback without passing
 * anything on.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class KWImagePickerWrapper : MonoBehaviour {
    public KWImagePickerCallback imagePickerDelegate {
        get {
            return this.m_imagePickerDelegate;
        }
        set {
            this.m_imagePickerDelegate = value;
        }
    }

    public KWImagePickerCallbackAndroid imagePickerDelegateAndroid {
        get {
            return this.m_imagePickerDelegateAndroid;
        }
        set {
            this.m_imagePickerDelegateAndroid = value;
        }
    }

    private KWImagePickerCallback m_imagePickerDelegate;

    private KWImagePickerCallbackAndroid m_imagePickerDelegateAndroid;

    /// <summary>
    /// "__Internal" binds to a function linked statically into the iOS player binary rather than to
    /// a separate library.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void KWShowImagePicker(int expectedSize, float buttonX, float buttonY, float buttonWidth, float buttonHeight);

    public void PickImage(int expectedSize, Rect buttonRect) {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            KWShowImagePicker(expectedSize, buttonRect.x, buttonRect.y, buttonRect.width, buttonRect.height);
        }
    }

    /// <summary>
    /// No C# code here calls this method; it takes the raw string, and messages that fail to decode
    /// are dropped.
    /// </summary>
    private void ImagePickerMessageReceiver(string message) {
        Debug.Log("Image Picker message received: " + message);

        var bundle = new KWNativeMessage();
        if (! bundle.Decode(message)) {
            return;
        }

        // Only "ImagePickResult" messages reach the callback, and they are ignored if no callback
        // is set.
        if (bundle.messageId.Equals("ImagePickResult")) {
            if (m_imagePickerDelegate != null) {
                var result = new KWImagePickResultData();
                result.Decode(bundle);

                m_imagePickerDelegate(result);
            }
        }
    }

    /// <summary>
    /// The string is ignored.
    /// </summary>
    private void ImagePickerMessageReceiverAndroid(string str) {
        if (m_imagePickerDelegateAndroid != null) {
            m_imagePickerDelegateAndroid();
        }
    }
}

/// <summary>
/// Splits a '#'-delimited message into an id and a body, and turns the escaped form "#_" back into
/// a single '#'.
/// </summary>
public struct KWNativeMessage {
    public string messageId;
    public string messageBody;

    public bool Decode(string message) {
        // Skips the two leading characters, which should be "##". For
        // "##ImagePickResult##path##abc##" the next "##" is found at 17, so messageId is
        // "ImagePickResult".
        int start = 2;

        int end = message.IndexOf("##", start);
        // An empty id (end == start) or a missing separator (-1) makes decoding fail.
        if (end > start) {
            messageId = RemoveSeparator(message.Substring(start, end - start));
        } else {
            return false;
        }

        // The body keeps the separator's leading "##". In the example it is "##path##abc##", so
        // GetElement can match the first tag.
        messageBody = message.Substring(end);

        return true;
    }

    private string RemoveSeparator(string str) {
        return str.Replace("#_", "#");
    }

    /// <summary>
    /// Finds "##id##" and returns the text up to the next "##". GetElement("path") on
    /// "##path##abc##" starts at 8, ends at 11 and returns "abc". It returns null if the tag or its
    /// closing "##" is missing.
    /// </summary>
    public string GetElement(string elementId) {
        string retString = null;

        string tag = "##" + elementId + "##";
        int start = messageBody.IndexOf(tag);
        if (start >= 0) {
            start += tag.Length;
            int end = messageBody.IndexOf("##", start);
            if (end > 0) {
                retString=messageBody.Substring(start, end - start);
                retString = RemoveSeparator(retString);
            }
        }

        return retString;
    }
}
