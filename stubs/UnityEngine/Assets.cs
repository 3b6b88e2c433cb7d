// Stand-in for Unity's assets: Resources read from the build output's Resources/ folder, the asset types,
// and PlayerPrefs, which the example keeps in a file as a phone keeps them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            m_properties = new Dictionary<string, object>(source.m_properties);
        }

        public Color color { get; set; } = Color.white;

        public void SetTexture(string name, Texture value)
        {
            m_properties[name] = value;
        }

        public void SetColor(string name, Color value)
        {
            m_properties[name] = value;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> ms_assets = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab;
            }
            string directory = Path.Combine(Root, Path.GetDirectoryName(path));
            string file = Directory.Exists(directory) ? Directory.GetFiles(directory, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : Asset(file);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string directory = Path.Combine(Root, path);
            if (!Directory.Exists(directory))
            {
                return new T[0];
            }
            return Directory.GetFiles(directory, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).Select(Asset).OfType<T>().ToArray();
        }

        // .txt is a TextAsset, .wav an AudioClip, .png a Texture, each named after its file; loaded once.
        private static Object Asset(string file)
        {
            if (!ms_assets.TryGetValue(file, out Object asset))
            {
                switch (Path.GetExtension(file))
                {
                    case ".txt":
                        asset = new TextAsset { text = File.ReadAllText(file) };
                        break;
                    case ".wav":
                        asset = new AudioClip();
                        break;
                    case ".png":
                        asset = new Texture();
                        break;
                }
                if (asset != null)
                {
                    asset.name = Path.GetFileNameWithoutExtension(file);
                }
                ms_assets[file] = asset;
            }
            return asset;
        }
    }

    public static class PlayerPrefs
    {
        private static readonly SortedDictionary<string, int> ms_ints = new SortedDictionary<string, int>(StringComparer.Ordinal);
        private static string ms_path;

        /// <summary>Every saved key and value; the stand-in's own, for the example to print.</summary>
        public static IEnumerable<KeyValuePair<string, int>> all
        {
            get { return ms_ints; }
        }

        /// <summary>Reads the prefs kept in a file, which Save then writes; the stand-in's own, for the example.</summary>
        public static void Open(string path)
        {
            ms_path = path;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
                {
                    ms_ints[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ms_ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ms_ints[key] = value;
        }

        public static void Save()
        {
            if (ms_path != null)
            {
                File.WriteAllLines(ms_path, ms_ints.Select(p => p.Key + "=" + p.Value));
            }
        }

        public static void DeleteAll()
        {
            ms_ints.Clear();
        }
    }
}
