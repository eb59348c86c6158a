/*
 * Runs the player's target indicator and pushes characters apart when they collide. For the
 * player-owned instance, Update finds the nearest visible character within the detection range. It
 * then points an arrow at that character and shows the character's target marker while it is
 * within the owner's aim range. tempTarget remembers whose marker is shown, so the marker is
 * hidden when the target changes or is lost. Collision push-back applies to any owner in
 * range-weapon mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterDetector : MonoBehaviour
{
    [SerializeField] private Character owner;

    public Transform Pointer;
    public SpriteRenderer PointerSprite;

    #region Fields...

    /* =============================================================================== */

    private float detectionRange;
    private AICharacter tempTarget;
    private Character _target;
    private int enemyCount;

    private Color alphaOn = new Color(1, 1, 1, 1);
    private Color alphaOff = new Color(1, 1, 1, 0);
    private Vector3 targetDirection = Vector3.zero;

    //Create array to manage the Overlap Circle Non Alloc for Performance
    private Collider2D[] hits = new Collider2D[4];

    /* =============================================================================== */

    #endregion  

    #region Properties...

    /* =============================================================================== */

    public Character Owner => owner;

    /* =============================================================================== */

    #endregion

    private void Awake()
    {
        // Only the player's detector gets a range; others keep 0, and their Update does nothing
        // anyway.
        if (owner == GameManager.Instance.playerCharacter)
            detectionRange = Values.Instance.CharacterDetectionRange;
    }

    /// <summary>
    /// Pushes the owner back when it collides with another character while moving against it in range weapon mode.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // The sum of both move directions is shorter than the owner's own when they move against
        // each other: (1,0) and (-1,0) sum to length 0, which is less than 1, so the owner is
        // pushed back; (1,0) and (0,1) sum to length 1.41, so it is not.
        if (coll.gameObject.tag.Equals("Character") && GameMath.VectorNorm(coll.transform.parent.GetComponent<Character>().MoveDirection + owner.MoveDirection) < GameMath.VectorNorm(owner.MoveDirection) && owner.IsAlive && owner.Mode == WeaponMode.Range)
        {
            StartCoroutine(owner.PushBack());
        }
    }

    private void Update()
    {
        if (owner == GameManager.Instance.playerCharacter)
        {
            AutoTargetDetection();

            if (_target != null && _target != owner)
            {
                if (_target.IsAlive)
                {
                    SetPointerRotation();
                    IndicatorsAnimation();

                    // When the target changes, the previous AI's marker is hidden before
                    // tempTarget switches. IndicatorsAnimation runs first, so a new target's
                    // marker appears one frame later.
                    if (tempTarget == null || tempTarget != _target)
                    {
                        if (tempTarget != null && tempTarget != _target)
                        {
                            tempTarget.TargetPoint.color = new Color(1, 1, 1, 0);
                            tempTarget = _target.GetComponent<AICharacter>();
                        }
                        else
                        {
                            tempTarget = _target.GetComponent<AICharacter>();
                        }
                    }
                }
            }
            else
            {
                // With no target, the pointer follows the owner's facing and is made transparent.
                SetPointerRotation(false);
                if (tempTarget != null)
                    tempTarget.TargetPoint.color = alphaOff;
            }
        }
    }

    /// <summary>
    /// Basically this method calculates the non-ally character in the vincinity of the character that can be targeted. Gets closest character distance and sets selected target charater.
    /// </summary>
    private void AutoTargetDetection()
    {
        var pos = transform.position;

        //Once for assignment
        for (int i = 1; i < hits.Length; i++)
        {
            hits[i] = null;
        }

        enemyCount = Physics2D.OverlapCircleNonAlloc(pos, detectionRange, hits, 1 << GameLayers.HitBox.Value); 

        // Needs at least two overlapping hit boxes, and at most four are read. The Character is
        // found two levels above the hit box's transform.
        if (enemyCount > 1)
        {
            var closestLength = 999f;
            _target = null;
            for (int i = 0; i < enemyCount; i++)
            {
                if (hits[i].transform.parent.tag.Equals("Character"))
                {
                    var c = hits[i].transform.parent.parent.transform.GetComponent<Character>();
                    if (c != owner && c.IsAlive && !c.Hiding)
                    {
                        var distance = GameMath.DistanceCalculate(pos, c.rigidbody.position);
                        if (distance < closestLength)
                        {
                            closestLength = distance;
                            _target = c;
                        }
                    }
                }
            }
        }
        else
        {
            _target = null;
        }
    }

    /// <summary>
    /// Basically this method handles the pointer that points the target's position.
    /// </summary>
    /// <param name="isEnemyDetected"></param> Whether a target is detected; otherwise the pointer follows the owner's rotation and is hidden
    private void SetPointerRotation(bool isEnemyDetected = true)
    {
        if (isEnemyDetected)
        {
            targetDirection = GameMath.DirectionCalculate(owner.rigidbody.position, _target.rigidbody.position);
            // A Lerp with t = 1 returns the end rotation, so the pointer snaps to the atan2 angle:
            // direction (0,1) gives 90°.
            Pointer.localRotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(targetDirection.y, targetDirection.x)), 1f);
            PointerSprite.color = alphaOn;
        }
        else
        {
            targetDirection = owner.RotationDirection;
            Pointer.localRotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, Mathf.Rad2Deg * Mathf.Atan2(targetDirection.y, targetDirection.x)), 1f);
            PointerSprite.color = alphaOff;
        }
    }

    /// <summary>
    /// Basically handles the pointer animtaion.
    /// </summary>
    private void IndicatorsAnimation()
    {
        // The marker is shown only inside the owner's aim range and only for the tracked target
        // while neither side is dying; outside that range it is hidden.
        if (GameMath.DistanceCalculate(owner.rigidbody.position, _target.rigidbody.position) <= owner.AimRange)
        {
            if (tempTarget == _target && _target.IsAlive && !_target.isDieProcessBegun && !owner.isDieProcessBegun)
            {
                _target.GetComponent<AICharacter>().TargetPoint.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                _target.GetComponent<AICharacter>().TargetPoint.color = new Color(1f, 1f, 1f, 0f);
            }
        }
        else if (tempTarget == _target)
        {
            _target.GetComponent<AICharacter>().TargetPoint.color = new Color(1f, 1f, 1f, 0f);
        }

    }
}
