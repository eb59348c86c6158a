/// <summary>
/// Kinds of event a Notification can report: kill, death or reload.
/// </summary>
public enum NotificationType
{
    Kill,
    Die,
    Reload
}
