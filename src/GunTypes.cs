/// <summary>
/// Three gun weight classes: light, middle and heavy.
/// </summary>
public enum GunTypes
{
	Light,
	Middle,
	Heavy,
}
