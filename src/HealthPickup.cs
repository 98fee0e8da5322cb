/*
 * Collectible that bobs and optionally spins until a collider whose root is tagged Player enters
 * its trigger. It then heals the HealthBar singleton, plays an optional sound at its position and
 * destroys itself. A player at full health leaves it in place.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    [Header("Лечение")]
    public float healAmount = 25f;
    public float rotateSpeed;

    [Header("Визуал (опционально)")]
    public float bobAmplitude = 0.1f;
    public float bobSpeed = 2f;
    [Header("Звук (опционально)")]
    public AudioClip pickupSound;

    private Vector3 startPos;
    private HealthBar playerHealth;

    // ← ФЛАГ: защита от двойного подбора
    private bool collected = false;

    private void Start()
    {
        startPos = transform.position;

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            playerHealth = player.GetComponent<HealthBar>();
        }
    }

    private void Update()
    {
        if (collected) return;   // чтобы не летать уже подобранной

        if (bobAmplitude > 0f)
        {
            float yOffset = Mathf.Sin(Time.time * bobSpeed) * bobAmplitude;
            // Position is set absolutely from startPos, so bobbing never drifts. An amplitude of
            // 0.1 moves it from 0.1 below to 0.1 above.
            transform.position = startPos + new Vector3(0, yOffset, 0);
        }

        if (rotateSpeed > 0f)
            transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (collected) return;

        // Простая проверка: корень коллайдера — это игрок
        if (!other.transform.root.CompareTag("Player")) return;

        // This heals the singleton, not the object that entered the trigger.
        HealthBar player = HealthBar.Instance;
        if (player == null)
        {
            Debug.LogError("[Pickup] HealthBar.Instance = null!");
            return;
        }

        // Returning here leaves collected false, so the pickup can still heal after the player
        // takes damage and enters again.
        if (player.currentHealth >= player.maxHealth)
        {
            return;
        }

        player.Heal(healAmount);

        collected = true;

        if (pickupSound != null)
            AudioSource.PlayClipAtPoint(pickupSound, transform.position);

        Destroy(gameObject);
    }
}
