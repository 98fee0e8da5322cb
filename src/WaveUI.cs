/*
 * Each frame, writes the manager's wave number, total waves and alive-enemy count into text
 * fields. It shows the boss warning only while the current wave is the last one, without checking
 * whether that wave is flagged as a boss wave.
 */
using UnityEngine;
using TMPro;

public class WaveUI : MonoBehaviour
{
    public WaveManager waveManager;
    public TextMeshProUGUI waveText;
    public TextMeshProUGUI enemiesText;
    
    public TextMeshProUGUI bossWarningText;

    void Update()
    {
        if (waveManager == null) return;
        
        // Before the first wave starts, the index is 0, so this already reads wave 1.
        waveText.text = $"Волна {waveManager.CurrentWaveNumber} / {waveManager.TotalWaves}";
        enemiesText.text = $"Врагов: {waveManager.EnemiesAlive}";
        
        // Предупреждение о боссе
        if (bossWarningText != null)
        {
            bool isLastWave = waveManager.CurrentWaveNumber == waveManager.TotalWaves;
            bossWarningText.gameObject.SetActive(isLastWave);
        }
    }
}
