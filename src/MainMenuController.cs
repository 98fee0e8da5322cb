/*
 * Menu button handlers that swap between the main and controls panels and load scenes by name.
 * They reset timeScale to 1 before each load, because GameManager sets it to 0 on game over and
 * the value carries across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    [Header("Сцены")]
    public string gameSceneName = "SampleScene";

    [Header("Панели")]
    public GameObject mainPanel;
    public GameObject controlsPanel;

    [Header("Звук (опционально)")]
    public AudioSource audioSource;

    private void Start()
    {
        // Start always shows the main panel and hides the controls panel, whatever state the scene
        // was saved in.
        if (mainPanel!=null)
          mainPanel.SetActive(true);
        if (controlsPanel != null)
            controlsPanel.SetActive(false);
    }

    public void PlayGame()
    {
        Time.timeScale = 1f;   // ← ВАЖНО: при входе в игру время должно идти
        SceneManager.LoadScene(gameSceneName); 
    }

    public void ShowControls()
    {
        if (mainPanel != null)
            mainPanel.SetActive(false);
        if (controlsPanel != null)
            controlsPanel.SetActive(true);
    }

    public void HideControls()
    {
        if (mainPanel != null)
            mainPanel.SetActive(true);
        if (controlsPanel != null)
            controlsPanel.SetActive(false);
    }

    public void QuitGame()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }

    public void ReturnToMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
}
