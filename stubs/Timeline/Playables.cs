// Stand-in for Unity's Playables and Timeline packages: a graph of playables whose behaviours get
// OnGraphStart on Play and ProcessFrame on each Evaluate, and tracks that hold clips. The
// PlayableDirector's part (building the graph from a track and evaluating it) is done by its caller.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Playables
{
    public class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable)
        {
        }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
        }
    }

    public struct FrameData
    {
    }

    public interface IExposedPropertyTable
    {
    }

    /// <summary>
    /// With no director's table of bindings here, it resolves to its default value.
    /// </summary>
    public struct ExposedReference<T> where T : Object
    {
        public T defaultValue;

        public T Resolve(IExposedPropertyTable resolver) => defaultValue;
    }

    internal class PlayableNode
    {
        internal PlayableGraph mGraph;
        internal PlayableBehaviour mBehaviour;
        internal Playable[] mInputs;
        internal bool mIsInput;
        internal double mTime;
    }

    public struct Playable
    {
        internal PlayableNode mNode;

        public int GetInputCount() => mNode.mInputs.Length;
        public Playable GetInput(int inputIndex) => mNode.mInputs[inputIndex];
        public PlayableGraph GetGraph() => mNode.mGraph;
        public double GetTime() => mNode.mTime;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        internal PlayableNode mNode;

        /// <summary>
        /// The behaviour is a copy of the template's public and serialized fields, as Unity makes it.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template)
        {
            var behaviour = new T();
            Object.CopyFields(template, behaviour, new Dictionary<object, object>());
            return graph.Add(behaviour, 0);
        }

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount) => graph.Add(new T(), inputCount);

        public T GetBehaviour() => (T)mNode.mBehaviour;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable { mNode = playable.mNode };
        public static explicit operator ScriptPlayable<T>(Playable playable) => new ScriptPlayable<T> { mNode = playable.mNode };
    }

    public class PlayableGraph
    {
        readonly List<PlayableNode> mNodes = new List<PlayableNode>();

        public static PlayableGraph Create() => new PlayableGraph();

        internal ScriptPlayable<T> Add<T>(T behaviour, int inputCount) where T : PlayableBehaviour, new()
        {
            var node = new PlayableNode { mGraph = this, mBehaviour = behaviour, mInputs = new Playable[inputCount] };
            mNodes.Add(node);
            return new ScriptPlayable<T> { mNode = node };
        }

        public bool Connect(Playable source, int sourceOutputPort, Playable destination, int destinationInputPort)
        {
            // sourceOutputPort is ignored here, while Unity connects from the given output port.
            destination.mNode.mInputs[destinationInputPort] = source;
            source.mNode.mIsInput = true;
            return true;
        }

        public void Play()
        {
            foreach (PlayableNode node in mNodes)
            {
                node.mBehaviour.OnGraphStart(new Playable { mNode = node });
            }
        }

        public void Evaluate(float deltaTime)
        {
            foreach (PlayableNode node in mNodes)
            {
                node.mTime += deltaTime;
            }
            foreach (PlayableNode node in mNodes)
            {
                // Every node gets ProcessFrame, in the order the nodes were added and with null
                // playerData; Unity instead passes a track's mixer the object bound to that track.
                node.mBehaviour.ProcessFrame(new Playable { mNode = node }, new FrameData(), null);
            }
        }

        public Playable GetRootPlayable(int index) => new Playable { mNode = mNodes.Where(node => !node.mIsInput).ElementAt(index) };

        /// <summary>
        /// This is always null here, whereas in Unity it returns the table the director sets for
        /// resolving exposed references.
        /// </summary>
        public IExposedPropertyTable GetResolver() => null;
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }
}

namespace UnityEngine.Timeline
{
    using UnityEngine.Playables;

    public enum ClipCaps
    {
        None = 0
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }

    public class TimelineClip
    {
        public double start;
        public string displayName;
        public Object asset;
    }

    public abstract class TrackAsset : PlayableAsset
    {
        readonly List<TimelineClip> mClips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => mClips;

        public TimelineClip CreateClip<T>() where T : ScriptableObject, new()
        {
            var clip = new TimelineClip { asset = new T() };
            mClips.Add(clip);
            return clip;
        }

        public abstract Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount);

        /// <summary>
        /// The track itself plays nothing: the director plays its mixer and clips.
        /// </summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) => new Playable();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        /// <summary>
        /// The colour is dropped here, whereas Timeline keeps it for the track's display.
        /// </summary>
        public TrackColorAttribute(float r, float g, float b)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackClipTypeAttribute : Attribute
    {
        /// <summary>
        /// The clip type is dropped here, whereas Timeline keeps it to know which clips the track
        /// accepts.
        /// </summary>
        public TrackClipTypeAttribute(Type clipClass)
        {
        }
    }
}
