// Stand-in for UnityEngine's Resources and its asset types (the Unity engine is not on this
// machine). Assets come from the Resources folder next to the binaries: a GameObject from a
// .prefab view file, a Sprite from a .png, a TextAsset from .bytes/.json/.txt, an AudioClip from a .wav.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Font : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public byte[] bytes
        {
            get { return data; }
        }

        /// <summary> The bytes read as UTF-8 (a byte order mark is skipped). </summary>
        public string text
        {
            get
            {
                int start = data.Length >= 3 && 0xEF == data[0] && 0xBB == data[1] && 0xBF == data[2] ? 3 : 0;
                return Encoding.UTF8.GetString(data, start, data.Length - start);
            }
        }
    }

    public class AudioClip : Object
    {
        /// <summary> Seconds of sound, from the wav header: data bytes / (bytes per sample frame * rate). </summary>
        public float length { get; private set; }

        internal static AudioClip FromWav(byte[] d)
        {
            if (d.Length < 12 || "RIFF" != Encoding.ASCII.GetString(d, 0, 4) || "WAVE" != Encoding.ASCII.GetString(d, 8, 4))
            {
                return null;
            }
            int rate = 0, frameBytes = 0;
            long dataBytes = 0;
            for (int p = 12; p + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, p, 4);
                int size = BitConverter.ToInt32(d, p + 4);
                if ("fmt " == id && p + 24 <= d.Length)
                {
                    rate = BitConverter.ToInt32(d, p + 12);
                    frameBytes = BitConverter.ToInt16(d, p + 20);
                }
                else if ("data" == id)
                {
                    dataBytes = Math.Min(size, d.Length - p - 8);
                }
                if (size < 0)
                {
                    break;
                }
                p += 8 + size + (size & 1);
            }
            if (rate <= 0 || frameBytes <= 0)
            {
                return null;
            }
            AudioClip clip = new AudioClip();
            clip.length = (float)(dataBytes / frameBytes) / rate;
            return clip;
        }
    }

    /// <summary> Done on the frame after it was asked for, as Unity's asynchronous loads are. </summary>
    public class ResourceRequest : YieldInstruction
    {
        private readonly Object loaded;
        private readonly int frame;

        internal ResourceRequest(Object asset)
        {
            loaded = asset;
            frame = Time.frameCount;
        }

        public bool isDone
        {
            get { return Time.frameCount > frame; }
        }

        public Object asset
        {
            get { return loaded; }
        }
    }

    public static class Resources
    {
        private static Dictionary<string, List<string>> files;
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary> The asset at the path (no extension, any case) of the type, the same object each time; null when missing. </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
            Object asset;
            if (loaded.TryGetValue(key + "|" + systemTypeInstance.FullName, out asset) && Object.Alive(asset))
            {
                return asset;
            }
            if (null == files)
            {
                Index();
            }
            List<string> candidates;
            if (files.TryGetValue(key, out candidates))
            {
                foreach (string file in candidates)
                {
                    asset = LoadFile(file, systemTypeInstance);
                    if (null != asset)
                    {
                        loaded[key + "|" + systemTypeInstance.FullName] = asset;
                        return asset;
                    }
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load(path, typeof(T)));
        }

        private static void Index()
        {
            files = new Dictionary<string, List<string>>();
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(root))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
                string key = relative.Substring(0, relative.Length - Path.GetExtension(relative).Length).ToLowerInvariant();
                if (!files.ContainsKey(key))
                {
                    files[key] = new List<string>();
                }
                files[key].Add(file);
            }
        }

        private static Object LoadFile(string file, Type type)
        {
            Object asset = null;
            // A file with any other extension gives null here, whereas Unity loads every asset
            // type it imports, such as materials or ScriptableObject assets.
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab":
                    asset = type.IsAssignableFrom(typeof(GameObject)) ? Serialization.LoadView(file) : null;
                    break;
                case ".png":
                    // The sprite is made without reading the png, so it carries no texture or
                    // size, unlike a Unity sprite built from the image.
                    asset = type.IsAssignableFrom(typeof(Sprite)) ? new Sprite() : null;
                    break;
                case ".bytes":
                case ".json":
                case ".txt":
                    asset = type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset(File.ReadAllBytes(file)) : null;
                    break;
                case ".wav":
                    // Only .wav files give an AudioClip here, while Unity also loads clips
                    // imported from other formats such as ogg and mp3.
                    asset = type.IsAssignableFrom(typeof(AudioClip)) ? AudioClip.FromWav(File.ReadAllBytes(file)) : null;
                    break;
            }
            if (null != asset)
            {
                asset.name = Path.GetFileNameWithoutExtension(file);
            }
            return asset;
        }
    }
}
