public enum CollectibleType
{
    None,
    AmmoBox,
    HealthBox,
    PowerUpBox,
    IdleRangeWeapon
}
