using UnityEngine;

/// <summary>
/// Screen position paired with the time it was recorded.
/// </summary>
internal struct TouchPoint
{
    public Vector2 pos;
    public float time;
}
