// Stand-in for the DragonBones Unity runtime (DragonBones.dll). It draws nothing: it plays each armature's animations
// over time from placeholder skeleton data and dispatches their frame events, which drive the game's logic.
// Skeleton data is a plain text file loaded by UnityFactory.LoadDragonBonesData, one line per armature and animation:
//   armature <TAB> animation <TAB> duration in seconds <TAB> default play times (0 loops) <TAB> time:EVENT time:EVENT ...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string FRAME_EVENT = "frameEvent";
        public string type;
        public string name;
    }

    public enum AnimationFadeOutMode { None, SameLayer, SameGroup, SameLayerAndGroup, All, Single }

    public class UnityEventDispatcher<T> : MonoBehaviour
    {
        readonly Dictionary<string, List<ListenerDelegate<T>>> listeners = new Dictionary<string, List<ListenerDelegate<T>>>();

        public void AddEventListener(string type, ListenerDelegate<T> listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<T>>();
            list.Add(listener);
        }

        internal void DispatchEvent(string type, T eventObject)
        {
            if (!listeners.TryGetValue(type, out var list)) return;
            foreach (var l in list.ToArray()) l(type, eventObject);
        }
    }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();
        internal readonly Dictionary<string, Dictionary<string, AnimationData>> armatures = new Dictionary<string, Dictionary<string, AnimationData>>();

        public void LoadDragonBonesData(string dataPath)
        {
            foreach (var line in File.ReadAllLines(dataPath))
            {
                if (line.Length == 0 || line[0] == '#') continue;
                var f = line.Split('\t');
                var data = new AnimationData
                {
                    duration = float.Parse(f[2], CultureInfo.InvariantCulture),
                    playTimes = int.Parse(f[3]),
                    events = f.Length > 4 ? f[4].Split(' ', StringSplitOptions.RemoveEmptyEntries)
                        .Select(e => e.Split(':')).Select(p => (float.Parse(p[0], CultureInfo.InvariantCulture), p[1])).ToList()
                        : new List<(float, string)>()
                };
                if (!armatures.TryGetValue(f[0], out var anims)) armatures[f[0]] = anims = new Dictionary<string, AnimationData>();
                anims[f[1]] = data;
            }
        }
    }

    class AnimationData
    {
        public float duration = 1;
        public int playTimes;
        public List<(float time, string name)> events = new List<(float, string)>();
    }

    public class UnityArmatureComponent : UnityEventDispatcher<EventObject>
    {
        public string armatureName;
        Armature m_Armature;
        Animation m_Animation;

        public Armature armature => m_Armature ??= new Armature { name = armatureName };
        public Animation animation => m_Animation ??= new Animation(this);

        void Update() => animation.Advance(Time.deltaTime * animation.timeScale);
    }

    public class Armature
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        public string name;

        /// <summary>
        /// A missing slot is created and kept, so this never gives null, unlike the DragonBones
        /// runtime, whose GetSlot gives null for a slot the armature lacks.
        /// </summary>
        public Slot GetSlot(string name) => slots.TryGetValue(name, out var s) ? s : slots[name] = new Slot();
    }

    // visual only: which picture a slot shows
    public class Slot
    {
        public int displayIndex { get; set; }
        public object displayController;
    }

    public class AnimationState
    {
        public string name;
    }

    public class Animation
    {
        readonly UnityArmatureComponent owner;
        AnimationData data;
        AnimationState state;
        float time;
        int played, playTimes;
        bool finished;
        public float timeScale = 1;

        internal Animation(UnityArmatureComponent owner) { this.owner = owner; }

        /// <summary>The animation now playing (or resting on its last frame), null before the first.</summary>
        public string lastAnimationName => state?.name;

        /// <summary>
        /// Fade time, layer, group and fade-out mode are ignored and the animation starts at once,
        /// unlike the runtime, which blends in over the fade time.
        /// </summary>
        public AnimationState FadeIn(string animationName, float fadeInTime = -1, int playTimes = -1, int layer = 0,
            string group = null, AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup) => Play(animationName, playTimes);

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (animationName == null) return state;
            var anims = UnityFactory.factory.armatures.TryGetValue(owner.armatureName ?? "", out var a) ? a : null;
            // A name the loaded data lacks still plays, as a one-second animation with no events
            // that loops by default, unlike the runtime, which plays nothing and gives null.
            data = anims != null && anims.TryGetValue(animationName, out var d) ? d : new AnimationData();
            this.playTimes = playTimes < 0 ? data.playTimes : playTimes;
            state = new AnimationState { name = animationName };
            time = -1e-4f;
            played = 0;
            finished = false;
            return state;
        }

        internal void Advance(float dt)
        {
            if (state == null || finished || dt <= 0) return;
            var current = state;
            var due = new List<string>();
            float end = time + dt;
            while (true)
            {
                float stop = Math.Min(end, data.duration);
                due.AddRange(data.events.Where(e => e.time > time && e.time <= stop).Select(e => e.name));
                if (end < data.duration) { time = end; break; }
                played++;
                if (playTimes > 0 && played >= playTimes || data.duration <= 0) { time = data.duration; finished = true; break; }
                end -= data.duration;
                time = -1e-4f;
            }
            foreach (var name in due)
            {
                if (state != current || owner == null) break;
                owner.DispatchEvent(EventObject.FRAME_EVENT, new EventObject { type = EventObject.FRAME_EVENT, name = name });
            }
        }
    }
}
