using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : Play
{
    /// <summary>
    /// Counts the chaser's condition lines in text captured by Log; each line is taken as one bite.
    /// </summary>
    static int Bites(string log) => Regex.Matches(log, @"\[Chaser\] Условие прошло").Count;

    [Fact]
    public void ChasersSteerAtThePlayerFaceItAndBiteOncePerCooldown()
    {
        Run("click Play");
        HealthBar health = HealthBar.Instance;
        GameObject far = Spawn(Chaser, 6f, 0f);
        Spawn(Chaser, 0.5f, 0f);
        // Within half a second only the chaser at 0.5 reaches the player, so there is exactly one
        // bite.
        Assert.Equal(1, Bites(Log("wait 0.5")));
        // The far chaser covers about 1.5 units in 0.5 s, going from 6 to about 4.5 toward the
        // player at the origin, which is 3 units a second.
        Assert.InRange(far.transform.position.x, 4.4f, 4.6f);
        // A negative x scale on its visual means it faces left, toward the player.
        Assert.True(far.transform.Find("Visual").localScale.x < 0f);

        float before = health.currentHealth;
        Assert.Equal(1, Bites(Log("wait 1")));
        // Exactly one more bite lands in the next second, and health falls by 15, which the test
        // counts as a second's drain of 5 plus a bite of 10.
        Assert.Equal(5f + 10f, before - health.currentHealth, 2);
    }

    [Fact]
    public void AHitFlashesTheEnemyAndTheKillingHitEndsIt()
    {
        Run("click Play");
        GameObject boss = Spawn(Boss, 1.5f, 0f), chaser = Spawn(Chaser, -1f, 0f);
        var health = chaser.GetComponent<EnemyHealth>();
        int deaths = 0;
        health.OnDeath += () => deaths++;
        var block = new MaterialPropertyBlock();

        // A single swing reaches both enemies: the boss survives it, and the chaser dies from it.
        Run("attack", "wait 0.2");
        boss.GetComponentInChildren<SpriteRenderer>().GetPropertyBlock(block);
        // 0.2 s after the attack, the boss that was hit shows red through its sprite's property
        // block.
        Assert.Equal(Color.red, block.GetColor(Shader.PropertyToID("_Color")));
        Run("wait 0.15");
        boss.GetComponentInChildren<SpriteRenderer>().GetPropertyBlock(block);
        // By 0.35 s the flash is over, and the block is cleared to empty instead of being set back
        // to a colour.
        Assert.True(block.isEmpty);

        Assert.False(chaser.GetComponent<ChaserEnemy>().enabled);
        Assert.All(chaser.GetComponentsInChildren<Collider2D>(), c => Assert.False(c.enabled));
        Assert.True(chaser.GetComponent<Animator>().GetBool("Die"));
        // A hit on an enemy that is already dead has no effect: there is no flash and OnDeath does
        // not fire a second time.
        health.TakeDamage(25f);
        chaser.GetComponentInChildren<SpriteRenderer>().GetPropertyBlock(block);
        Assert.True(block.isEmpty);
        Assert.Equal(1, deaths);
        // The body is still there 1.55 s after the attack and has been destroyed by 1.85 s.
        Run("wait 1.2");
        Assert.True(chaser != null);
        Run("wait 0.3");
        Assert.True(chaser == null);
    }

    [Fact]
    public void AHitPushesTheEnemyAwayAndStopsItsSteeringForAWhile()
    {
        Run("click Play");
        GameObject light = Spawn(Chaser, 1.5f, 0f), heavy = Spawn(Chaser, -1.5f, 0f);
        // With 100 health each, both chasers survive the 25-damage swing, so the test sees only
        // the push.
        light.GetComponent<EnemyHealth>().maxHealth = heavy.GetComponent<EnemyHealth>().maxHealth = 100f;
        heavy.GetComponent<KnockbackReceiver>().knockbackResistance = 0.5f;
        var knockback = light.GetComponent<KnockbackReceiver>();
        var body = light.GetComponent<Rigidbody2D>();

        // Both came at 3 units a second; the push of 8 (4 against resistance 0.5) turns them.
        Run("attack", "wait 0.2");
        Assert.True(knockback.IsKnockedBack);
        // The light chaser on the right moves at −3, and a push of 8 gives +5; the heavy chaser on
        // the left moves at +3, and a push of 4 gives −1.
        Assert.Equal(5f, body.linearVelocity.x, 3);
        Assert.Equal(-1f, heavy.GetComponent<Rigidbody2D>().linearVelocity.x, 3);
        Run("wait 0.25");
        Assert.False(knockback.IsKnockedBack);
        // By 0.45 s after the attack the knockback is over, and steering turns the light chaser
        // back toward negative x.
        Assert.True(body.linearVelocity.x < 0f);

        // A push from the chaser's own position has no direction, and in that case the test
        // expects a push with upward y.
        knockback.ApplyKnockback(body.position);
        Assert.True(body.linearVelocity.y > 0f);
    }

    [Fact]
    public void ADyingEnemyScattersCookiesByChance()
    {
        Run("click Play");
        GameObject lucky = Spawn(Chaser, 5f, 0f), unlucky = Spawn(Chaser, -5f, 0f);
        var drop = lucky.GetComponent<DropOnDeath>();
        (drop.minDrop, drop.maxDrop) = (2, 3);
        // With a chance of 0, this chaser never drops anything.
        unlucky.GetComponent<DropOnDeath>().dropChance = 0f;
        Run("wait 0.05");
        Vector2 at = lucky.transform.position;
        lucky.GetComponent<EnemyHealth>().TakeDamage(25f);
        unlucky.GetComponent<EnemyHealth>().TakeDamage(25f);
        HealthPickup[] cookies = Object.FindObjectsOfType<HealthPickup>();
        // Play seeds Random, so the drop roll gives the same result on every run; all the cookies
        // found come from the lucky chaser.
        Assert.InRange(cookies.Length, 2, 3);
        // Every cookie lands within 0.5 of the spot where the chaser died.
        Assert.All(cookies, c => Assert.InRange(((Vector2)c.transform.position - at).magnitude, 0f, 0.5f));
    }

    [Fact]
    public void ACookieBobsAndHealsOnTouchButStaysAtFullHealth()
    {
        Run("click Play");
        HealthBar health = HealthBar.Instance;
        // Drain is switched off so the health numbers stay exact: 100, then 60 after the damage.
        health.drainPerSecond = 0f;
        health.Heal(100f);
        health.TakeDamage(40f);
        GameObject cookie = Chaser.GetComponent<DropOnDeath>().pickupPrefab;
        AudioClip crunch = cookie.GetComponent<HealthPickup>().pickupSound;

        GameObject first = Spawn(cookie, 0.5f, 0f);
        Run("wait 0.05");
        // The cookie at 0.5 touches the player, heals 60 + 25 = 85, plays its crunch once and is
        // destroyed.
        Assert.Equal((85f, 1), (health.currentHealth, crunch.timesPlayed));
        Assert.True(first == null);
        Spawn(cookie, 0.5f, 0f);
        Run("wait 0.05");
        // A second cookie would bring health to 110, but it stops at 100.
        Assert.Equal(100f, health.currentHealth);

        GameObject left = Spawn(cookie, -0.5f, 0f);
        Run("wait 0.1");
        Assert.True(left != null);
        // At full health, a cookie that touches the player stays in place and plays no sound.
        Assert.Equal((100f, 2), (health.currentHealth, crunch.timesPlayed));
        // Heights are sampled every 0.1 s for 3.2 s; the cookie bobs about 0.1 above and below its
        // spawn height of 0, and x does not change.
        float[] heights = Enumerable.Range(0, 32).Select(i => { Run("wait 0.1"); return left.transform.position.y; }).ToArray();
        Assert.Equal(-0.5f, left.transform.position.x);
        Assert.InRange(heights.Min(), -0.1f, -0.09f);
        Assert.InRange(heights.Max(), 0.09f, 0.1f);
    }
}
