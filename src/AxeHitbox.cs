/*
 * Trigger hitbox that the attack code arms and disarms. While it is enabled, each collider on an
 * enemy layer that it touches takes damage and knockback at most once per perEnemyCooldown
 * seconds. Hit times are tracked per collider and reset on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class AxeHitbox : MonoBehaviour
{
    [Header("Урон")]
    public float damage = 25f;

    [Header("Кулдаун на врага")]
    public float perEnemyCooldown = 0.5f;

    public LayerMask enemyLayer;

    /// <summary>
    /// Last hit time for each collider. EnableHitbox clears it, so every new swing can hit each
    /// enemy at once.
    /// </summary>
    private readonly Dictionary<Collider2D, float> lastHitTime = new();
    private Collider2D hitboxCollider;

    private void Awake()
    {
        hitboxCollider = GetComponent<Collider2D>();
        // The hitbox starts disabled, so nothing is hit until EnableHitbox is called.
        hitboxCollider.isTrigger = true;
        hitboxCollider.enabled = false;
    }

    public void EnableHitbox()
    {
        lastHitTime.Clear();
        hitboxCollider.enabled = true;
    }

    public void DisableHitbox()
    {
        hitboxCollider.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        TryHit(other);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        TryHit(other);
    }

    private void TryHit(Collider2D other)
    {
        // This is a layer mask test. For example, layer 8 gives bit 256, which must be set in
        // enemyLayer.
        if (((1 << other.gameObject.layer) & enemyLayer) == 0)
            return;

        if (lastHitTime.TryGetValue(other, out float lastTime))
        {
            // With a cooldown of 0.5, a collider hit at time 2.0 is skipped by OnTriggerStay2D
            // until time 2.5.
            if (Time.time < lastTime + perEnemyCooldown)
                return;
        }

        // The time is recorded before damage, so a collider without EnemyHealth still counts
        // toward the cooldown.
        lastHitTime[other] = Time.time;

        EnemyHealth health = other.GetComponent<EnemyHealth>();
        if (health != null)
            health.TakeDamage(damage);

        KnockbackReceiver knockback = other.GetComponentInParent<KnockbackReceiver>();
        if (knockback != null)
        {
            // Knockback pushes away from the root of this object's hierarchy, not from the hitbox
            // itself.
            Vector2 playerPos = transform.root.position;
            knockback.ApplyKnockback(playerPos);
        }

        // Не отключаем хитбокс — позволяем повторные удары по времени атаки
    }
}
