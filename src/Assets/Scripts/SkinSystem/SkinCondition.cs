/// <summary>
/// The kind of progress that unlocks a condition skin; each kind has a label text in
/// SkinCollection.
/// </summary>
public enum SkinCondition
{
    WatchAd,
    TotalKill,
    DailyPlay,
    TotalVictory
}
