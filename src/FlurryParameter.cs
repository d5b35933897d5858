/// <summary>
/// Pair of strings holding a parameter's name and its value.
/// </summary>
public struct FlurryParameter
{
    public string name;
    public string value;
}
