/*
 * Tints every child SpriteRenderer with flashColor for flashDuration seconds through one shared
 * MaterialPropertyBlock. It then clears the block so the renderers fall back to their material
 * values. EnemyHealth calls Flash on non-lethal hits.
 */
using UnityEngine;
using System.Collections;

public class EnemyFlash : MonoBehaviour
{
    [Header("Настройки")]
    public Color flashColor = Color.red;
    public float flashDuration = 0.1f;

    private SpriteRenderer[] renderers;
    private MaterialPropertyBlock mpb;
    private Coroutine flashCoroutine;

    // Кэшируем ID свойства — не вычисляем каждый кадр
    private static readonly int ColorID = Shader.PropertyToID("_Color");

    private void Awake()
    {
        // Renderers are gathered once in Awake, so children added later are not tinted.
        renderers = GetComponentsInChildren<SpriteRenderer>();
        mpb = new MaterialPropertyBlock();
    }

    public void Flash()
    {
        // Restarting cancels a running flash, so rapid hits extend the tint instead of letting an
        // older coroutine clear it early.
        if (flashCoroutine != null)
            StopCoroutine(flashCoroutine);
        flashCoroutine = StartCoroutine(FlashRoutine());
    }

    private IEnumerator FlashRoutine()
    {
        SetColor(flashColor);
        yield return new WaitForSeconds(flashDuration);
        ClearColor();
        flashCoroutine = null;
    }

    private void SetColor(Color color)
    {
        mpb.SetColor(ColorID, color);
        foreach (SpriteRenderer sr in renderers)
            sr.SetPropertyBlock(mpb);
    }

    private void ClearColor()
    {
        mpb.Clear();
        foreach (SpriteRenderer sr in renderers)
            sr.SetPropertyBlock(mpb);
    }
}
