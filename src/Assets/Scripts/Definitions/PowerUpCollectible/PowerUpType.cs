/// <summary>
/// Power-up kinds; GameManager.PowerUpCount counts these names.
/// </summary>
public enum PowerUpType
{
    HealthRegen,
    Speed,
    BulletSpeed,
    Shield,
    GasMask
}
