/*
 * Pushes its Rigidbody2D away from a source point with an impulse and exposes a timed
 * IsKnockedBack flag. ChaserEnemy checks this flag to pause its steering until FixedUpdate counts
 * the timer down.
 */
using UnityEngine;

/// <summary>
/// Вешать на Enemy (на корневой GameObject с Rigidbody2D).
/// Реагирует на отбрасывание.
/// </summary>
public class KnockbackReceiver : MonoBehaviour
{
    [Header("Отбрасывание")]
    public float knockbackForce = 8f;
    public float knockbackDuration = 0.2f;
    public float knockbackResistance = 0f;  // 0-1, дебафф вражин

    private Rigidbody2D rb;
    private float knockbackTimer;

    public bool IsKnockedBack => knockbackTimer > 0f;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        if (rb == null)
            Debug.LogError("[KnockbackReceiver] На " + name + " нет Rigidbody2D!");
    }

    public void ApplyKnockback(Vector2 sourcePosition)
    {
        if (rb == null) return;

        // Направление — от источника до врага
        Vector2 direction = (rb.position - sourcePosition).normalized;
        // A source exactly at the body position normalizes to a zero vector, which is why the
        // upward fallback is needed.
        if (direction == Vector2.zero) direction = Vector2.up; // запасной вариант

        // Учитываем сопротивление
        float effectiveForce = knockbackForce * (1f - Mathf.Clamp01(knockbackResistance));

        // Resistance is clamped to 0..1. A force of 8 with resistance 0.25 gives an impulse of 6,
        // and resistance 1 gives none but still starts the timer.
        rb.AddForce(direction * effectiveForce, ForceMode2D.Impulse);
        // A new knockback restarts the timer instead of adding to it.
        knockbackTimer = knockbackDuration;
    }

    private void FixedUpdate()
    {
        if (knockbackTimer > 0f)
            knockbackTimer -= Time.fixedDeltaTime;
    }
}
