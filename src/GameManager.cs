/*
 * Scene-level singleton. When told the player died, it waits delayBeforeGameOver seconds, shows
 * the game-over panel and freezes time. The restart and menu actions unfreeze time before loading
 * a scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    [Header("UI")]
    public GameObject gameOverPanel;
    public float delayBeforeGameOver = 1.5f;

    private void Awake()
    {
        // A second instance destroys its own GameObject, and the first one stays.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    public void OnPlayerDied()
    {
        StartCoroutine(GameOverRoutine());
    }

    private System.Collections.IEnumerator GameOverRoutine()
    {
        // The wait uses scaled time, so it runs while timeScale is still above zero and ends
        // before time is frozen below.
        yield return new WaitForSeconds(delayBeforeGameOver);

        if (gameOverPanel != null)
            gameOverPanel.SetActive(true);

        Time.timeScale = 0f;
    }

    public void RestartGame()
    {
        // timeScale is reset first because the value carries across scene loads.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ReturnToMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
}
