/// <summary>
/// Range weapon kinds indexing GameManager.RangeWeapons; their count bounds the stronger-start
/// weapon.
/// </summary>
public enum RangeWeaponType
{
    Laser,
    Flame,
    MiniGun,
    ShotGun,
    Triple
}
