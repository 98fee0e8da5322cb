/*
 * Subscribes to the EnemyHealth death event on the same object. When it fires, this spawns a
 * random number of pickup prefabs scattered in a circle around the enemy, subject to a drop
 * chance.
 */
using UnityEngine;

public class DropOnDeath : MonoBehaviour
{
    [Header("Дроп")]
    public GameObject pickupPrefab;      // prefab печеньки
    [Range(0f, 1f)] public float dropChance = 1f;  // 0-1, шанс дропа (1 = всегда)
    public int minDrop = 1;
    public int maxDrop = 1;

    [Header("Разброс")]
    public float scatterRadius = 0.5f;   // рассыпаем дроп вокруг врага

    private EnemyHealth enemyHealth;

    private void Start()
    {
        enemyHealth = GetComponent<EnemyHealth>();
        if (enemyHealth == null)
        {
            Debug.LogError("[DropOnDeath] На " + name + " нет EnemyHealth!");
            return;
        }

        enemyHealth.OnDeath += HandleDeath;
    }

    private void OnDestroy()
    {
        if (enemyHealth != null)
            enemyHealth.OnDeath -= HandleDeath;
    }

    private void HandleDeath()
    {
        // With no prefab there is no drop. With dropChance 1 the later roll never skips, because
        // Random.value is at most 1.
        if (pickupPrefab == null) return;

        // Шанс дропа
        if (Random.value > dropChance) return;

        // Сколько дропнуть
        int count = Random.Range(minDrop, maxDrop + 1);

        // Integer Random.Range excludes its upper bound, hence maxDrop + 1. For example, minDrop 1
        // and maxDrop 3 yield 1 to 3 pickups.
        for (int i = 0; i < count; i++)
        {
            // Each pickup gets its own point inside a circle of radius scatterRadius around the
            // enemy.
            Vector2 offset = Random.insideUnitCircle * scatterRadius;
            Vector2 spawnPos = (Vector2)transform.position + offset;

            Instantiate(pickupPrefab, spawnPos, Quaternion.identity);
        }
    }
}
