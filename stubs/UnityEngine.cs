// Stand-in for the Unity engine (namespace UnityEngine), not Unity itself: only the members that the
// game's scripts, the example and the tests call. Nothing is drawn. Engine is the host's side: it
// runs frames and loads levels with the builders that the host hands it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Host side: runs frames, loads levels with the host's builders and holds every live object.
    /// </summary>
    public static class Engine
    {
        public static float Step = 0.02f;
        public static string PrefsFile = "PlayerPrefs.txt";
        public static float[] MicrophoneInput;
        public static bool isQuit;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<GameObject> Destroyed = new List<GameObject>();
        internal static int V_level = -1;
        static Action[] Levels;
        static readonly HashSet<Component> Awoken = new HashSet<Component>(), Started = new HashSet<Component>();

        /// <summary>
        /// Starts a run: fresh time and microphone, PlayerPrefs read from PrefsFile, level 0 built.
        /// A level's objects get Awake as it loads, as in Unity; those activated later, in a frame.
        /// </summary>
        public static void Launch(params Action[] levels)
        {
            Levels = levels;
            Time.time = 0;
            isQuit = false;
            MicrophoneInput = null;
            Microphone.End(null);
            PlayerPrefs.Load();
            Load(0);
        }

        static void Load(int level)
        {
            Objects.Clear();
            Destroyed.Clear();
            Awoken.Clear();
            Started.Clear();
            V_level = -1;
            Application.loadedLevel = level;
            Levels[level]();
            Call("Awake", Awoken);
        }

        public static void Frame()
        {
            Time.time += Step;
            foreach (AudioSource A in Objects.Select(Obj => Obj.audio).Where(A => A != null).ToArray())
                A.Advance(Step * A.pitch);
            Microphone.Advance(Step);
            Call("Awake", Awoken);
            Call("Start", Started);
            Call("Update", null);
            Call("FixedUpdate", null);
            foreach (GameObject Obj in Destroyed)
            {
                Obj.transform.parent = null;
                Obj.Remove();
            }
            Destroyed.Clear();
            if (V_level >= 0) Load(V_level);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !isQuit; i++) Frame();
        }

        static void Call(string methodName, HashSet<Component> once)
        {
            foreach (GameObject Obj in Objects.ToArray())
                foreach (Component C in Obj.Components.ToArray())
                    if (Obj.activeInHierarchy && C is MonoBehaviour && (once == null || once.Add(C)))
                        Invoke(C, methodName, null);
        }

        internal static void Invoke(Component C, string methodName, object value)
        {
            MethodInfo M = C.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (M != null) M.Invoke(C, BindingFlags.DoNotWrapExceptions, null, M.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    /// <summary>
    /// Base of all engine objects: a name; Instantiate copies a GameObject, Destroy removes one at
    /// the end of the frame.
    /// </summary>
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject Obj = ((GameObject)original).Copy(null);
            Obj.name += "(Clone)";
            Obj.transform.localPosition = position;
            return Obj;
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroyed.Add((GameObject)obj);
        }
    }

    /// <summary>
    /// Object in a level: components and a transform; only an active one is found and called.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        public readonly Transform transform;
        bool isActive = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.Objects.Add(this);
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public bool activeInHierarchy
        {
            get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            isActive = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T C = new T { gameObject = this };
            Components.Add(C);
            return C;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component C in Components.ToArray()) Engine.Invoke(C, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(Obj => Obj.name == name && Obj.activeInHierarchy);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject Obj = new GameObject(name);
            Obj.transform.parent = parent;
            Obj.transform.localScale = transform.localScale;
            Obj.transform.localPosition = transform.localPosition;
            foreach (Component C in Components)
            {
                Component C_new = C.Clone();
                C_new.gameObject = Obj;
                Obj.Components.Add(C_new);
            }
            foreach (Transform Ch in transform.Children.ToArray()) Ch.gameObject.Copy(Obj.transform);
            return Obj;
        }

        internal void Remove()
        {
            Engine.Objects.Remove(this);
            foreach (Transform Ch in transform.Children) Ch.gameObject.Remove();
        }
    }

    /// <summary>
    /// Part of a GameObject, reaching its object, transform, audio and sibling components.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public AudioSource audio
        {
            get { return gameObject.audio; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// Script base: the engine calls its Awake, Start, Update and FixedUpdate; SendMessage the rest.
    /// </summary>
    public class MonoBehaviour : Component { }

    /// <summary>
    /// Place of a GameObject in the hierarchy, with local scale and position.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        Transform V_parent;
        public Vector3 localScale = new Vector3(1, 1, 1), localPosition;

        public Transform parent
        {
            get { return V_parent; }
            set
            {
                if (V_parent != null) V_parent.Children.Remove(this);
                V_parent = value;
                if (value != null) value.Children.Add(this);
            }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public Transform FindChild(string name)
        {
            return Children.FirstOrDefault(Ch => Ch.gameObject.name == name);
        }
    }

    /// <summary>
    /// Sound as interleaved float samples.
    /// </summary>
    public class AudioClip : Object
    {
        internal float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return (float)samples / frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }
    }

    /// <summary>
    /// Plays a clip: each frame moves its time on; GetSpectrumData reads the clip at that time.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1, pitch = 1, time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal void Advance(float step)
        {
            if (!isPlaying) return;
            time += step;
            if (time < clip.length) return;
            if (loop) time %= clip.length;
            else Stop();
        }

        /// <summary>
        /// Magnitudes of the first numSamples bins of a DFT of 2 * numSamples Blackman-Harris
        /// windowed samples of the channel from the current time, volume applied.
        /// </summary>
        public float[] GetSpectrumData(int numSamples, int channel, FFTWindow window)
        {
            float[] spectrum = new float[numSamples];
            if (clip == null || channel >= clip.channels) return spectrum;
            int N = 2 * numSamples, start = (int)(time * clip.frequency);
            double[] windowed = new double[N];
            for (int n = 0; n < N; n++)
            {
                double a = 2 * Math.PI * n / (N - 1);
                windowed[n] = (0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a))
                    * clip.data[(start + n) % clip.samples * clip.channels + channel];
            }
            for (int k = 0; k < numSamples; k++)
            {
                double re = 0, im = 0;
                for (int n = 0; n < N; n++)
                {
                    re += windowed[n] * Math.Cos(2 * Math.PI * k * n / N);
                    im -= windowed[n] * Math.Sin(2 * Math.PI * k * n / N);
                }
                spectrum[k] = (float)(volume * Math.Sqrt(re * re + im * im) / N);
            }
            return spectrum;
        }
    }

    /// <summary>
    /// Stand-in for the microphone, a device: while it records, each frame writes its share of
    /// samples from Engine.MicrophoneInput into the clip, silence where none is set or past its end.
    /// </summary>
    public static class Microphone
    {
        static AudioClip AClip;
        static int V_position;
        static bool isLoop;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            AClip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false, false);
            isLoop = loop;
            V_position = 0;
            return AClip;
        }

        public static int GetPosition(string deviceName)
        {
            return V_position;
        }

        public static void End(string deviceName)
        {
            AClip = null;
        }

        internal static void Advance(float step)
        {
            if (AClip == null) return;
            int count = (int)Math.Round(step * AClip.frequency);
            for (int i = 0; i < count && AClip != null; i++)
            {
                float[] input = Engine.MicrophoneInput;
                AClip.data[V_position] = input != null && V_position < input.Length ? input[V_position] : 0;
                if (++V_position < AClip.samples) continue;
                if (isLoop) V_position = 0;
                else AClip = null;
            }
        }
    }

    /// <summary>
    /// Level loading and quitting, both done by the Engine at the end of the frame or at once.
    /// </summary>
    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(int index)
        {
            Engine.V_level = index;
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.isQuit = true;
        }
    }

    /// <summary>
    /// Saved settings, kept as "key=value" lines in Engine.PrefsFile; 0 for a missing key.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> Prefs = new Dictionary<string, float>();

        public static int GetInt(string key)
        {
            return (int)GetFloat(key);
        }

        public static float GetFloat(string key)
        {
            float value;
            Prefs.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Prefs[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(Engine.PrefsFile, Prefs.Select(P => P.Key + "=" + P.Value.ToString("R", CultureInfo.InvariantCulture)));
        }

        internal static void Load()
        {
            Prefs.Clear();
            if (!File.Exists(Engine.PrefsFile)) return;
            foreach (string line in File.ReadAllLines(Engine.PrefsFile))
            {
                string[] part = line.Split('=');
                Prefs[part[0]] = float.Parse(part[1], CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// Game time in seconds, moved on by the Engine each frame.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Screen settings: only how soon it sleeps.
    /// </summary>
    public static class Screen
    {
        public static int sleepTimeout;
    }

    /// <summary>
    /// Values for Screen.sleepTimeout.
    /// </summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>
    /// Float maths the scripts call.
    /// </summary>
    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }
    }

    /// <summary>
    /// Random numbers: value is in [0, 1].
    /// </summary>
    public static class Random
    {
        static readonly System.Random R = new System.Random();

        public static float value
        {
            get { return (float)R.NextDouble(); }
        }
    }

    /// <summary>
    /// Log lines go to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// A placeholder texture: a name and no pixels.
    /// </summary>
    public class Texture : Object { }

    /// <summary>
    /// Three floats: a position or a scale.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }
    }

    /// <summary>
    /// Four floats; a widget's colour, w its alpha.
    /// </summary>
    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x; this.y = y; this.z = z; this.w = w;
        }
    }

    /// <summary>
    /// A rotation; only the identity is used.
    /// </summary>
    public struct Quaternion
    {
        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }
    }

    /// <summary>
    /// Whether SendMessage needs a receiver; the stand-in never does.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>
    /// Window for GetSpectrumData.
    /// </summary>
    public enum FFTWindow { BlackmanHarris }
}
