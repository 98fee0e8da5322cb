using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Экранный fade-эффект при входе в сцену (затемнение с плавным открытием)
/// и при выходе из неё.
/// </summary>
public class ScreenFade : MonoBehaviour
{
    [Header("Настройки")]
    public Image fadePanel;          // чёрная панель Canvas — тащим сюда
    public float fadeDuration = 1f;  // сколько секунд весь fade
    public float startDelay = 0.3f;  // задержка перед началом fade-in

    public bool fadeInOnStart = true;

    private void Start()
    {
        if (fadePanel == null)
        {
            Debug.LogError("[ScreenFade] fadePanel не назначен!");
            return;
        }

        // В начале игры экран чёрный (альфа=1), если он будет открываться; иначе сразу прозрачный
        SetAlpha(fadeInOnStart ? 1f : 0f);

        if (fadeInOnStart)
            StartCoroutine(FadeInRoutine());
    }

    private System.Collections.IEnumerator FadeInRoutine()
    {
        yield return new WaitForSeconds(startDelay);

        float elapsed = 0f;
        while (elapsed < fadeDuration)
        {
            // deltaTime is scaled, so with timeScale 0 the fade never advances.
            elapsed += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, elapsed / fadeDuration);
            SetAlpha(alpha);
            yield return null;
        }

        // Also covers a fadeDuration of 0 or less, when the loop never runs.
        SetAlpha(0f);
    }

    /// <summary>
    /// Запустить fade-out (затемнение). Возвращает корутину для yield return в другой корутине.
    /// </summary>
    public System.Collections.IEnumerator FadeOut(float duration = -1f)
    {
        // Any duration of 0 or less, including the default -1, falls back to fadeDuration.
        float d = duration > 0 ? duration : fadeDuration;
        float elapsed = 0f;
        while (elapsed < d)
        {
            elapsed += Time.deltaTime;
            // Always starts from fully clear rather than the current alpha.
            SetAlpha(Mathf.Lerp(0f, 1f, elapsed / d));
            yield return null;
        }
        SetAlpha(1f);
    }

    private void SetAlpha(float alpha)
    {
        if (fadePanel == null) return;
        Color c = fadePanel.color;
        c.a = alpha;
        fadePanel.color = c;
    }
}
