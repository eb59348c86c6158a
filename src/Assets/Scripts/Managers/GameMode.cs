/// <summary>
/// Round modes that StartGame stores and Mode exposes.
/// </summary>
public enum GameMode
{
    Story,
    ClosingBorder
}
