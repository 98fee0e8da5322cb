/*
 * Turns a left click or Space press into a timed attack coroutine. It plays the sound and
 * animation, pauses for windup, enables the axe hitbox for activeTime, disables it, then pauses
 * for recovery. A new attack needs both the cooldown to have passed and the previous routine to
 * have finished.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    [Header("Ссылки")]
    public AxeHitbox axeHitbox;
    public Animator animator;

    [Header("Атака")]
    public float attackCooldown = 0.6f;
    public float windupTime = 0.15f;
    public float activeTime = 0.15f;
    public float recoveryTime = 0.1f;

    [Header("Звук")]
    public AudioSource audioSource;
    public AudioClip swingSound;
    [Range(0f, 1f)] public float swingVolume = 0.8f;
    public float swingPitchRandom = 0.1f;

    private float nextAttackTime;
    private bool isAttacking;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            // With the defaults, the routine lasts 0.4 seconds and the cooldown 0.6, so the
            // cooldown is the tighter limit.
            if (Time.time >= nextAttackTime && !isAttacking)
            {
                StartCoroutine(AttackRoutine());
            }
        }
    }

    private System.Collections.IEnumerator AttackRoutine()
    {
        isAttacking = true;
        // The cooldown counts from the start of the swing, not from its end.
        nextAttackTime = Time.time + attackCooldown;

        PlaySwingSound();

        if (animator != null)
            animator.SetTrigger("Attack");

        yield return new WaitForSeconds(windupTime);

        if (axeHitbox != null)
            axeHitbox.EnableHitbox();

        yield return new WaitForSeconds(activeTime);

        if (axeHitbox != null)
            axeHitbox.DisableHitbox();

        yield return new WaitForSeconds(recoveryTime);

        isAttacking = false;
    }

    private void PlaySwingSound()
    {
        if (audioSource == null || swingSound == null) return;

        // Лёгкая случайная высота тона — живой звук
        audioSource.pitch = 1f + Random.Range(-swingPitchRandom, swingPitchRandom);
        // Pitch is set on the shared source, so it stays for anything that source plays
        // afterwards. A range of 0.1 gives a pitch from 0.9 to 1.1.
        audioSource.PlayOneShot(swingSound, swingVolume);
    }
}
