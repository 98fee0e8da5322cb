/*
 * Builds the game's three scenes in code. Register adds the menu, game and win builders in that
 * order, so their build indices are 0, 1 and 2, and SceneManager runs the matching builder each
 * time a scene loads. Each builder creates objects, adds components and sets their fields
 * directly. The loader holds back Awake until the builder returns, so scripts wake with these
 * fields already set. The game scene also makes three prefabs: a cookie, a chaser and a boss.
 * Panel, Text and Button are small helpers shared by all three scenes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes in build order, joined from its scripts as the editor's scenes join
/// them. Values are the scripts' defaults unless a scene needs another; art and sound are blank
/// placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>The layer that the axe's enemyLayer hits.</summary>
    public const int EnemyLayer = 6;

    /// <summary>
    /// Program.Open calls this only while the build list is empty, so a second Open does not add
    /// the scenes twice.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddToBuild("MainMenu", MainMenu);
        SceneManager.AddToBuild("SampleScene", Game);
        SceneManager.AddToBuild("win", Win);
    }

    static void MainMenu()
    {
        var menu = new GameObject("Menu").AddComponent<MainMenuController>();
        // Program's click command finds a button by its GameObject name, which Button sets to the
        // label, and invokes the controller method bound here.
        menu.mainPanel = Panel("MainPanel", Button("Play", menu.PlayGame), Button("Controls", menu.ShowControls),
            Button("Quit", menu.QuitGame));
        menu.controlsPanel = Panel("ControlsPanel", Text("WASD / стрелки — ходьба, Space / ЛКМ — удар топором"),
            Button("Back", menu.HideControls));
    }

    static void Win()
    {
        var menu = new GameObject("Menu").AddComponent<MainMenuController>();
        // The win panel is never hidden, so its text and Menu button are listed as soon as the
        // scene loads.
        Panel("WinPanel", Text("Победа!"), Button("Menu", menu.ReturnToMenu));
    }

    static void Game()
    {
        // Program.Screen finds the player by this tag, so only this scene reports player, bar,
        // light, fade, camera, enemies and cookies.
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>();
        var animator = player.AddComponent<Animator>();
        Child(player, "Visual").AddComponent<SpriteRenderer>();
        GameObject axe = Child(player, "Axe");
        axe.AddComponent<CircleCollider2D>().radius = 1.5f;
        var hitbox = axe.AddComponent<AxeHitbox>();
        // enemyLayer is a bitmask, not a layer number: 1 << 6 is 64, which matches objects on
        // layer 6, the layer Enemy gives every enemy prefab.
        hitbox.enemyLayer = 1 << EnemyLayer;
        player.AddComponent<PlayerMovement>();
        var attack = player.AddComponent<PlayerAttack>();
        attack.axeHitbox = hitbox;
        attack.animator = animator;
        attack.audioSource = player.AddComponent<AudioSource>();
        attack.swingSound = new AudioClip { name = "swing" };
        var health = player.AddComponent<HealthBar>();
        player.AddComponent<PlayerHealthLink>().healthBar = health;
        GameObject lamp = Child(player, "Light");
        var playerLight = lamp.AddComponent<PlayerLight>();
        // Program reads the light through GetComponentInChildren<Light2D> on the player, and this
        // is the only Light2D under the player.
        playerLight.playerLight = lamp.AddComponent<Light2D>();
        playerLight.healthScript = health;

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<SmoothCamera>().target = player.transform;

        var gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.gameOverPanel = Panel("GameOverPanel", Text("Игра окончена"),
            Button("Restart", gameManager.RestartGame), Button("Menu", gameManager.ReturnToMenu));
        // Hiding the panel makes its text and buttons inactive in the hierarchy, so
        // FindObjectsOfType skips them and Screen lists neither Restart nor Menu until the panel
        // is shown.
        gameManager.gameOverPanel.SetActive(false);

        health.fillImage = new GameObject("HealthFill").AddComponent<Image>();
        // Read at 0.75, the stub's Evaluate blends the yellow and green keys halfway to (0.5, 1,
        // 0), which Screen prints as #80FF00.
        health.healthGradient = new Gradient
        {
            colorKeys = new[]
            {
                new GradientColorKey(new Color(1f, 0f, 0f), 0f), new GradientColorKey(new Color(1f, 1f, 0f), 0.5f),
                new GradientColorKey(new Color(0f, 1f, 0f), 1f),
            },
        };

        var waves = new GameObject("WaveManager").AddComponent<WaveManager>();
        waves.musicSource = waves.gameObject.AddComponent<AudioSource>();
        waves.defaultMusic = new AudioClip { name = "music" };
        // isPrefab keeps the cookie and everything under it out of messages, physics and searches.
        // Chasers and bosses hold it as their pickupPrefab.
        var cookie = new GameObject("Cookie") { isPrefab = true };
        cookie.AddComponent<CircleCollider2D>().isTrigger = true;
        cookie.AddComponent<HealthPickup>().pickupSound = new AudioClip { name = "crunch" };
        cookie.AddComponent<SpriteRenderer>();
        GameObject chaser = Enemy("Chaser", 1f, cookie);
        GameObject boss = Enemy("Boss", 2f, cookie);
        boss.GetComponent<EnemyHealth>().maxHealth = 100f;
        boss.GetComponent<ChaserEnemy>().damage = 20f;
        boss.GetComponent<KnockbackReceiver>().knockbackResistance = 0.5f;
        waves.waves = new[]
        {
            new WaveData { waveName = "Wave 1", enemyPrefabs = new[] { chaser }, enemyCount = 3 },
            new WaveData { waveName = "Wave 2", enemyPrefabs = new[] { chaser }, enemyCount = 5 },
            new WaveData { waveName = "Boss", isBossWave = true, bossPrefab = boss, waveMusic = new AudioClip { name = "boss" } },
        };

        var waveUI = new GameObject("WaveUI").AddComponent<WaveUI>();
        waveUI.waveManager = waves;
        // The wave texts start empty, and Screen skips empty texts, so they appear only once
        // WaveUI writes to them.
        waveUI.waveText = Text("");
        waveUI.enemiesText = Text("");
        waveUI.bossWarningText = Text("Босс!");

        var fade = new GameObject("ScreenFade").AddComponent<ScreenFade>();
        fade.fadePanel = new GameObject("FadePanel").AddComponent<Image>();
        // Black has alpha 1, so the fade starts fully opaque and Screen reports fade 1.00 until
        // ScreenFade lowers it.
        fade.fadePanel.color = Color.black;
    }

    /// <summary>A chaser prefab on the enemy layer that drops the cookie prefab; size scales its body.</summary>
    static GameObject Enemy(string name, float size, GameObject cookie)
    {
        // With the boss's size of 2, mass is 2, the collider radius is 1 and the visual scale is
        // 2.
        var enemy = new GameObject(name) { isPrefab = true, layer = EnemyLayer };
        enemy.AddComponent<Rigidbody2D>().mass = size;
        enemy.AddComponent<CircleCollider2D>().radius = 0.5f * size;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<ChaserEnemy>();
        enemy.AddComponent<EnemyHealth>();
        enemy.AddComponent<KnockbackReceiver>();
        enemy.AddComponent<EnemyFlash>();
        GameObject visual = Child(enemy, "Visual");
        visual.transform.localScale = Vector3.one * size;
        visual.AddComponent<SpriteRenderer>();
        enemy.AddComponent<DropOnDeath>().pickupPrefab = cookie;
        return enemy;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Parenting each part under the panel is what lets SetActive on the panel hide or show all of
    /// them together.
    /// </summary>
    static GameObject Panel(string name, params Component[] parts)
    {
        var panel = new GameObject(name);
        foreach (Component part in parts)
            part.transform.parent = panel.transform;
        return panel;
    }

    static TextMeshProUGUI Text(string text)
    {
        var label = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Button Button(string label, Action onClick)
    {
        var button = new GameObject(label).AddComponent<Button>();
        button.onClick = onClick;
        return button;
    }
}
