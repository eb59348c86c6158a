public enum WeaponMode
{
    Melee,
    Range
}
