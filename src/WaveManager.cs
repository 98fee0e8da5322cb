/*
 * Runs a sequence of enemy waves from the `waves` array in one coroutine, then loads the win
 * scene. For each wave it switches music, spawns enemies just outside the camera view around the
 * player, and polls each frame until `enemiesAlive` drops to zero. `SpawnEnemy` raises that count
 * and attaches an `EnemyWaveTracker` pointing back here. `OnEnemyDied` is the only place the count
 * falls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class WaveManager : MonoBehaviour
{
    [Header("Волны")]
    public WaveData[] waves;
    public Transform player;
    public Camera mainCamera;
    
    [Header("Спавн")]
    public float spawnMargin = 2f;
    
    [Header("Музыка")]
    public AudioSource musicSource;
    public AudioClip defaultMusic;
    
    [Header("Победа")]
    public string winSceneName = "win";  // имя сцены победы в Build Settings
    public float delayBeforeWin = 2f;     // задержка перед переходом
    
    /// <summary>
    /// Zero-based index into `waves`. `CurrentWaveNumber` exposes it one-based.
    /// </summary>
    private int currentWaveIndex = 0;
    private int enemiesAlive = 0;
    private int enemiesToSpawn = 0;
    private bool waveActive = false;
    private bool gameWon = false;
    private List<GameObject> activeEnemies = new List<GameObject>();

    void Start()
    {
        if (mainCamera == null) mainCamera = Camera.main;
        if (player == null)
        {
            GameObject p = GameObject.FindGameObjectWithTag("Player");
            if (p != null) player = p.transform;
        }
        StartCoroutine(WaveLoop());
    }

    IEnumerator WaveLoop()
    {
        // The last index always ends the loop through the win branch. So the `WinGame` call after
        // the loop is reached only when `waves` is empty.
        for (int i = 0; i < waves.Length; i++)
        {
            currentWaveIndex = i;
            var wave = waves[i];
            Debug.Log($"[Wave] Начинается {wave.waveName}");
            
            // Музыка
            if (wave.waveMusic != null && musicSource != null)
            {
                musicSource.clip = wave.waveMusic;
                musicSource.Play();
            }
            else if (defaultMusic != null && musicSource != null && musicSource.clip != defaultMusic)
            {
                musicSource.clip = defaultMusic;
                musicSource.Play();
            }

            yield return StartCoroutine(SpawnWave(wave));
            
            // Waits until every enemy spawned for this wave has been reported through
            // `OnEnemyDied`. If one is never reported, the loop never advances.
            while (enemiesAlive > 0)
                yield return null;
            
            Debug.Log($"[Wave] {wave.waveName} зачищена");

            // Если это босс-волна или последняя — показываем победу
            if (wave.isBossWave || i == waves.Length - 1)
            {
                yield return new WaitForSeconds(delayBeforeWin);
                WinGame();
                yield break;
            }

            yield return new WaitForSeconds(wave.timeBetweenWaves);
        }
        
        // Все волны пройдены
        WinGame();
    }

    IEnumerator SpawnWave(WaveData wave)
    {
        waveActive = true;
        
        // A boss wave with a prefab spawns only the boss and ignores `enemyCount`. A boss wave
        // without one falls back to regular spawning.
        if (wave.isBossWave && wave.bossPrefab != null)
        {
            SpawnEnemy(wave.bossPrefab);
        }
        else
        {
            // With `enemyCount` of zero nothing spawns, so the wave counts as cleared at once.
            for (int i = 0; i < wave.enemyCount; i++)
            {
                if (wave.enemyPrefabs == null || wave.enemyPrefabs.Length == 0)
                {
                    Debug.LogError($"[Wave] В {wave.waveName} нет enemyPrefabs!");
                    break;
                }
                GameObject prefab = wave.enemyPrefabs[Random.Range(0, wave.enemyPrefabs.Length)];
                SpawnEnemy(prefab);
                // The interval is also waited after the last enemy, so this coroutine finishes one
                // `spawnInterval` after the final spawn.
                yield return new WaitForSeconds(wave.spawnInterval);
            }
        }
        
        waveActive = false;
    }

    void SpawnEnemy(GameObject prefab)
    {
        Vector2 spawnPos = GetSpawnPositionOutsideCamera();
        GameObject enemy = Instantiate(prefab, spawnPos, Quaternion.identity);
        enemiesAlive++;
        activeEnemies.Add(enemy);
        
        var tracker = enemy.AddComponent<EnemyWaveTracker>();
        tracker.manager = this;
    }

    public void OnEnemyDied(GameObject enemy)
    {
        enemiesAlive--;
        activeEnemies.Remove(enemy);
        // Keeps the count from going negative if more deaths are reported than enemies were
        // spawned.
        if (enemiesAlive < 0) enemiesAlive = 0;
    }

    Vector2 GetSpawnPositionOutsideCamera()
    {
        // For an orthographic camera, `orthographicSize` is half the visible height. Example: size
        // 5 and aspect 16/9 give height 10 and width about 17.78.
        float orthographicHeight = mainCamera.orthographicSize * 2f;
        float orthographicWidth = orthographicHeight * mainCamera.aspect;
        
        Vector2 center = player != null ? (Vector2)player.position : (Vector2)mainCamera.transform.position;
        
        // Continuing the example with margin 2: halfWidth = 8.89 + 2 = 10.89 and halfHeight = 5 +
        // 2 = 7. The point is placed on that enlarged rectangle around the center.
        float halfWidth = orthographicWidth * 0.5f + spawnMargin;
        float halfHeight = orthographicHeight * 0.5f + spawnMargin;
        
        // The integer overload excludes the maximum, giving 0 top, 1 bottom, 2 left, 3 right. The
        // float ranges below pick a random spot along the chosen edge.
        int side = Random.Range(0, 4);
        Vector2 pos = center;
        
        switch (side)
        {
            case 0: pos.y += halfHeight; pos.x += Random.Range(-halfWidth, halfWidth); break;
            case 1: pos.y -= halfHeight; pos.x += Random.Range(-halfWidth, halfWidth); break;
            case 2: pos.x -= halfWidth; pos.y += Random.Range(-halfHeight, halfHeight); break;
            case 3: pos.x += halfWidth; pos.y += Random.Range(-halfHeight, halfHeight); break;
        }
        
        return pos;
    }

    void WinGame()
    {
        // Guards against loading the win scene twice.
        if (gameWon) return;
        gameWon = true;
        
        Debug.Log("[Wave] ПОБЕДА! Загружаем сцену YouWin");
        SceneManager.LoadScene(winSceneName);
    }

    public int CurrentWaveNumber => currentWaveIndex + 1;
    public int TotalWaves => waves.Length;
    public int EnemiesAlive => enemiesAlive;
}
