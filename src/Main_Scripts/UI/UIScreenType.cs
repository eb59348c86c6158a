public enum UIScreenType
{
    First,
    Menu,
    Loading,
    Game,
    Result,
    Screenshot,
    Tutorial,
    Skins,
    Congrats
}
