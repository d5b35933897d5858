/// <summary>
/// Parameterless callback used for image picking on Android.
/// </summary>
public delegate void KWImagePickerCallbackAndroid();
