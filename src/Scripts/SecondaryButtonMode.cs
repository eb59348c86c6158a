/// <summary>
/// Actions the secondary button can take, from none and switching to replacing or collecting items.
/// </summary>
public enum SecondaryButtonMode
{
    None,
    Switch,
    ReplaceMelee,
    ReplaceRange,
    CollectMelee,
    CollectRange,
    CollectBox,
    CollectSecondRange
}
