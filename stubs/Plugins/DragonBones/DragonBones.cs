// Stand-in for the DragonBones Unity runtime: armature components whose animations run on engine time and report completion to listeners.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public partial class EventObject
    {
        public const string COMPLETE = "complete";

        public Armature armature;
        public AnimationState animationState;
    }

    public partial class AnimationState
    {
        public string name { get; internal set; }
        /// <summary>Length of one play of the animation, in seconds.</summary>
        public float totalTime { get; internal set; }
        internal int playTimes;
        internal float currentTime;
    }

    public partial class Armature
    {
        internal readonly Dictionary<string, List<ListenerDelegate<EventObject>>> listeners =
            new Dictionary<string, List<ListenerDelegate<EventObject>>>();

        internal Armature()
        {
            animation = new Animation(this);
        }

        public Animation animation { get; }

        internal void Dispatch(string type, AnimationState state)
        {
            List<ListenerDelegate<EventObject>> list;
            if (!listeners.TryGetValue(type, out list))
            {
                return;
            }
            var eventObject = new EventObject { armature = this, animationState = state };
            foreach (var listener in list.ToArray())
            {
                listener(type, eventObject);
            }
        }
    }

    public partial class Animation
    {
        /// <summary>Engine time that one play of any animation lasts.</summary>
        public const float PlayDuration = 0.5f;

        private readonly Armature armature;

        internal Animation(Armature armature)
        {
            this.armature = armature;
        }

        public AnimationState lastAnimationState { get; private set; }
        public string lastAnimationName { get { return lastAnimationState == null ? null : lastAnimationState.name; } }
        private bool isPlaying;

        /// <summary>playTimes: 0 loops without end, -1 (the default) and 1 play once, n plays n times.</summary>
        public AnimationState Play(string animationName, int playTimes = -1)
        {
            lastAnimationState = new AnimationState
            {
                name = animationName,
                totalTime = PlayDuration,
                playTimes = playTimes < 0 ? 1 : playTimes
            };
            isPlaying = true;
            return lastAnimationState;
        }

        /// <summary>Stops the named animation, or whatever plays when the name is null.</summary>
        public void Stop(string animationName)
        {
            if (animationName == null || animationName == lastAnimationName)
            {
                isPlaying = false;
            }
        }

        internal void Advance(float deltaTime)
        {
            var state = lastAnimationState;
            if (!isPlaying || state.playTimes == 0)
            {
                return;
            }
            state.currentTime += deltaTime;
            if (state.currentTime >= state.totalTime * state.playTimes)
            {
                isPlaying = false;
                armature.Dispatch(EventObject.COMPLETE, state);
            }
        }
    }

    public partial class UnityArmatureComponent : MonoBehaviour
    {
        public int sortingOrder { get; set; }

        /// <summary>The animation a scene or prefab object starts playing once by itself; none when empty.</summary>
        public string animationName;

        /// <summary>Runtime state belongs to this component; a copy made from it gets its own.</summary>
        public Armature armature { get; } = new Armature();

        public Animation animation { get { return armature.animation; } }

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            List<ListenerDelegate<EventObject>> list;
            if (!armature.listeners.TryGetValue(type, out list))
            {
                armature.listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            }
            list.Add(listener);
        }

        private void Start()
        {
            if (!string.IsNullOrEmpty(animationName) && animation.lastAnimationState == null)
            {
                animation.Play(animationName, 1);
            }
        }

        private void Update()
        {
            animation.Advance(Time.deltaTime);
        }
    }
}
