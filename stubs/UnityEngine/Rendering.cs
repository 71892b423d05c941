// Stand-in for the Unity engine's rendering and animation data. Nothing is drawn or animated: the
// components hold what the scripts set, and AnimationCurve evaluates its keys.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>
    /// A blank placeholder with a name.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// Its Renderer is a separate component on the same object, as in Unity.
    /// </summary>
    public class ParticleSystem : Component
    {
        MinMaxGradient mStartColor;

        public MainModule main => new MainModule { mSystem = this };

        public struct MainModule
        {
            internal ParticleSystem mSystem;

            public MinMaxGradient startColor
            {
                get { return mSystem.mStartColor; }
                set { mSystem.mStartColor = value; }
            }
        }

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;

            public MinMaxGradient(Color min, Color max)
            {
                colorMin = min;
                colorMax = max;
            }
        }
    }

    /// <summary>
    /// Holds its parameters; a set trigger reads true, as until a transition takes it (there are none
    /// here).
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        internal string mState;
        internal float mNormalizedTime;
        readonly Dictionary<string, bool> mParameters = new Dictionary<string, bool>();

        public void Play(string stateName, int layer, float normalizedTime)
        {
            mState = stateName;
            mNormalizedTime = normalizedTime;
        }

        public void SetTrigger(string name) => mParameters[name] = true;
        public void SetBool(string name, bool value) => mParameters[name] = value;
        public bool GetBool(string name) => mParameters.TryGetValue(name, out bool value) && value;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only raises the flag, which then stays true; in Unity, Play() starts the default clip
        /// and isPlaying turns false again once a clip that does not loop has ended.
        /// </summary>
        public void Play() => isPlaying = true;

        /// <summary>
        /// An unknown name gets a new state in this stub, unlike Unity, which returns null when no
        /// clip has that name.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (!mStates.ContainsKey(name))
                {
                    mStates[name] = new AnimationState();
                }
                return mStates[name];
            }
        }
    }

    public class AnimationState
    {
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent = 0f, float outTangent = 0f)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    /// <summary>
    /// Hermite between keys with their tangents, clamped at both ends.
    /// </summary>
    public class AnimationCurve
    {
        readonly Keyframe[] mKeys;

        public AnimationCurve(params Keyframe[] keys)
        {
            mKeys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (mKeys.Length == 0)
            {
                return 0f;
            }
            if (time <= mKeys[0].time)
            {
                return mKeys[0].value;
            }
            for (int i = 1; i < mKeys.Length; i++)
            {
                Keyframe a = mKeys[i - 1], b = mKeys[i];
                if (time <= b.time)
                {
                    float span = b.time - a.time, t = (time - a.time) / span, t2 = t * t, t3 = t2 * t;
                    return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * span * a.outTangent
                        + (3f * t2 - 2f * t3) * b.value + (t3 - t2) * span * b.inTangent;
                }
            }
            return mKeys[mKeys.Length - 1].value;
        }
    }
}

namespace UnityEngine.Rendering
{
}

namespace UnityEngine.Serialization
{
}
