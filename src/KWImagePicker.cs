/*
 * Starts a native photo picker on iOS or Android and hands the result to a caller's callback
 * through one hidden KWImagePickerWrapper component. Both overloads create that component the
 * first time they run, store the callback on it and then call into native code. Calls on any other
 * platform do nothing.
 */
using UnityEngine;

public static class KWImagePicker {
    private static GameObject pickerGameObject;

    private static KWImagePickerWrapper wrapper;

    public static void PickImage(int expectedSize, KWImagePickerCallback callback, Rect buttonRect = default(Rect)) {
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // Both overloads share this one wrapper, so whichever runs first creates the
            // GameObject and the other reuses it.
            if (wrapper == null) {
                pickerGameObject = new GameObject("KWImagePickerObject");
                // HideAndDontSave keeps the object out of the hierarchy and the saved scene, and
                // it is not destroyed when a scene loads, so the wrapper stays alive.
                pickerGameObject.hideFlags = HideFlags.HideAndDontSave;
                wrapper = pickerGameObject.AddComponent<KWImagePickerWrapper>();
            }

            // This replaces any earlier callback, so only the most recent caller receives the next
            // result.
            wrapper.imagePickerDelegate = callback;
            wrapper.PickImage(expectedSize, buttonRect);
        }
    }

    public static void PickImage(KWImagePickerCallbackAndroid callback) {
        if (Application.platform == RuntimePlatform.Android) {
            if (wrapper == null) {
                pickerGameObject = new GameObject("KWImagePickerObject");
                pickerGameObject.hideFlags = HideFlags.HideAndDontSave;
                wrapper = pickerGameObject.AddComponent<KWImagePickerWrapper>();
            }

            // The Android callback takes no arguments.
            wrapper.imagePickerDelegateAndroid = callback;
            var jc = new AndroidJavaClass("com.brivaren.kwgameboxunity.KWGameBoxUnityActivity");
            jc.CallStatic("TakePhoto", "takeSave");
        }
    }
}
