/*
 * Starts a run from the menu, then drives the player with move, attack and wait commands. It reads
 * back position, velocity, facing, animator flags, the axe hitbox and swing sound, the health bar
 * and its events, the light, and the camera.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

public class PlayerTests : Play
{
    [Fact]
    public void WalksAtMoveSpeedFacingTheWayItWalks()
    {
        Run("click Play", "move 1 0", "wait 1");
        Transform visual = Player.transform.Find("Visual");
        var body = Player.GetComponent<Rigidbody2D>();
        var animator = Player.GetComponent<Animator>();
        // Walking at speed 5 for one second takes the player to about x = 5.
        Assert.InRange(Player.transform.position.x, 4.9f, 5.2f);
        Assert.True(animator.GetBool("isRunning"));
        Assert.True(visual.localScale.x > 0f);

        Run("move -1 1", "wait 0.1");
        // Diagonal input of length √2 still gives a speed of 5.
        Assert.Equal(5f, body.linearVelocity.magnitude, 3);
        Assert.True(visual.localScale.x < 0f);
        // Moving straight down keeps the last facing.
        Run("move 0 -1");
        Assert.True(visual.localScale.x < 0f);
        Run("move 0 0", "wait 0.1");
        Assert.False(animator.GetBool("isRunning"));
        // With zero input the player stops dead and the running flag clears.
        Assert.Equal(Vector2.zero, body.linearVelocity);
    }

    [Fact]
    public void ASwingWindsUpHitsEachEnemyOnceAndWaitsForItsCooldown()
    {
        Run("click Play");
        GameObject boss = Spawn(Boss, 1.5f, 0f), chaser = Spawn(Chaser, -1f, 0f), stray = Spawn(Chaser, 0f, 1f);
        // Setting the stray's layer to 0 keeps the swing from hitting it.
        stray.layer = 0;
        var attack = Player.GetComponent<PlayerAttack>();
        var axe = attack.axeHitbox.GetComponent<Collider2D>();

        Run("attack", "wait 0.1");
        Assert.Equal(1, attack.swingSound.timesPlayed);
        Assert.True(attack.animator.GetBool("Attack"));
        // The sound and the Attack flag come at once, but the hitbox turns on only between 0.1 and
        // 0.2 s after the attack.
        Assert.False(axe.enabled);
        Run("wait 0.1");
        Assert.True(axe.enabled);
        // A second attack 0.4 s after the first falls within the cooldown: no sound plays and the
        // hitbox stays off.
        Run("wait 0.2", "attack");
        Assert.False(axe.enabled);
        Assert.Equal(1, attack.swingSound.timesPlayed);
        // One 25-damage hit kills the chaser.
        Assert.False(chaser.GetComponent<ChaserEnemy>().enabled);
        Assert.True(stray.GetComponent<ChaserEnemy>().enabled);

        // The boss has 100 health against the axe's 25: only the fourth swing kills it.
        for (int swing = 2; swing <= 4; swing++)
        {
            Assert.True(boss.GetComponent<ChaserEnemy>().enabled);
            // Each round waits out the cooldown, swings, then waits for the hit to land.
            Run("wait 0.3", "attack", "wait 0.3");
        }
        Assert.False(boss.GetComponent<ChaserEnemy>().enabled);
        Assert.Equal(4, attack.swingSound.timesPlayed);
    }

    [Fact]
    public void HealthDrainsShowsOnTheBarAndStopsThePlayerAtZero()
    {
        Run("click Play");
        HealthBar health = HealthBar.Instance;
        int changes = 0, deaths = 0;
        health.OnHealthChanged += (current, max) => changes++;
        health.OnDeath += () => deaths++;
        Run("wait 1");
        // There are 60 change events in one second, and a drain of about 5 a second brings health
        // from 100 to about 95.
        Assert.Equal(60, changes);
        Assert.InRange(health.currentHealth, 94.8f, 95.1f);
        float fill = health.fillImage.fillAmount;
        Assert.Equal(health.currentHealth / 100f, fill, 4);
        // The fill equals health over 100, and its colour is the gradient sampled at that fill.
        Assert.Equal(health.healthGradient.Evaluate(fill), health.fillImage.color);

        health.Heal(50f);
        Assert.Equal(100f, health.currentHealth);
        // TakeDamage returns true for the killing hit, and health is clamped at 0.
        Assert.True(health.TakeDamage(150f));
        Assert.Equal(0f, health.currentHealth);
        Assert.False(Player.GetComponent<PlayerMovement>().enabled);
        Assert.False(Player.GetComponent<PlayerAttack>().enabled);
        Assert.False(Player.GetComponent<Collider2D>().enabled);
        Assert.True(Player.GetComponent<Animator>().GetBool("Die"));
        // After death, damage returns false, healing does nothing, movement has no effect and
        // OnDeath has fired only once.
        Assert.False(health.TakeDamage(10f));
        health.Heal(10f);
        Run("move 1 0", "wait 0.5");
        Assert.Equal((0f, 1), (health.currentHealth, deaths));
        Assert.Equal(0f, Player.transform.position.x);
    }

    [Fact]
    public void TheLightDimsAndShrinksWithHealth()
    {
        Run("click Play");
        var light = Player.GetComponentInChildren<Light2D>();
        HealthBar.Instance.TakeDamage(60f);
        Run("wait 0.1");
        float share = HealthBar.Instance.currentHealth / 100f;
        // At about 40 health the share is 0.4, giving an intensity of 0.2 + 1.3 × 0.4 = 0.72 and a
        // radius of 1 + 4 × 0.4 = 2.6.
        Assert.Equal(0.2f + 1.3f * share, light.intensity, 4);
        Assert.Equal(1f + 4f * share, light.pointLightOuterRadius, 4);
        HealthBar.Instance.TakeDamage(100f);
        Run("wait 0.1");
        // At zero health the light sits at its floor values of 0.2 and 1.
        Assert.Equal((0.2f, 1f), (light.intensity, light.pointLightOuterRadius));
    }

    [Fact]
    public void TheCameraFollowsSmoothlyAndLooksAhead()
    {
        Run("click Play", "move 1 0", "wait 0.1");
        Transform camera = Camera.main.transform;
        // After 0.1 s the camera lags behind the player, somewhere between the origin and the
        // player.
        Assert.InRange(camera.position.x, 0.01f, Player.transform.position.x - 0.01f);
        Run("wait 3");
        // After 3 s of walking right the camera is ahead of the player, while y stays at 0 and z
        // at −10.
        Assert.True(camera.position.x > Player.transform.position.x);
        Assert.Equal((0f, -10f), (camera.position.y, camera.position.z));
    }
}
