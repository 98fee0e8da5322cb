/*
 * Plays whole runs through the game's commands: game over and restart, wave spawning and music,
 * winning after the last wave or a boss, the wave line on the HUD, and the screen fade. Replace
 * swaps the scene's wave manager for a new one holding the given waves, copies over its default
 * music and points the wave HUD at it, so a test can build a short game. KillAllAndWin then checks
 * the two-second wait before the win scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : Play
{
    /// <summary>Puts a manager of these waves in place of the scene's, without its enemies.</summary>
    static WaveManager Replace(params WaveData[] waves)
    {
        WaveManager old = Find<WaveManager>();
        // Chasers that are already spawned are destroyed along with the old manager, so only
        // enemies from the new waves remain.
        foreach (ChaserEnemy enemy in Object.FindObjectsOfType<ChaserEnemy>())
            Object.Destroy(enemy.gameObject);
        Object.Destroy(old.gameObject);
        var manager = new GameObject("Waves").AddComponent<WaveManager>();
        manager.waves = waves;
        // A bare GameObject has no music source, so the new manager gets one of its own.
        manager.musicSource = manager.gameObject.AddComponent<AudioSource>();
        manager.defaultMusic = old.defaultMusic;
        // Without this step the HUD would keep reading the destroyed manager.
        Find<WaveUI>().waveManager = manager;
        return manager;
    }

    /// <summary>Kills the enemies left and sees the win scene load delayBeforeWin (2 s) later.</summary>
    static void KillAllAndWin()
    {
        KillAll();
        // The game scene is still showing 1.9 s after the kills, and the win scene has loaded by
        // 2.1 s.
        Assert.StartsWith("SampleScene", Run("wait 1.9"));
        Assert.StartsWith("win", Run("wait 0.2"));
    }

    static WaveData Chasers(int count) => new WaveData { enemyPrefabs = new[] { Chaser }, enemyCount = count };

    [Fact]
    public void GameOverComesAfterItsWaitStopsTimeAndWorksAgainAfterRestart()
    {
        Run("click Play");
        GameManager first = GameManager.Instance;
        HealthBar.Instance.TakeDamage(100f);
        // Game over appears between 1.4 and 1.6 s after the death, and time keeps running until
        // then.
        Assert.DoesNotContain("Игра окончена", Run("wait 1.4"));
        Assert.Equal(1f, Time.timeScale);
        string screen = Run("wait 0.2");
        Assert.Contains("| Игра окончена |", screen);
        Assert.EndsWith("buttons: Restart Menu", screen);
        Assert.Equal(0f, Time.timeScale);
        // Game over sets timeScale to 0, so a wait leaves Time.time unchanged.
        float frozen = Time.time;
        Run("wait 1");
        Assert.Equal(frozen, Time.time);

        // Restart reloads the scene with timeScale back at 1; the old GameManager is gone and a
        // new instance is in its place.
        Assert.StartsWith("SampleScene", Run("click Restart"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(first == null);
        HealthBar.Instance.TakeDamage(100f);
        // Game over works again after the restart, so nothing left from the first run blocks it.
        Assert.Contains("Игра окончена", Run("wait 1.6"));
        Assert.StartsWith("MainMenu", Run("click Menu"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WavesSpawnAroundThePlayerInTurnUntilTheBossFalls()
    {
        Run("click Play");
        // With drain switched off, the player lives through every wave.
        HealthBar.Instance.drainPerSecond = 0f;
        WaveManager waves = Find<WaveManager>();
        Assert.Same(waves.defaultMusic, waves.musicSource.clip);
        Assert.True(waves.musicSource.isPlaying);
        Vector2 spawned = Find<ChaserEnemy>().transform.position;
        // The first chaser appears on the edge of a box about 10.89 by 7 around the player at the
        // origin: at least one coordinate sits on the edge, and both lie inside it.
        Assert.True(Mathf.Abs(spawned.x) > 10.88f || Mathf.Abs(spawned.y) > 6.99f);
        Assert.True(Mathf.Abs(spawned.x) < 10.9f && Mathf.Abs(spawned.y) < 7.01f);

        // Enemies arrive one at a time: 1 at the start, 2 by 1.1 s and 3 by 3.1 s.
        Assert.Equal(1, waves.EnemiesAlive);
        Run("wait 1.1");
        Assert.Equal(2, waves.EnemiesAlive);
        Run("wait 2");
        Assert.Equal(3, waves.EnemiesAlive);
        KillAll();
        Run("wait 2.9");
        // Once the first wave is cleared, the next one starts between 2.9 and 3.1 s later, with
        // one enemy.
        Assert.Equal((1, 0), (waves.CurrentWaveNumber, waves.EnemiesAlive));
        Run("wait 0.2");
        Assert.Equal((2, 1), (waves.CurrentWaveNumber, waves.EnemiesAlive));
        for (int i = 0; i < 5; i++)
        {
            KillAll();
            Run("wait 1");
        }
        // Waves 1 and 2 keep the default music playing, so it is started only once.
        Assert.Equal(1, waves.defaultMusic.timesPlayed);

        KillAll();
        Run("wait 3.1");
        Assert.Equal((3, 1), (waves.CurrentWaveNumber, waves.EnemiesAlive));
        // Wave 3, the boss wave, switches the music to its own clip.
        Assert.Same(waves.waves[2].waveMusic, waves.musicSource.clip);
        Run("wait 2");
        // After 2 s there is still only the one enemy, so the boss wave spawns nothing more.
        Assert.Equal(1, waves.EnemiesAlive);
        KillAllAndWin();
    }

    [Fact]
    public void ABossWaveEndsTheGameAtOnce()
    {
        Run("click Play");
        WaveData boss = new WaveData { isBossWave = true, bossPrefab = Boss };
        // The boss wave comes first, and the boss's death wins the game even though a chaser wave
        // is still left.
        WaveManager waves = Replace(boss, Chasers(1));
        Run("wait 0.1");
        Assert.Equal(1, waves.EnemiesAlive);
        KillAllAndWin();
        Assert.Equal(0, waves.EnemiesAlive);
    }

    [Fact]
    public void AWaveWithoutPrefabsPassesAndTheLastWaveWinsAfterDelayBeforeWin()
    {
        Run("click Play");
        WaveData empty = new WaveData { waveName = "Пустая" }, last = Chasers(1);
        // The last wave's gap of 5 s does not delay the win: KillAllAndWin still sees it 2 s after
        // the kill.
        last.timeBetweenWaves = 5f;
        WaveManager waves = Replace(empty, last);
        // A wave without enemy prefabs logs an error that names the wave and spawns nothing.
        Assert.Contains("Error: [Wave] В Пустая нет enemyPrefabs!", Log("wait 2.9"));
        Assert.Equal(0, waves.EnemiesAlive);
        Run("wait 0.2");
        // The last wave then starts between 2.9 and 3.1 s after the run began.
        Assert.Equal((2, 1), (waves.CurrentWaveNumber, waves.EnemiesAlive));
        Run("wait 1.1");
        KillAllAndWin();
    }

    [Fact]
    public void TheHudCountsWavesAndEnemiesAndWarnsOfTheLastWave()
    {
        // The HUD shows the wave as number over total and the count of living enemies.
        Assert.EndsWith("| Волна 1 / 3 | Врагов: 1 | buttons:", Run("click Play", "wait 0.05"));
        Replace(Chasers(2));
        // When the current wave is the last one, the HUD adds the boss warning.
        Assert.EndsWith("| Волна 1 / 1 | Врагов: 2 | Босс! | buttons:", Run("wait 1.1"));
    }

    [Fact]
    public void TheScreenClearsAfterItsDelayAndFadesOutOnRequest()
    {
        Run("click Play");
        ScreenFade fade = Find<ScreenFade>();
        // The panel starts opaque and stays that way for at least 0.25 s.
        Assert.Equal(1f, fade.fadePanel.color.a);
        Run("wait 0.25");
        Assert.Equal(1f, fade.fadePanel.color.a);
        Run("wait 0.55");
        // Alpha is about half at 0.8 s and zero by 1.4 s.
        Assert.InRange(fade.fadePanel.color.a, 0.4f, 0.6f);
        Run("wait 0.6");
        Assert.Equal(0f, fade.fadePanel.color.a);

        // FadeOut over 0.5 s: alpha is about half at 0.25 s and fully opaque by 0.55 s.
        fade.StartCoroutine(fade.FadeOut(0.5f));
        Run("wait 0.25");
        Assert.InRange(fade.fadePanel.color.a, 0.4f, 0.6f);
        Run("wait 0.3");
        Assert.Equal(1f, fade.fadePanel.color.a);

        var clear = new GameObject("ClearFade").AddComponent<ScreenFade>();
        // With fadeInOnStart off, the new fade sets its panel clear on start instead of fading it
        // in.
        clear.fadeInOnStart = false;
        clear.fadePanel = new GameObject("ClearPanel").AddComponent<Image>();
        clear.fadePanel.color = Color.black;
        Run("wait 0.05");
        Assert.Equal(0f, clear.fadePanel.color.a);
    }
}
