// Stand-in for Unity's assets and media components: Resources, Sprite, Texture2D, TextAsset, AudioClip, AudioSource, Animator, ParticleSystem.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// The pivot is ignored here, unlike Unity, which keeps it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; a blank clip lasts 0.</summary>
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop in this stub and nothing is heard; in Unity it turns
            // false once a non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>A live GameObject "One shot audio" plays the clip and is destroyed at the end of the frame after the clip's length.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip != null ? clip.length : 0);
        }
    }

    /// <summary>Nothing is animated: playing a state or setting a parameter shows nothing.</summary>
    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }

        public void SetBool(string name, bool value)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    /// <summary>Files under Resources/ beside the game assembly, matched without extension and case.</summary>
    public static class Resources
    {
        static SortedDictionary<string, string> files;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        static string Key(string path)
        {
            return path.Replace('\\', '/').Trim('/').ToLowerInvariant();
        }

        static SortedDictionary<string, string> Files()
        {
            if (files == null)
            {
                files = new SortedDictionary<string, string>(StringComparer.Ordinal);
                string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(root))
                {
                    foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                    {
                        string rel = Path.GetRelativePath(root, f);
                        string key = Key(Path.Combine(Path.GetDirectoryName(rel), Path.GetFileNameWithoutExtension(rel)));
                        if (!files.ContainsKey(key) && !f.EndsWith(".meta"))
                        {
                            files[key] = f;
                        }
                    }
                }
            }
            return files;
        }

        /// <summary>.csv/.txt give a TextAsset, .png a Texture2D, other files a TextAsset.</summary>
        public static Object Load(string path)
        {
            return Load(path, null);
        }

        /// <summary>A .png asked as a Sprite gives a Sprite named after the file; a type the file can't be gives a blank T.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string prefix = Key(path) + "/";
            List<T> list = new List<T>();
            foreach (string key in Files().Keys)
            {
                if (key.StartsWith(prefix) || key == Key(path))
                {
                    // Each file under the path is added, a blank T where the file can't be one,
                    // whereas Unity's LoadAll returns only the assets that are of type T.
                    list.Add(Load<T>(key));
                }
            }
            return list.ToArray();
        }

        static Object Load(string path, Type type)
        {
            string key = Key(path);
            if (!Files().TryGetValue(key, out string file))
            {
                return null;
            }
            string cacheKey = key + "|" + type;
            if (cache.TryGetValue(cacheKey, out Object cached))
            {
                return cached;
            }
            bool png = file.EndsWith(".png", StringComparison.OrdinalIgnoreCase);
            Object o;
            if (png && (type == null || type.IsAssignableFrom(typeof(Texture2D))))
            {
                o = ReadPng(file);
            }
            else if (png && type == typeof(Sprite))
            {
                Texture2D t = ReadPng(file);
                t.objName = Path.GetFileNameWithoutExtension(file);
                o = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            }
            else if (type == null || type.IsAssignableFrom(typeof(TextAsset)))
            {
                o = new TextAsset(File.ReadAllText(file));
            }
            else
            {
                // Unity's Resources.Load returns null when the asset is not of the asked type;
                // this stub makes a blank object of it instead.
                o = (Object)Activator.CreateInstance(type, true);
            }
            o.objName = Path.GetFileNameWithoutExtension(file);
            cache[cacheKey] = o;
            return o;
        }

        /// <summary>Width and height from the PNG header.</summary>
        static Texture2D ReadPng(string file)
        {
            byte[] b = new byte[24];
            using (FileStream s = File.OpenRead(file))
            {
                s.ReadAtLeast(b, 24, false);
            }
            return new Texture2D((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
        }
    }
}
