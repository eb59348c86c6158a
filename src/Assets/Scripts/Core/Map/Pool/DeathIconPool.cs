/*
 * Keeps a pool of death icons, created inactive under this object in Start, numbering
 * Values.Instance.AiCount plus one. SetDeathIcon takes the first inactive icon, places it, shows
 * it and restarts its DeathIconAnim from the beginning. If none are left, the call does nothing.
 * ResetIcons hides and reuses icons whose scale still equals initScale, and destroys the rest,
 * replacing each with a fresh inactive copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathIconPool : MonoBehaviour
{
    private static DeathIconPool _instance;
    public static DeathIconPool Instance { get => _instance; }

    [SerializeField] public GameObject DeathIcon;

    private List<GameObject> _deActiveIcons = new List<GameObject>();
    private List<GameObject> _activeIcons = new List<GameObject>();

    /// <summary>
    /// Only x and y are compared against this in ResetIcons.
    /// </summary>
    private Vector2 initScale = new Vector2(0.75f, 0.75f);
    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        CreateDeathIcons();
    }
    
    void CreateDeathIcons()
    {
        for(int i =0; i< Values.Instance.AiCount + 1; i++)
        {
            CreateIcon();
        }
    }

    public void SetDeathIcon(Vector3 pos)
    {
        if (_deActiveIcons.Count > 0)
        {
            GameObject obj = _deActiveIcons[0];
            // pos is taken as a local position under this pool object.
            obj.transform.localPosition = pos;
            obj.SetActive(true);
            obj.GetComponent<Animator>().Play("DeathIconAnim", -1, 0f);
            _deActiveIcons.Remove(_deActiveIcons[0]);
            _activeIcons.Add(obj);

        }

       
    }

    public void ResetIcons()
    {
        if (_activeIcons.Count > 0)
        {
            // The count is captured first because each pass removes index 0, so after len passes
            // the active list is empty.
            int len = _activeIcons.Count;

            for(int i = 0; i < len; i++)
            {
                if ((Vector2)_activeIcons[0].transform.localScale != initScale)
                {
                    GameObject obj = _activeIcons[0];
                    _activeIcons.RemoveAt(0);
                    // DestroyImmediate removes the icon at once, and CreateIcon adds a
                    // replacement, so the pool size stays the same.
                    DestroyImmediate(obj);
                    CreateIcon();
                }
                else
                {
                    _activeIcons[0].SetActive(false);
                    _activeIcons[0].transform.localPosition = Vector3.zero;
                    _deActiveIcons.Add(_activeIcons[0]);
                    _activeIcons.RemoveAt(0);
                }
            }
           
        }
    }

    void CreateIcon()
    {
        GameObject obj = Instantiate(DeathIcon, transform.localPosition, Quaternion.identity, transform);
        obj.SetActive(false);
        _deActiveIcons.Add(obj);
    }
}
