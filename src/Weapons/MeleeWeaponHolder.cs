/*
 * Melee weapon slot. SetWeapon must run before Equip or Attack, since both read the data. Equip
 * sizes the hitbox from it, Attack restarts the animation once the cooldown has passed, and
 * GiveDamage hurts overlapping hit boxes of other characters.
 */
using UnityEngine;

public class MeleeWeaponHolder : WeaponHolder
{
    private MeleeWeaponData data;
    public Animator animator;
    private Collider2D[] enemies;
    private float coolDownFinish;
    private Character tempCharacter;
    [SerializeField]
    private BoxCollider2D weaponCollider;

    public MeleeWeaponData Data { get { return data; } }
    public float CoolDownFinish { get { return coolDownFinish; } }

    void Awake()
    {
        // Non-alloc buffer sized to the AI count plus one, so extra overlaps are dropped.
        enemies = new Collider2D[Values.Instance.AiCount + 1];
    }

    public void SetWeapon(MeleeWeaponData data)
    {
        this.data = null;
        this.data = data;
    }

    public override void Equip()
    {
        base.Equip();
        SetWeaponVisual(data.gameSprite);
        // Normalized time 1.0 jumps straight to the end of the clip.
        animator.Play("Attack", -1, 1.0f);
        weaponCollider.size = data.gameSize;
        Vector2 offset = weaponCollider.offset;
        // Keeps the box just ahead of the holder; for example, a size.x of 2 gives 2*0.51+0.37 =
        // 1.39.
        offset.x = weaponCollider.size.x * 0.51f + 0.37f;
        weaponCollider.offset = offset;
    }

    public override void Attack()
    {
        if(coolDownFinish <= Time.time)
        {
            animator.Play("Attack", -1, 0.0f);
            coolDownFinish = Time.time + data.coolDown;
        }
    }

    public void GiveDamage()
    {
        // The box is centred two units along the move direction and rotated with the owner's
        // rigidbody.
        int c = Physics2D.OverlapBoxNonAlloc((Vector2)transform.position + owner.MoveDirection * 2.0f, new Vector2(4.5f, 3.0f), owner.rigidbody.rotation, enemies, 1 << GameLayers.HitBox.Value);
        for(int i=0; i<c; i++)
        {
            tempCharacter = enemies[i].GetComponent<HitBox>().Owner;
            if(tempCharacter.Index != owner.Index)
                tempCharacter.GetHit(data.damage, owner);
        }
    }
}
