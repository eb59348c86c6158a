/*
 * A single instance whose Start creates every tree, box, wall, rock and idle weapon once at a
 * parking position, with the counts taken from Values.Instance. CreateMap reuses these pooled
 * objects for each map. It parks them all, refreshes the range weapon data and the pools, then
 * places each group at random positions where nothing on that group's layer mask lies within a
 * given radius. Groups go in the order trees, power-ups, boxes, walls, weapons, so later groups
 * can test against earlier ones that are already placed. The Return methods take back single
 * items, placing them again in Story mode and parking them otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// The first Awake sets this field; any later copy destroys its own GameObject.
    /// </summary>
    private static MapGenerator instance;

    public Transform TreeContainer;
    public Transform RangeWeaponContainer;
    public Transform MeleeWeaponContainer;
    public Transform WallContainer;
    public Transform BoxContainer;
    /// <summary>
    /// These lists are filled in Start and reused by every CreateMap call. Walls and rocks share
    /// wallList, and melee and range pickups share idleWeaponList.
    /// </summary>
    private List<Transform> treeList;
    private List<Transform> boxList;
    private List<Transform> wallList;
    private List<Transform> idleWeaponList;

    public Transform treeOnePrefab;
    public Transform treeTwoPrefab;
    public Transform treeThreePrefab;

	public Transform rockPrefab;
    public Transform wallPrefab, wall1Prefab, wall2Prefab, wall3Prefab, wall4Prefab;
    public Transform ammoBoxPrefab, healthBoxPrefab;
    public IdleMeleeWeapon idleMeleeWeaponPrefab;
    public IdleRangeWeapon idleRangeWeaponPrefab;
    /// <summary>
    /// The parking position for every pooled object that is not placed on the map.
    /// </summary>
    private Vector2 initialPosition;

    public static MapGenerator Instance { get { return instance; } }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        initialPosition = Vector2.one * -200.0f;

        treeList = new List<Transform>();
        boxList = new List<Transform>();
        wallList = new List<Transform>();
        idleWeaponList = new List<Transform>();

        for (int i = 0; i < Values.Instance.YellowTreeCount; i++)
        {
            treeList.Add(Instantiate(treeThreePrefab, initialPosition, Quaternion.identity, TreeContainer));
        }

        for (int i = 0; i < Values.Instance.GreenTreeCount; i++)
        {
            treeList.Add(Instantiate(treeTwoPrefab, initialPosition, Quaternion.identity, TreeContainer));
        }

        for (int i = 0; i < Values.Instance.BlueTreeCount; i++)
        {
            treeList.Add(Instantiate(treeOnePrefab, initialPosition, Quaternion.identity, TreeContainer));
        }

        for (int i = 0; i < Values.Instance.HealthBoxCount; i++)
        {
            boxList.Add(Instantiate(healthBoxPrefab, initialPosition, Quaternion.identity, BoxContainer));
        }

        for (int i = 0; i < Values.Instance.AmmoBoxCount; i++)
        {
            boxList.Add(Instantiate(ammoBoxPrefab, initialPosition, Quaternion.identity, BoxContainer));
        }

        for (int i = 0; i < Values.Instance.WallCount; i++)
        {
            wallList.Add(Instantiate(wallPrefab, initialPosition, Quaternion.identity, WallContainer));
        }

        for (int i = 0; i < Values.Instance.Wall1Count; i++)
        {
            wallList.Add(Instantiate(wall1Prefab, initialPosition, Quaternion.identity, WallContainer));
        } 
        for (int i = 0; i < Values.Instance.Wall2Count; i++)
        {
            wallList.Add(Instantiate(wall2Prefab, initialPosition, Quaternion.identity, WallContainer));
        } 
        for (int i = 0; i < Values.Instance.Wall3Count; i++)
        {
            wallList.Add(Instantiate(wall3Prefab, initialPosition, Quaternion.identity, WallContainer));
        } 
        for (int i = 0; i < Values.Instance.Wall4Count; i++)
        {
            wallList.Add(Instantiate(wall4Prefab, initialPosition, Quaternion.identity, WallContainer));
        }

		for (int i = 0; i < Values.Instance.RockCount; i++)
		{
			wallList.Add(Instantiate(rockPrefab, initialPosition, Quaternion.identity, WallContainer));
		}
        
        // The number of MeleeWeaponType names.
        int l = (Enum.GetNames(typeof(MeleeWeaponType))).Length;
        IdleMeleeWeapon tempMeleeWeapon;
        for (int i = 0; i < Values.Instance.MeleeWeaponCount; i++)
        {
            tempMeleeWeapon = Instantiate<IdleMeleeWeapon>(idleMeleeWeaponPrefab, initialPosition, Quaternion.identity, MeleeWeaponContainer);
            idleWeaponList.Add(tempMeleeWeapon.transform);
            // Integer Random.Range excludes its upper bound, so this picks indices 1 to l-1 and
            // never 0. With four type names it picks 1, 2 or 3. MeleeWeapons needs at least l
            // entries.
            tempMeleeWeapon.SetData(GameManager.Instance.MeleeWeapons[UnityEngine.Random.Range(1, l)]);
        }

        // Range pickups are created per type with fixed counts, unlike melee pickups, which each
        // get a random type.
        IdleRangeWeapon tempRangeWeapon;
        for (int i = 0; i < Values.Instance.LaserCount; i++)
        {
            tempRangeWeapon = Instantiate<IdleRangeWeapon>(idleRangeWeaponPrefab, initialPosition, Quaternion.identity, RangeWeaponContainer);
            idleWeaponList.Add(tempRangeWeapon.transform);
            tempRangeWeapon.SetData(GameManager.Instance.GetRangeWeapon(RangeWeaponType.Laser));
        }

        for (int i = 0; i < Values.Instance.FlameCount; i++)
        {
            tempRangeWeapon = Instantiate<IdleRangeWeapon>(idleRangeWeaponPrefab, initialPosition, Quaternion.identity, RangeWeaponContainer);
            idleWeaponList.Add(tempRangeWeapon.transform);
            tempRangeWeapon.SetData(GameManager.Instance.GetRangeWeapon(RangeWeaponType.Flame));
        }

        for (int i = 0; i < Values.Instance.MiniGunCount; i++)
        {
            tempRangeWeapon = Instantiate<IdleRangeWeapon>(idleRangeWeaponPrefab, initialPosition, Quaternion.identity, RangeWeaponContainer);
            idleWeaponList.Add(tempRangeWeapon.transform);
            tempRangeWeapon.SetData(GameManager.Instance.GetRangeWeapon(RangeWeaponType.MiniGun));
        }

        for (int i = 0; i < Values.Instance.ShotGunCount; i++)
        {
            tempRangeWeapon = Instantiate<IdleRangeWeapon>(idleRangeWeaponPrefab, initialPosition, Quaternion.identity, RangeWeaponContainer);
            idleWeaponList.Add(tempRangeWeapon.transform);
            tempRangeWeapon.SetData(GameManager.Instance.GetRangeWeapon(RangeWeaponType.ShotGun));
        }

        for (int i = 0; i < Values.Instance.TripleCount; i++)
        {
            tempRangeWeapon = Instantiate<IdleRangeWeapon>(idleRangeWeaponPrefab, initialPosition, Quaternion.identity, RangeWeaponContainer);
            idleWeaponList.Add(tempRangeWeapon.transform);
            tempRangeWeapon.SetData(GameManager.Instance.GetRangeWeapon(RangeWeaponType.Triple));
        }
    }

    /// <summary>
    /// Starts placement as a coroutine and returns at once; OnComplete runs after the last group
    /// has been placed. Start must have run first, because it creates the lists.
    /// </summary>
    public void CreateMap(Action OnComplete)
    {
        StartCoroutine(CreateMapRoutine(OnComplete));
    }

    IEnumerator CreateMapRoutine(Action OnComplete)
    {
        // Everything is parked first so that positions left over from the previous map no longer
        // count as occupied in the overlap checks.
        ResetPositions(treeList);
        ResetPositions(boxList);
        ResetPositions(wallList);
        ResetPositions(idleWeaponList);

        DeathIconPool.Instance.ResetIcons();
        ResetRangeWeaponsData();
        PowerUpPool.Instance.ResetPool();

        // The trees are split into three index ranges, each placed by its own concurrent
        // coroutine. With 10 trees the ranges are 0-2, 3-5 and 6-9, the last one taking the
        // remainder from integer division. Only the last coroutine is awaited, so the first two
        // may still be running when the next step starts.
        StartCoroutine(LocateObjectsRoutine(treeList, 0, treeList.Count / 3, 6.0f, 1 << GameLayers.Tree.Value));
        StartCoroutine(LocateObjectsRoutine(treeList, treeList.Count / 3, 2 * treeList.Count / 3, 6.0f, 1 << GameLayers.Tree.Value));
        yield return StartCoroutine(LocateObjectsRoutine(treeList, 2 * treeList.Count / 3, treeList.Count, 6.0f, 1 << GameLayers.Tree.Value));

        PowerUpPool.Instance.SpreadOnMap();

        // Boxes avoid only other boxes within 4 units; trees are not in their mask.
        StartCoroutine(LocateObjectsRoutine(boxList, 0, boxList.Count / 2, 4, 1 << GameLayers.Box.Value));
        yield return StartCoroutine(LocateObjectsRoutine(boxList, boxList.Count / 2, boxList.Count, 4, 1 << GameLayers.Box.Value));

        // Walls and rocks avoid boxes and walls. The first half uses a radius of 3 and the second
        // half a radius of 2, so the second half can sit closer to other objects.
        StartCoroutine(LocateObjectsRoutine(wallList, 0, wallList.Count / 2, 3, 1 << GameLayers.Box.Value | 1 << GameLayers.Wall.Value));
        yield return StartCoroutine(LocateObjectsRoutine(wallList, wallList.Count / 2, wallList.Count, 2, 1 << GameLayers.Box.Value | 1 << GameLayers.Wall.Value));

        StartCoroutine(LocateObjectsRoutine(idleWeaponList, 0, idleWeaponList.Count / 2, 4.0f, 1 << GameLayers.Box.Value | 1 << GameLayers.Weapon.Value | 1 << GameLayers.Wall.Value));
        yield return StartCoroutine(LocateObjectsRoutine(idleWeaponList, idleWeaponList.Count / 2, idleWeaponList.Count, 4.0f, 1 << GameLayers.Box.Value | 1 << GameLayers.Weapon.Value | 1 << GameLayers.Wall.Value));

        // The null check lets callers pass no callback.
        if (OnComplete != null) OnComplete();
    }
     
    /// <summary>
    /// Places list[start] to list[end-1] in order. Each object gets one random position from
    /// GameManager, and the overlap test is repeated up to 20 times while something on mask lies
    /// within radius of that position.
    /// </summary>
    IEnumerator LocateObjectsRoutine(List<Transform> list, int start, int end, float radius, int mask)
    {
        Vector2 tempPos;
        Collider2D col;
        int c;
        for (int i = start; i < end; i++)
        {
            tempPos = GameManager.Instance.GetRandomPosition(8.0f);
            c = 0;
            do
            {
                c++;
                col = Physics2D.OverlapCircle(tempPos, radius, mask);
            }
            while (c < 20 && col != null);
            if(col == null)
            {
                // On a free spot the object moves there with a random rotation in whole degrees
                // from 0 to 359, because integer Range excludes 360.
                list[i].position = tempPos;
                list[i].rotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(0, 360));
            }
            else
            {
                // On failure, i-- makes the loop retry the same index with a new position after
                // waiting one frame. If no free spot exists, this loop never ends.
                i--;
                yield return null;
            }
        }
    }
    
    /// <summary>
    /// Single-object form of LocateObjectsRoutine. It draws positions, one attempt per frame, until
    /// one is free, then places the object and stops.
    /// </summary>
    IEnumerator LocateObjectRoutine(Transform trans, float radius, int mask)
    {              
        while (true)
        {
            Vector2 tempPos = GameManager.Instance.GetRandomPosition(8.0f);
            int c = 0;
            Collider2D col;
            do
            {
                c++;
                 col = Physics2D.OverlapCircle(tempPos, radius, mask);
            }
            while (c < 20 && col != null);
            
            if (col == null)
            {
                trans.position = tempPos;
                trans.rotation = Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(0, 360));
                break;
            }

            yield return null;
        }
    }

    public void ReturnObject(Transform obj)
    {
        // Parks the object without placing it again, whatever the game mode.
        obj.position = initialPosition;
    }

    public void ReturnMeleeWeapon(IdleMeleeWeapon weapon)
    {
        // In Story mode the weapon gets fresh data for the same type and is placed again at once,
        // avoiding boxes and weapons within 6 units. In other modes it stays parked until the next
        // CreateMap.
        if(GameManager.Instance.Mode == GameMode.Story)
        {
            weapon.Data = GameManager.Instance.GetMeleeWeapon(weapon.Data.type);
            StartCoroutine(LocateObjectRoutine(weapon.transform, 6.0f, 1 << GameLayers.Box.Value | 1 << GameLayers.Weapon.Value));
        }
        else
            weapon.transform.position = initialPosition;
    }

    public void ReturnRangeWeapon(IdleRangeWeapon weapon)
    {
        if (GameManager.Instance.Mode == GameMode.Story)
        {
            // The Data setter only stores the data. Unlike ResetRangeWeaponsData, which calls
            // SetData, this does not reapply the sprite or the collider offset.
            weapon.Data = GameManager.Instance.GetRangeWeapon(weapon.Data.type);
            StartCoroutine(LocateObjectRoutine(weapon.transform, 6.0f, 1 << GameLayers.Box.Value | 1 << GameLayers.Weapon.Value));
        }
        else
            weapon.transform.position = initialPosition;
    }

    public void ReturnBox(Transform box)
    {
        if (GameManager.Instance.Mode == GameMode.Story)
        {
            // In Story mode boxes are placed again at once, using a radius of 5.
            StartCoroutine(LocateObjectRoutine(box, 5.0f, 1 << GameLayers.Box.Value | 1 << GameLayers.Weapon.Value));
        }
        else
            box.position = initialPosition;
    }    
    
    void ResetPositions(List<Transform> list)
    {
        for (int i = 0, c = list.Count; i < c; i++)
        {
            list[i].position = initialPosition;
        }
    }

    void ResetRangeWeaponsData()
    {
        for (int i = 0; i < idleWeaponList.Count; i++)
        {
            // idleWeaponList also holds melee pickups, and GetComponent returns null for those.
            // Only range pickups are refreshed, and each keeps its own type.
            IdleRangeWeapon iRangeWeapon = idleWeaponList[i].GetComponent<IdleRangeWeapon>();
            if (iRangeWeapon != null)
                iRangeWeapon.SetData(GameManager.Instance.GetRangeWeapon(iRangeWeapon.Data.type));
        }
    }
}
