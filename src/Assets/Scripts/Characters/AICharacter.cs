using UnityEngine;

/// <summary>
/// A bot, driven by the game: while the round runs it walks to its target and attacks it within reach, and without one
/// walks to a point inside the living area. TargetPoint is the mark the player's aim puts on it.
/// </summary>
public class AICharacter : Character
{
    public SpriteRenderer TargetPoint;

    //MeleeWeaponHolder.GiveDamage's box reaches 2 + 4.5 / 2 ahead of a bot that walks
    private const float attackReach = 4.25f;

    private Vector2 walkPoint;

    public override void Initialize(Vector3 pos, string name, SkinSprites skinSprites)
    {
        base.Initialize(pos, name, skinSprites);

        //Reached: the first frame picks a point to walk to
        walkPoint = pos;
    }

    protected override void Update()
    {
        if (IsAlive && !isDieProcessBegun && GameManager.Instance.isGameStarted)
        {
            if (_target != null)
            {
                MoveDirection = _target.position - position;

                if (GameMath.DistanceCalculate(position, _target.position) <= attackReach)
                {
                    Attack();
                }
            }
            else
            {
                if (GameMath.DistanceCalculate(position, walkPoint) < 1f || !GameManager.Instance.IsPositionInsideOfArea(walkPoint))
                {
                    walkPoint = GameManager.Instance.GetRandomPosition(Values.Instance.MapSize - GameManager.Instance.CurrentLivingAreaSize);
                }

                MoveDirection = walkPoint - position;
                RotationDirection = MoveDirection;
            }
        }
        else
        {
            MoveDirection = Vector2.zero;
        }

        base.Update();
    }

    protected override void TargetColorChange(Color c)
    {
        TargetPoint.color = c;
    }
}
