// Stand-in for Unity's playables (UnityEngine.Playables: Playable, PlayableGraph, PlayableBehaviour, PlayableAsset,
// ScriptPlayable, FrameData, PlayableBinding, PlayState, DirectorWrapMode): a graph is a list of playables; each
// evaluation calls the behaviours' PrepareFrame and ProcessFrame. Nothing is animated or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold, Loop, None }

    public struct FrameData
    {
        public float deltaTime { get; internal set; }
    }

    public struct PlayableBinding
    {
        public string streamName { get; internal set; }
        public Object sourceObject { get; internal set; }
    }

    public struct PlayableGraph
    {
        internal readonly GraphData data;

        internal PlayableGraph(GraphData data) { this.data = data; }

        public static PlayableGraph Create() { return new PlayableGraph(new GraphData()); }
        public bool IsValid() { return data != null && !data.destroyed; }
        public void Destroy() { if (data != null) data.destroyed = true; }

        internal PlayableNode Add(PlayableBehaviour behaviour)
        {
            if (!IsValid()) throw new InvalidOperationException("The PlayableGraph is invalid");
            PlayableNode n = new PlayableNode { behaviour = behaviour };
            data.nodes.Add(n);
            return n;
        }

        // Calls PrepareFrame then ProcessFrame on every behaviour of the graph.
        public void Evaluate(float deltaTime = 0f)
        {
            if (!IsValid()) return;
            FrameData info = new FrameData { deltaTime = deltaTime };
            // Each node is processed in the order it was added, without connections and with null
            // playerData, whereas Unity walks the graph from its outputs.
            foreach (PlayableNode n in data.nodes.ToArray())
                n.behaviour?.PrepareFrame(new Playable(n), info);
            foreach (PlayableNode n in data.nodes.ToArray())
                n.behaviour?.ProcessFrame(new Playable(n), info, null);
        }
    }

    internal sealed class GraphData
    {
        internal readonly List<PlayableNode> nodes = new List<PlayableNode>();
        internal PlayableDirector owner;
        internal bool destroyed;
    }

    internal sealed class PlayableNode
    {
        internal PlayableBehaviour behaviour;
    }

    public struct Playable
    {
        internal readonly PlayableNode node;

        internal Playable(PlayableNode node) { this.node = node; }

        /// <summary>
        /// This stub ignores inputCount and gives the node no inputs; in Unity the playable gets
        /// that many input ports.
        /// </summary>
        public static Playable Create(PlayableGraph graph, int inputCount = 0) { return new Playable(graph.Add(null)); }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        readonly PlayableNode node;

        ScriptPlayable(PlayableNode node) { this.node = node; }

        /// <summary>
        /// As in Playable.Create, this stub ignores inputCount, unlike Unity.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return new ScriptPlayable<T>(graph.Add(new T()));
        }

        public static implicit operator Playable(ScriptPlayable<T> playable) { return new Playable(playable.node); }
    }

    // Hooks called as the graph plays; a behaviour overrides those it needs.
    public abstract class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        public virtual double duration { get { return 0; } }
        public virtual IEnumerable<PlayableBinding> outputs { get { return Array.Empty<PlayableBinding>(); } }
    }
}
