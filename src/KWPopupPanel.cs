/// <summary>
/// A modal panel: while one is visible, only the widgets of the topmost visible popup (by draw
/// order across the whole GUI) get touches. KWGui2D enforces this.
/// </summary>
public class KWPopupPanel : KWPanel
{
}
