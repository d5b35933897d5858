/*
 * Touch snapshot holding phase, position, movement delta, time delta and finger id.
 */
using UnityEngine;

public struct KWTouch
{
    public TouchPhase phase;
    public Vector2 position;
    public Vector2 deltaPosition;
    public float deltaTime;
    public int fingerId;
}
