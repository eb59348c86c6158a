using UnityEngine;

/// <summary>
/// Blood marks left where characters are hit, reused one after another.
/// </summary>
public class BloodPool : MonoBehaviour
{
    private static BloodPool instance;
    public static BloodPool Instance { get { return instance; } }

    public SpriteRenderer bloodPrefab;

    private SpriteRenderer[] bloods;
    private int nextIndex;

    private void Awake()
    {
        instance = this;

        bloods = new SpriteRenderer[Values.Instance.BloodCount];
        for (int i = 0; i < bloods.Length; i++)
        {
            bloods[i] = Instantiate(bloodPrefab, transform);
            bloods[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Puts the next blood mark near the position, along the direction of the hit.
    /// </summary>
    public void SpreadBlood(Vector2 position, Vector2 direction)
    {
        if (bloods.Length == 0)
        {
            return;
        }

        SpriteRenderer blood = bloods[nextIndex];
        nextIndex = (nextIndex + 1) % bloods.Length;

        Vector2 pos = position + direction.normalized * Random.Range(0.5f, 2f) + Random.insideUnitCircle * 0.5f;
        blood.transform.position = pos;
        blood.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(0f, 360f));
        blood.gameObject.SetActive(true);
    }
}
