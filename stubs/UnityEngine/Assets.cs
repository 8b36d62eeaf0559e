// Stand-in for the Unity engine (UnityEngine): Resources and the asset types (TextAsset, AudioClip, Sprite),
// AudioListener and Rigidbody.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        // Stand-in only: registers an asset (e.g. a prefab) for Load. Engine.Reset clears them.
        public static void Add(string path, Object asset)
        {
            s_Assets[path] = asset;
        }

        // A registered asset first; else a file under <app dir>/Resources whose path without
        // extension is `path` (TextAsset and AudioClip only).
        public static T Load<T>(string path) where T : Object
        {
            if (s_Assets.TryGetValue(path, out Object asset) && asset is T registered)
            {
                return registered;
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if ((typeof(T) != typeof(TextAsset) && typeof(T) != typeof(AudioClip)) || !Directory.Exists(folder))
            {
                return null;
            }
            string file = Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => Path.ChangeExtension(Path.GetRelativePath(folder, f), null).Replace('\\', '/') == path)
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
            if (file == null)
            {
                return null;
            }
            Object loaded = typeof(T) == typeof(TextAsset) ? new TextAsset(File.ReadAllText(file)) : new AudioClip();
            loaded.name = Path.GetFileNameWithoutExtension(file);
            return (T)loaded;
        }

        internal static void Clear()
        {
            s_Assets.Clear();
        }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    // A blank placeholder.
    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class Rigidbody : Component
    {
    }
}
