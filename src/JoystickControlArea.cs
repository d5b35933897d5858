/// <summary>
/// Shape of the joystick's control area: a circle or a rectangle.
/// </summary>
public enum JoystickControlArea
{
    Circle,
    Rectangle,
}
