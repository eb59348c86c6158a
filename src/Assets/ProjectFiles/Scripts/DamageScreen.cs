/*
 * Singleton overlay that each frame shows its image exactly while a round is started and the
 * player's wasItShot flag is set; the image is written only when that state changes. Awake and
 * ResetDamageScreen hide it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Red overlay shown while the player has just been hit.
/// </summary>
public class DamageScreen : MonoBehaviour
{
    private static DamageScreen instance;
    public static DamageScreen Instance { get { return instance; } }

    public Image damageImage;

    private void Awake()
    {
        instance = this;
        damageImage.enabled = false;
    }

    private void Update()
    {
        PlayerCharacter player = GameManager.Instance.playerCharacter;
        bool show = GameManager.Instance.isGameStarted && player.wasItShot;

        if (damageImage.enabled != show)
        {
            damageImage.enabled = show;
        }
    }

    public void ResetDamageScreen()
    {
        damageImage.enabled = false;
    }
}
