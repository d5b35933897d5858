/*
 * Callback that receives the result data of an image pick.
 */
using UnityEngine;

public delegate void KWImagePickerCallback(KWImagePickResultData resultData);
