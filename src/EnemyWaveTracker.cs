using UnityEngine;

/// <summary>
/// Вешать на каждого заспавненного врага. Сообщает WaveManager когда он умирает.
/// </summary>
public class EnemyWaveTracker : MonoBehaviour
{
    public WaveManager manager;

    /// <summary>
    /// Ensures the manager hears about this enemy at most once, whether through OnDeath or
    /// destruction.
    /// </summary>
    private bool reported = false; // защита от двойного вызова

    private void Start()
    {
        EnemyHealth health = GetComponent<EnemyHealth>();
        if (health != null)
            health.OnDeath += ReportDeath;
    }

    public void ReportDeath()
    {
        if (reported) return;
        reported = true;

        if (manager != null)
            manager.OnEnemyDied(gameObject);
    }

    /// <summary>
    /// Covers enemies destroyed without OnDeath firing.
    /// </summary>
    private void OnDestroy()
    {
        if (!reported && manager != null)
            manager.OnEnemyDied(gameObject);
    }
}
