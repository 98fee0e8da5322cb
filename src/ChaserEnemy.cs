/*
 * Enemy that steers its Rigidbody2D straight at the object tagged Player on every physics step,
 * pausing while a KnockbackReceiver reports knockback. It mirrors its visual child toward the
 * movement direction. While touching a Player-tagged collider, it damages the HealthBar linked
 * through that collider's PlayerHealthLink, at most once per damageCooldown seconds.
 */
using UnityEngine;

public class ChaserEnemy : MonoBehaviour
{
    public float moveSpeed = 3f;
    public float damage = 10f;
    public float damageCooldown = 1f;

    [Header("Ссылки")]
    public Transform visualRoot;                 // визуал врага для разворота

    private Transform player;
    private Rigidbody2D rb;
    private float nextDamageTime;
    private KnockbackReceiver knockback;

    // поворот спрайта по направлению движения по X
    private void FlipTo(float directionX)
    {
        if (visualRoot == null) return;
        // A zero X direction leaves the facing unchanged, so standing directly above or below the
        // player does not flip the sprite.
        if (Mathf.Approximately(directionX, 0f)) return;

        Vector3 scale = visualRoot.localScale;
        // This keeps the scale magnitude and sets only its sign. For example, scale.x of 1.5 while
        // moving left becomes -1.5.
        scale.x = Mathf.Abs(scale.x) * (directionX > 0f ? 1f : -1f);
        visualRoot.localScale = scale;
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        knockback = GetComponent<KnockbackReceiver>();

        // The player is looked up only once. If none exists at Start, FixedUpdate returns early
        // every step and the enemy never steers.
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null)
        {
            player = playerObj.transform;
        }

        if (visualRoot == null)                                 // ← fallback
        {
            Transform v = transform.Find("Visual");
            if (v != null) visualRoot = v;
        }
    }

    private void FixedUpdate()
    {
        if (player == null) return;
        // Skipping the velocity write lets the impulse from ApplyKnockback play out instead of
        // being overwritten.
        if (knockback != null && knockback.IsKnockedBack) return;

        Vector2 direction = (Vector2)player.position - rb.position;
        FlipTo(direction.x);                                    // ← разворот по направлению X

        // Speed is constant at any distance. At zero distance the normalized direction is zero, so
        // the enemy stops.
        rb.linearVelocity = direction.normalized * moveSpeed;
    }

    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.collider.CompareTag("Player") && Time.time >= nextDamageTime)
        {
            Debug.Log("[Chaser] Условие прошло, наношу урон");

            PlayerHealthLink link = col.collider.GetComponent<PlayerHealthLink>();
            if (link != null && link.healthBar != null)
            {
                link.healthBar.TakeDamage(damage);
            }
            else
            {
                Debug.LogError("[Chaser] Не найден PlayerHealthLink или healthBar не назначен!");
            }

            // The cooldown advances even when no health link was found.
            nextDamageTime = Time.time + damageCooldown;
        }
    }
}
