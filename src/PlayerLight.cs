using UnityEngine;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Dims the light and shrinks its radius linearly with player health, every frame.
/// </summary>
public class PlayerLight : MonoBehaviour
{
    [Header("Ссылки")]
    public Light2D playerLight;     // Наш 2D-фонарик (Point Light 2D)
    public HealthBar healthScript;  // Ссылка на скрипт здоровья игрока

    [Header("Настройки яркости (Intensity)")]
    public float maxIntensity = 1.5f; // Максимальная яркость (при 100% HP)
    public float minIntensity = 0.2f; // Минимальная яркость (при 0% HP)

    [Header("Настройки радиуса (Outer Radius)")]
    public float maxRadius = 5f;      // Максимальный радиус (при 100% HP)
    public float minRadius = 1f;      // Минимальный радиус (тлеющие уголечки)

    void Update()
    {
        if (playerLight == null || healthScript == null) return;

        // 1. Получаем текущий процент здоровья (от 0.0 до 1.0)
        float healthPercent = healthScript.currentHealth / healthScript.maxHealth;

        // Ограничиваем на всякий случай, чтобы значение не вышло за 0..1
        healthPercent = Mathf.Clamp01(healthPercent);

        // 2. Меняем яркость (Intensity)
        // Lerp плавно считает значение между двумя точками по формуле:
        // (Меняется от) + ((Куда меняется) - (Меняется от)) * (Процент)
        playerLight.intensity = Mathf.Lerp(minIntensity, maxIntensity, healthPercent);

        // 3. Меняем радиус освещения (конус)
        playerLight.pointLightOuterRadius = Mathf.Lerp(minRadius, maxRadius, healthPercent);
    }
}
