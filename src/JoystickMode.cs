/// <summary>
/// A fixed or flexible joystick placement, chosen per joystick mode.
/// </summary>
public enum JoystickMode
{
    Fixed,
    Flexible,
}
