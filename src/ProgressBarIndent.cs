/// <summary>
/// Side a progress bar is indented from: left, right, top or bottom.
/// </summary>
public enum ProgressBarIndent
{
    Left,
    Right,
    Top,
    Bottom,
}
