public enum SkinType
{
    Multiple,
    MutipleSkin = Multiple, // the name SkinItem uses for Multiple
    Condition,
    Shareable
}
