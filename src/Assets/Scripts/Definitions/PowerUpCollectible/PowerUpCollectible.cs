using UnityEngine;

/// <summary>
/// A power-up on the map: a box placed by PowerUpPool or a bubble dropped by a dead character.
/// The collector reads its PowerUpType.
/// </summary>
public class PowerUpCollectible : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite boxSprite;
    public Sprite bubbleSprite;

    private Rigidbody2D rb;
    private PowerUpType powerUpType;

    public Rigidbody2D Rigidbody => rb;
    public PowerUpType PowerUpType => powerUpType;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    public void Initialize(Vector2 position, PowerUpCollectibleType collectibleType, PowerUpType type)
    {
        powerUpType = type;

        spriteRenderer.sprite = collectibleType == PowerUpCollectibleType.Box ? boxSprite : bubbleSprite;

        Rigidbody.position = position;
        transform.position = position;
    }
}
