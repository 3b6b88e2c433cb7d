// Stand-in for Unity's sound, rendering and canvas components: each holds the state the example prints.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private float m_volume = 1;

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public bool playOnAwake { get; set; } = true;

        /// <summary>Only Play starts the source itself, and nothing calls it; one-shots leave it idle.</summary>
        public bool isPlaying
        {
            get { return false; }
        }

        /// <summary>
        /// Unity plays the clip through the source. This stub plays nothing. It only adds a line to
        /// Engine.sounds with the source's name, the clip's name (or "(none)" for null) and the
        /// volume.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Engine.sounds.Add(string.Format("{0}: {1} {2:0.00}", name, clip == null ? "(none)" : clip.name, volume));
        }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class Renderer : Component
    {
        private Material m_material;

        public bool enabled { get; set; } = true;

        /// <summary>The renderer's own material.</summary>
        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }

        internal override Component Copy()
        {
            Renderer copy = (Renderer)base.Copy();
            copy.m_material = m_material == null ? null : new Material(m_material);
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public enum ScreenOrientation
    {
        AutoRotation,
        LandscapeLeft
    }

    public static class Screen
    {
        public static bool autorotateToLandscapeLeft { get; set; } = true;

        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static bool autorotateToPortrait { get; set; } = true;

        public static bool autorotateToPortraitUpsideDown { get; set; } = true;

        public static ScreenOrientation orientation { get; set; }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class CanvasRenderer : Component
    {
        private float m_alpha = 1;

        public void SetAlpha(float alpha)
        {
            m_alpha = alpha;
        }

        public float GetAlpha()
        {
            return m_alpha;
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here. Unity keeps it in the attribute's tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";

        public Color color { get; set; } = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Toggle : Behaviour
    {
        public bool isOn { get; set; }
    }
}
