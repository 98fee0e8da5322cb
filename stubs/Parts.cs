// A stand-in for the Unity engine, not the engine: camera, animator, sound and sprites as plain
// state that can be read back, written from what the game's scripts call. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f, aspect = 16f / 9f;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> parameters = new();

        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// A trigger is kept as a plain true bool that nothing resets, so GetBool still reads it
        /// later, unlike Unity, where a transition that uses a trigger resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
        /// <summary>Only in this stand-in: how often the clip was played.</summary>
        public int timesPlayed;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true after Play because nothing here ends playback, unlike Unity,
            // where it turns false once a non-looping clip finishes.
            isPlaying = clip != null;
            if (isPlaying) clip.timesPlayed++;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => clip.timesPlayed++;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => clip.timesPlayed++;
    }

    public class SpriteRenderer : Component
    {
        [NonSerialized] readonly MaterialPropertyBlock block = new();

        public void SetPropertyBlock(MaterialPropertyBlock properties) => block.CopyFrom(properties);
        public void GetPropertyBlock(MaterialPropertyBlock properties) => properties.CopyFrom(block);
    }

    public class MaterialPropertyBlock
    {
        readonly Dictionary<int, Color> colors = new();

        public bool isEmpty => colors.Count == 0;
        public void SetColor(int nameID, Color value) => colors[nameID] = value;
        public Color GetColor(int nameID) => colors.GetValueOrDefault(nameID);
        public void Clear() => colors.Clear();

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            colors.Clear();
            foreach (var (id, color) in other.colors)
                colors[id] = color;
        }
    }

    public static class Shader
    {
        static readonly List<string> names = new();

        public static int PropertyToID(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    /// <summary>Only the start wires buttons: a click calls onClick.</summary>
    public class Button : Behaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1f, pointLightOuterRadius = 1f;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
