using UnityEngine;

/// <summary>
/// Плавное следование камеры за игроком без жёсткой привязки.
/// Использует SmoothDamp для инертного движения.
/// Добавляет look-ahead по направлению движения.
/// </summary>
public class SmoothCamera : MonoBehaviour
{
    [Header("Цель")]
    public Transform target;

    [Header("Следование")]
    public float smoothTime = 0.15f;      // время «догонялки» (чем больше — тем медленнее/инертнее)
    /// <summary>
    /// z of -10 keeps the camera in front of the 2D scene plane.
    /// </summary>
    public Vector3 offset = new Vector3(0f, 0f, -10f);

    [Header("Look-ahead")]
    public float lookAheadDistance = 2f;  // насколько вперёд смотреть
    public float lookAheadSmoothing = 0.3f;

    private Vector3 velocity = Vector3.zero;
    private Vector3 currentLookAhead = Vector3.zero;
    private Vector3 playerLastPos;

    /// <summary>
    /// Seeding the last position keeps the first frame's delta from being measured from the origin.
    /// </summary>
    private void Start()
    {
        if (target != null)
            playerLastPos = target.position;
    }

    /// <summary>
    /// LateUpdate, so the target has already moved this frame.
    /// </summary>
    private void LateUpdate()
    {
        if (target == null) return;

        // Направление движения игрока
        Vector3 playerDelta = target.position - playerLastPos;
        playerLastPos = target.position;

        Vector3 desiredLookAhead = Vector3.zero;
        // 0.0001 squared is 0.01 units per frame. Slower movement counts as standing still, and
        // the look-ahead eases back to zero.
        if (playerDelta.sqrMagnitude > 0.0001f)
        {
            // Only the direction is used. The look-ahead length is lookAheadDistance regardless of
            // speed.
            desiredLookAhead = playerDelta.normalized * lookAheadDistance;
        }

        // Сглаживаем look-ahead — без рывков
        currentLookAhead = Vector3.Lerp(
            currentLookAhead,
            desiredLookAhead,
            lookAheadSmoothing * Time.deltaTime
        );

        // Целевая позиция
        Vector3 targetPosition = target.position + offset + currentLookAhead;

        // Плавное движение SmoothDamp (критически демпфированный параметр)
        transform.position = Vector3.SmoothDamp(
            transform.position,
            targetPosition,
            ref velocity,
            smoothTime
        );
    }
}
