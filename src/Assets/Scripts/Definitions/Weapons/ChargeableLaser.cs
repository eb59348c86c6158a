/*
 * A laser that repeated Attack calls charge and FinishAttack fires. Each Attack after the cooldown
 * spends one ammo to widen the beam and shows a short stub in front of the holder. FinishAttack
 * then stretches the beam to full range and damages what its box cast hits, scaled by width.
 * FireLaser resets everything 0.2 seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class ChargeableLaser : RangeWeapon {
    private LineRenderer lineRenderer;
    private float width;
    private Vector2 offset;
    private float coolDown;
    private bool charged;
    private Vector2 startPos;
    private Vector2 endPos;
    private Character enemy;
    private RaycastHit2D[] enemies = new RaycastHit2D[5];

    private void Awake() {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = 2;
    }

    private void OnEnable() {
        width = 1;
        // Both ends go to the same far point, so the line has no length until it is charged.
        SetLaserPositions(Utilities.v3_one*500, Utilities.v3_one * 500);
        SetLaserWidth(width);
        offset = Vector2.zero;
    }

    public void SetLaserWidth(float width) {
        lineRenderer.endWidth = width;
        lineRenderer.startWidth = width;
    }

    public void SetLaserPositions(Vector2 startPos, Vector2 endPos) {
        lineRenderer.SetPosition(0, startPos);
        lineRenderer.SetPosition(1, endPos);
    }

    private void Update() {
        // The C# remainder keeps its sign, so offset.x cycles through -0.25, -0.5, -0.75 and back
        // to 0, scrolling the texture.
        offset.x = (offset.x - 0.25f) % 1;
        lineRenderer.material.SetTextureOffset("_MainTex", offset);
    }

    public override void Equip() {
        width = 1;
        SetLaserWidth(width);
    }

    public override void Drop() {
        ChargeableLaserPool.Instance.ReturnItem(this);
    }

    public override void Attack() {
        if(Time.time >= coolDown) {
            // Width grows 0.05 per charging call from 1 and stops once it passes 4, after about
            // sixty calls.
            if (width <= 4 && data.ammo > 0) {
                data.ammo--;
                width += 0.05f;
                SetLaserWidth(width);
                charged = true;
            }
            if (charged) {
                startPos = weaponHolder.position + (weaponHolder.Direction * 2.0f);
                endPos = weaponHolder.position + (weaponHolder.Direction * 3.0f);
                SetLaserPositions(startPos, endPos);
            }
        }
    }

    public override void FinishAttack() {
        if (charged) {
            startPos = weaponHolder.position + (weaponHolder.Direction * 2.0f);
            endPos = weaponHolder.position + (weaponHolder.Direction * Data.range);
            SetLaserPositions(startPos, endPos);
            StartCoroutine(FireLaser(0.2f));
            // The cast box is width units square, so a wider charge sweeps a wider path; only the
            // first five hits fit in enemies.
            int hitCount = Physics2D.BoxCastNonAlloc(weaponHolder.position, Utilities.v2_one * width, 0, weaponHolder.Direction, enemies, Data.range, 1 << GameLayers.HitBox.Value);
            for(int i = 0; i < hitCount; ++i) {
                enemy = enemies[i].collider.GetComponent<HitBox>().Owner;
                // Skips the holder's own hit box. Damage is truncated: 10 damage at width 2.5
                // deals 25.
                if(weaponHolder.owner.Index != enemy.Index) {
                    enemy.GetHit((int)(Data.damage * width), weaponHolder.owner);
                }
            }
            coolDown = Time.time + Data.coolDown;
        }
    }

    /// <summary>
    /// Keeps the full beam shown for duration seconds, then restores width 1, collapses the line
    /// and clears charged so the next Attack starts a fresh charge.
    /// </summary>
    private System.Collections.IEnumerator FireLaser(float duration) {
        while (duration > 0) {
            duration -= Time.deltaTime;
            yield return null;
        }
        width = 1;
        SetLaserWidth(width);
        SetLaserPositions(Utilities.v3_one * 500, Utilities.v3_one * 500);
        charged = false;
    }
}
