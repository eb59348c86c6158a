/// <summary>
/// Melee weapon kinds; each value indexes GameManager.MeleeWeapons, so orders must match.
/// </summary>
public enum MeleeWeaponType
{
    Fist,
    Knife,
    Sword,
    Katana,
    Axe,
    Sickle
}
