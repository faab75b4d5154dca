// Stand-in for the Unity engine's modules: resources, audio, animation, UI, events, pointer
// events, scene loading and the social API. Nothing is drawn or heard; each keeps its state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Files under Application.dataPath/Resources come back as TextAssets; prefabs from the
    /// registry the host fills.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject prefab;
            if (Host.prefabs.TryGetValue(path, out prefab))
                return prefab;
            string folder = Path.GetDirectoryName(path);
            return LoadAll(folder).FirstOrDefault(asset => asset.name == Path.GetFileName(path));
        }

        public static Object[] LoadAll(string path)
        {
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(Application.dataPath, "Resources", path));
            if (!dir.Exists)
                return new Object[0];
            return dir.GetFiles().Where(f => !f.Name.StartsWith(".") && f.Extension != ".meta").OrderBy(f => f.Name)
                .Select(f => (Object)new TextAsset { name = Path.GetFileNameWithoutExtension(f.Name), text = File.ReadAllText(f.FullName) }).ToArray();
        }
    }

    /// <summary>A blank placeholder clip of a set length.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float time;

        public bool isPlaying { get; private set; }

        public void Play() { this.isPlaying = true; }
        public void Pause() { this.isPlaying = false; }

        /// <summary>
        /// Time advances by this stub's fixed deltaTime, and a source with a null clip still
        /// reports isPlaying until this next Update, while Unity does not play a source that has no
        /// clip.
        /// </summary>
        void Update()
        {
            if (!this.isPlaying)
                return;
            this.time += Time.deltaTime;
            if (this.clip == null || this.time >= this.clip.length)
            {
                this.isPlaying = false;
                this.time = 0f;
            }
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Always returns true, and isPlaying never goes back to false in this stub; Unity returns
        /// false when there is no default clip and stops playing when the clip ends.
        /// </summary>
        public bool Play()
        {
            this.isPlaying = true;
            return true;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class Social
    {
        /// <summary>Set by a platform (Play Games' Activate).</summary>
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { this.listeners.Add(call); }
        public void Invoke(T0 arg0) { this.listeners.ToList().ForEach(l => l(arg0)); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEngine.Events.UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        /// <summary>onValueChanged fires when the value changes.</summary>
        public bool isOn
        {
            get { return this.m_IsOn; }
            set
            {
                if (this.m_IsOn == value)
                    return;
                this.m_IsOn = value;
                this.onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Progress rises over a few frames; then the old scene goes and the new one is built.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            Host.loads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
