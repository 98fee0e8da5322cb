/*
 * Player health singleton that drains over time, takes damage and heals. It publishes each change
 * through OnHealthChanged and drives a fill image colored by a gradient. At zero it runs a
 * one-time death: it disables movement, attack, velocity and collider on the same object, triggers
 * the Die animation and raises OnDeath, which the GameManager instance subscribes to in Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class HealthBar : MonoBehaviour
{
    /// <summary>
    /// Pickups and the player light read this field directly. The methods here keep it between 0
    /// and maxHealth.
    /// </summary>
    public float currentHealth;

    [Header("Настройки HP")]
    public float maxHealth = 100f;
    public float drainPerSecond = 5f;

    [Header("Смерть")]
    public float deathDelay = 1.5f;

    [Header("UI")]
    public Image fillImage;
    public Gradient healthGradient;

    [Header("Анимация (опционально, поставь аниматор)")]
    public Animator animator;

    private bool isDead;
    public bool IsDead => isDead;

    // события, чтобы PlayerHealthUI обновлялся сам
    public event System.Action<float, float> OnHealthChanged;
    public event System.Action OnDeath;

    // статическая ссылка на себя
    public static HealthBar Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    private void OnDestroy()
    {
        // The static reference is cleared only if it points here, so a destroyed duplicate cannot
        // null out the live instance.
        if (Instance == this) Instance = null;
    }

    private void Start()
    {
        currentHealth = maxHealth;

        if (animator == null)
            animator = GetComponentInChildren<Animator>();

        UpdateBar();
        OnHealthChanged?.Invoke(currentHealth, maxHealth);

        // подписка GameManager-а на смерть
        GameManager gm = GameManager.Instance;
        // If no GameManager instance exists at Start, the game-over flow is never subscribed.
        if (gm != null)
            OnDeath += gm.OnPlayerDied;
    }

    private void Update()
    {
        if (isDead) return;

        if (currentHealth > 0f)
        {
            // The drain is per second. At 5 per second with 100 max health, a player who takes no
            // damage dies after 20 seconds.
            currentHealth -= drainPerSecond * Time.deltaTime;

            if (currentHealth < 0f)
                currentHealth = 0f;

            UpdateBar();
            OnHealthChanged?.Invoke(currentHealth, maxHealth);

            if (currentHealth <= 0f)
            {
                Die();
            }
        }
    }

    /// <summary>
    /// Returns false only when already dead. True means the damage was applied.
    /// </summary>
    public bool TakeDamage(float amount)
    {
        if (isDead) return false;

        currentHealth -= amount;
        if (currentHealth < 0f)
            currentHealth = 0f;

        UpdateBar();
        OnHealthChanged?.Invoke(currentHealth, maxHealth);

        if (currentHealth <= 0f)
        {
            Die();
        }

        return true;
    }

    // лечение (вызывается хилками и пикапами)
    public void Heal(float amount)
    {
        if (isDead) return;
        // Healing is capped at maxHealth. For example, 90 plus 25 with a max of 100 gives 100.
        currentHealth = Mathf.Min(maxHealth, currentHealth + amount);
        UpdateBar();
        OnHealthChanged?.Invoke(currentHealth, maxHealth);
    }

    private void UpdateBar()
    {
        if (fillImage == null) return;

        // A maxHealth of 0 or less maps to an empty bar instead of dividing by zero.
        float normalized = maxHealth > 0 ? currentHealth / maxHealth : 0;
        fillImage.fillAmount = normalized;
        fillImage.color = healthGradient.Evaluate(normalized);
    }

    private void Die()
    {
        if (isDead) return;
        isDead = true;

        // GetComponent searches only this GameObject, so movement, attack, body and collider are
        // affected only if they share the object with this HealthBar.
        PlayerMovement movement = GetComponent<PlayerMovement>();
        if (movement != null) movement.enabled = false;

        PlayerAttack attack = GetComponent<PlayerAttack>();
        if (attack != null) attack.enabled = false;

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb != null) rb.linearVelocity = Vector2.zero;

        Collider2D col = GetComponent<Collider2D>();
        if (col != null) col.enabled = false;

        if (animator != null)
            animator.SetTrigger("Die");

        // GameManager сам обработает delayBeforeGameOver и покажет панель.
        OnDeath?.Invoke();
    }
}
