/// <summary>
/// Kinds of analog stick; only movement is listed.
/// </summary>
public enum AnalogType
{
    Movement
}
