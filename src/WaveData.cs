using UnityEngine;

/// <summary>
/// Serializable so waves can be edited in the inspector inside a component's list.
/// </summary>
[System.Serializable]
public class WaveData
{
    public string waveName = "Wave 1";

    public GameObject[] enemyPrefabs;     // какие враги случайно появляются
    public int enemyCount = 10;           // сколько всего врагов в волне, если задать для многих видов врагов, то будут рандомно появляться враги всех типов пока не наберется нужное кол-во врагов
    public float spawnInterval = 1f;      // пауза между спавнами

    /// <summary>
    /// In seconds.
    /// </summary>
    public float timeBetweenWaves = 3f;   // пауза перед следующей волной

    public bool isBossWave = false;
    public GameObject bossPrefab;
    public AudioClip waveMusic;
}
