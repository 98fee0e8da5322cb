/*
 * Tracks an enemy's hit points. Each non-lethal hit triggers a flash. The lethal hit runs a
 * one-time death: it stops the chaser and the body, disables every child collider, fires the Die
 * animator trigger and OnDeath, then optionally destroys the object after deathDuration.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [Header("HP")]
    public float maxHealth = 20f;

    [Header("Смерть")]
    public float deathDuration = 1.5f;
    public bool destroyAfterDeath = true;

    private float currentHealth;
    private Animator animator;
    private Collider2D[] colliders;
    private Rigidbody2D rb;
    private ChaserEnemy chaser;

    public event System.Action OnDeath;

    private void Start()
    {
        currentHealth = maxHealth;
        animator = GetComponentInChildren<Animator>();
        colliders = GetComponentsInChildren<Collider2D>();
        rb = GetComponent<Rigidbody2D>();
        chaser = GetComponent<ChaserEnemy>();
    }

    public void TakeDamage(float amount)
    {
        // Damage after death is ignored, so overkill hits cannot run Die again.
        if (isDead) return;

        currentHealth -= amount;

        // Exactly zero health counts as death. With maxHealth 20, a 25-damage hit leaves -5 and
        // kills the enemy.
        if (currentHealth > 0f)
        {
            GetComponent<EnemyFlash>()?.Flash();
            return;
        }

        Die();
    }

    private bool isDead;

    private void Die()
    {
        if (isDead) return; // защита от двойной смерти
        isDead = true;

        if (chaser != null) chaser.enabled = false;

        if (rb != null)
            rb.linearVelocity = Vector2.zero;

        // Disabled colliders stop further hitbox triggers and physical contact with the dead body.
        foreach (Collider2D col in colliders)
            col.enabled = false;

        if (animator != null)
            animator.SetTrigger("Die");

        // Listeners such as DropOnDeath run before the delayed destroy.
        OnDeath?.Invoke();

        if (destroyAfterDeath)
            Destroy(gameObject, deathDuration);
    }
}
