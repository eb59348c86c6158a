/*
 * A flamethrower drawn as a five-point line that widens from its base toward its tip. While ammo
 * remains, each Attack call redraws the flame from just in front of the holder out to range. Once
 * the cooldown has passed, it spends one ammo and damages up to five other characters whose hit
 * boxes lie in a 2-by-2 box cast along the aim. With no ammo left, or on FinishAttack, the line is
 * collapsed.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Flame : RangeWeapon {
    public string sortingLayerName;
    public int sortingOrder;
    private LineRenderer lineRenderer;
    private Vector2 offset;
    private Vector2 startPos;
    private Vector2 endPos;
    private Character enemy;
    private RaycastHit2D[] enemies = new RaycastHit2D[5];

    private void Awake() {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.sortingLayerName = sortingLayerName;
        lineRenderer.sortingOrder = sortingOrder;
        lineRenderer.positionCount = 5;
    }

    private void OnEnable() {
        SetFlamePositions(Utilities.v3_one * 500, Utilities.v3_one * 500);
        SetFlameWidth(0.3f);
        offset = Vector2.zero;
    }

    public void SetFlameWidth(float width) {
        // The tip is always 2 units wider than the base, so 0.3 gives a cone from 0.3 to 2.3.
        lineRenderer.endWidth = width + 2f;
        lineRenderer.startWidth = width;
    }

    public void SetFlamePositions(Vector2 startPos, Vector2 endPos) {
        // Points sit at quarter steps: from (0,0) to (8,0) they land at x = 0, 2, 4, 6 and 8.
        Vector2 normal = ((endPos - startPos) / 4);
        lineRenderer.SetPosition(0, startPos);
        for (int i = 1; i < 4; ++i) {
            lineRenderer.SetPosition(i, startPos + (normal * i));
        }
        lineRenderer.SetPosition(4, endPos);
    }

    private void Update() {
        offset.x = (offset.x - 0.075f) % 1;
        lineRenderer.material.SetTextureOffset("_MainTex", offset);
    }

    public override void Equip() {
        SetFlameWidth(0.3f);
    }

    public override void Drop() {
        FlamePool.Instance.ReturnItem(this);
    }

    public override void Attack() {
        if (data.ammo > 0) {
            startPos = weaponHolder.position + (weaponHolder.Direction * 2.45f);
            endPos = weaponHolder.position + (weaponHolder.Direction * Data.range);
            SetFlamePositions(startPos, endPos);
            // The drawn flame updates on every call, but damage and ammo use come only once per
            // cooldown.
            if (coolDownFinish <= Time.time) {
                coolDownFinish = Time.time + data.coolDown;
                data.ammo--;
                int hitCount = Physics2D.BoxCastNonAlloc(weaponHolder.position, Utilities.v2_one*2, 0, weaponHolder.Direction, enemies, Data.range, 1 << GameLayers.HitBox.Value);
                for (int i = 0; i < hitCount; ++i) {
                    enemy = enemies[i].collider.GetComponent<HitBox>().Owner;
                    if (weaponHolder.owner.Index != enemy.Index) {
                        enemy.GetHit(Data.damage, weaponHolder.owner);
                    }
                }
            }
        } else {
            FinishAttack();
        }
    }

    public override void FinishAttack() {
        SetFlamePositions(Utilities.v3_one * 500, Utilities.v3_one * 500);
    }
}
