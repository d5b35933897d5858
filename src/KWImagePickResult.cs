/// <summary>
/// Outcome of an image pick: OK, use the default, or canceled.
/// </summary>
public enum KWImagePickResult
{
    OK,
    UseDefault,
    Canceled,
}
