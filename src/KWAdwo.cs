/*
 * Offers three banner sizes and static calls to initialize with an app id, show a banner at a
 * point, show or hide a full-screen ad and set its display interval in hours.
 */
using UnityEngine;

public enum KWAdwoBannerSize
{
    Normal_Banner,
    IPAD_320x50,
    IPAD_720x110,
}

public static class KWAdwo
{
    public static void Init(string appId, bool isReleaseMode)
    {
    }

    
    public static void ShowBanner(Vector2 topLeft, KWAdwoBannerSize size)
    {
    }

    public static void ShowFullScreen()
    {
    }

    public static void HideFullScreen()
    {
    }
    public static void SetFullScreenDispInterval(float timeIntervalHour)
    {
    }
}
