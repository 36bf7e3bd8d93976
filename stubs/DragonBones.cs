// DragonBones: a plain stand-in of the DragonBones skeletal-animation renderer, for running the game's
// scripts without Unity. Nothing is drawn: an animation has a name and a length (1 s unless the host
// calls SetDuration), runs over game time (StepAll, once a frame) and after playTimes plays sends
// "complete" to the listeners; playTimes -1 or 0 loops forever. armature.flipX is only kept.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class UnityArmatureComponent : MonoBehaviour
    {
        private static readonly List<UnityArmatureComponent> _all = new List<UnityArmatureComponent>();

        public Animation animation;
        public Armature armature = new Armature();
        private List<KeyValuePair<string, ListenerDelegate<EventObject>>> _listeners = new List<KeyValuePair<string, ListenerDelegate<EventObject>>>();
        private bool _registered;

        public UnityArmatureComponent() { animation = new Animation(this); }

        // 场景(宿主)给某个动画另设时长, 秒
        internal override string Describe() => $"animation={animation.lastAnimationState?.name} playing={animation.lastAnimationState?.isPlaying == true} flipX={armature.flipX}";

        public void SetDuration(string animationName, float seconds) { animation.durations[animationName] = seconds; }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            _listeners.Add(new KeyValuePair<string, ListenerDelegate<EventObject>>(type, listener));
        }

        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            int i = _listeners.FindLastIndex(l => l.Key == type && l.Value == listener);
            if (i >= 0) _listeners.RemoveAt(i);
        }

        internal void Register()
        {
            if (!_registered) { _registered = true; _all.Add(this); }
        }

        // 克隆得到自己的动画、骨架和监听列表 (时长照抄, 监听不抄)
        internal override void OnCloned()
        {
            Animation old = animation;
            animation = new Animation(this);
            foreach (var d in old.durations) animation.durations[d.Key] = d.Value;
            armature = new Armature { flipX = armature.flipX };
            _listeners = new List<KeyValuePair<string, ListenerDelegate<EventObject>>>();
            _registered = false;
        }

        // 引擎每帧调用一次: 推进激活的组件, 去掉已销毁的
        internal static void StepAll(float dt)
        {
            _all.RemoveAll(c => c == null);
            foreach (UnityArmatureComponent c in _all.ToArray())
            {
                if (c == null || !c.gameObject.activeInHierarchy) continue;
                AnimationState s = c.animation.lastAnimationState;
                if (s == null || !s.isPlaying) continue;
                s.currentTime += dt;
                if (s.playTimes > 0 && s.currentTime >= s.playTimes * s.totalTime)
                {
                    s.currentTime = s.playTimes * s.totalTime;
                    s.isPlaying = false;
                    // Only the complete event is sent; DragonBones also sends others, such as
                    // start and loopComplete.
                    var e = new EventObject { type = EventObject.COMPLETE, animationState = s };
                    foreach (var l in c._listeners.ToArray())
                        if (l.Key == EventObject.COMPLETE) EngineHost.Guard(() => l.Value(EventObject.COMPLETE, e));
                }
            }
        }
    }

    public class Animation
    {
        internal readonly Dictionary<string, float> durations = new Dictionary<string, float>();
        private readonly UnityArmatureComponent _owner;
        public AnimationState lastAnimationState;

        internal Animation(UnityArmatureComponent owner) { _owner = owner; }

        /// <summary>
        /// In this stub, playTimes -1 loops forever; in DragonBones, -1 takes the play count from
        /// the animation data and 0 loops forever.
        /// </summary>
        public AnimationState Play(string animationName, int playTimes = -1)
        {
            _owner.Register();
            float len;
            if (!durations.TryGetValue(animationName, out len)) len = 1f;
            lastAnimationState = new AnimationState { name = animationName, totalTime = len, playTimes = playTimes };
            return lastAnimationState;
        }
    }

    public class AnimationState
    {
        public string name;
        public float totalTime;
        public int playTimes;
        public float currentTime;
        public bool isPlaying = true;
        public bool isCompleted => !isPlaying;
    }

    public class EventObject
    {
        public const string COMPLETE = "complete";
        public string type;
        public AnimationState animationState;
    }

    public class Armature
    {
        public bool flipX;
    }

    /// <summary>
    /// Slot has no members in this stub.
    /// </summary>
    public class Slot { }
}
