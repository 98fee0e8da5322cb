using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the engine's part for the game. It opens the main menu, then reads a command a
/// line and prints a line of what the screen shows. Every command but wait is followed by one frame.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60f;
    const string Usage = "commands: move X Y | attack | click LABEL | wait S";
    static bool quit;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Console.WriteLine(Open());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    /// <summary>Opens the main menu with time running and no key held.</summary>
    public static string Open()
    {
        if (SceneManager.sceneCountInBuildSettings == 0)
        {
            Scenes.Register();
            Application.quitting += () => quit = true;
        }
        quit = false;
        Time.timeScale = 1f;
        Input.Hold(0f, 0f);
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(FrameTime);
        return Screen();
    }

    /// <summary>
    /// move X Y holds the movement keys; attack presses Space for one frame; click LABEL clicks a
    /// button on screen; wait S plays S seconds at 60 frames a second.
    /// </summary>
    public static string Run(string command)
    {
        string[] words = command.Trim().Split(' ', 2);
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "move":
                    float[] keys = words[1].Split(' ').Select(Number).ToArray();
                    Input.Hold(keys[0], keys[1]);
                    break;
                case "attack":
                    Input.Press(KeyCode.Space);
                    break;
                case "click":
                    Button button = Buttons().FirstOrDefault(b => b.name == words[1]);
                    if (button == null) return $"no button {words[1]} on screen";
                    button.onClick();
                    break;
                case "wait":
                    frames = (int)Math.Round(Number(words[1]) * 60f);
                    break;
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException or FormatException)
        {
            return Usage;
        }
        for (int i = 0; i < frames && !quit; i++)
            Engine.Frame(FrameTime);
        return quit ? "quit" : Screen();
    }

    /// <summary>
    /// The scene and time; in the game the player, bar, light, fade, camera, enemies (dead ones
    /// marked) and cookies; the texts on screen and the buttons that can be clicked.
    /// </summary>
    public static string Screen()
    {
        var screen = new StringBuilder($"{SceneManager.GetActiveScene().name} t={F(Time.time)}");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            var health = player.GetComponent<HealthBar>();
            var light = player.GetComponentInChildren<Light2D>();
            Image fade = Object.FindObjectsOfType<ScreenFade>()[0].fadePanel;
            Color bar = health.fillImage.color;
            screen.Append($" | player {P(player.transform.position)} hp {F(health.currentHealth)}")
                .Append($" | bar {F(health.fillImage.fillAmount)} #{C(bar.r)}{C(bar.g)}{C(bar.b)}")
                .Append($" | light {F(light.intensity)} r {F(light.pointLightOuterRadius)} | fade {F(fade.color.a)}")
                .Append($" | camera {P(Camera.main.transform.position)} | enemies");
            foreach (ChaserEnemy enemy in Object.FindObjectsOfType<ChaserEnemy>())
                screen.Append($" {P(enemy.transform.position)}{(enemy.enabled ? "" : " dead")}");
            screen.Append(" | cookies");
            foreach (HealthPickup cookie in Object.FindObjectsOfType<HealthPickup>())
                screen.Append($" {P(cookie.transform.position)}");
        }
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text != ""))
            screen.Append(" | ").Append(text.text);
        screen.Append(" | buttons:");
        foreach (Button button in Buttons())
            screen.Append(' ').Append(button.name);
        return screen.ToString();
    }

    /// <summary>The buttons on screen that can be clicked.</summary>
    static IEnumerable<Button> Buttons() => Object.FindObjectsOfType<Button>().Where(b => b.enabled);

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
    static string F(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);
    static string P(Vector3 position) => $"({F(position.x)}, {F(position.y)})";
    static string C(float channel) => ((int)Math.Round(channel * 255f)).ToString("X2");
}
