/// <summary>
/// Names four social platforms as enum values.
/// </summary>
public enum SkinPlatform
{
    Facebook,
    Twitter,
    Youtube,
    Instagram
}
