/// <summary>
/// Callback that receives a coin count as an integer.
/// </summary>
public delegate void KWTapJoyCallback(int coins);
