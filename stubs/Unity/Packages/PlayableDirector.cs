// Stand-in for Unity's timeline player (UnityEngine.Playables.PlayableDirector): plays its playableAsset (a
// TimelineAsset) by advancing time each frame while playing, wrapping at the end as extrapolationMode says; Play and
// Evaluate build the asset's graph (each clip's CreatePlayable) and evaluate its behaviours. Tracks are bound to scene
// objects by SetGenericBinding. Nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public class PlayableDirector : MonoBehaviour
    {
        // A class (not a dictionary) so that Instantiate copies it with references into the copy.
        [Serializable]
        class Binding
        {
            public Object key;
            public Object value;
        }

        readonly List<Binding> bindings = new List<Binding>();
        PlayableGraph graph;

        public PlayableAsset playableAsset { get; set; }
        public double time { get; set; }
        public double duration { get { return playableAsset != null ? playableAsset.duration : 0; } }
        public PlayState state { get; private set; }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;

        public void SetGenericBinding(Object key, Object value)
        {
            Binding b = bindings.Find(x => x.key == key);
            if (b == null) bindings.Add(new Binding { key = key, value = value });
            else b.value = value;
        }

        public Object GetGenericBinding(Object key) { return bindings.Find(x => x.key == key)?.value; }

        public void Play()
        {
            if (state == PlayState.Playing || !Build()) return;
            state = PlayState.Playing;
            foreach (PlayableNode n in graph.data.nodes.ToArray()) n.behaviour?.OnGraphStart(new Playable(n));
            foreach (PlayableNode n in graph.data.nodes.ToArray()) n.behaviour?.OnBehaviourPlay(new Playable(n), new FrameData());
        }

        public void Pause()
        {
            if (state != PlayState.Playing) return;
            state = PlayState.Paused;
            foreach (PlayableNode n in graph.data.nodes.ToArray()) n.behaviour?.OnBehaviourPause(new Playable(n), new FrameData());
        }

        // Ends play: the graph is taken down and time goes back to 0.
        public void Stop()
        {
            Pause();
            if (OwnGraph())
            {
                foreach (PlayableNode n in graph.data.nodes.ToArray()) n.behaviour?.OnGraphStop(new Playable(n));
                graph.Destroy();
            }
            time = 0;
        }

        // Shows the asset at the current time: its graph's behaviours are evaluated.
        public void Evaluate()
        {
            if (Build()) graph.Evaluate(0f);
        }

        void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            double d = duration;
            if (time >= d)
            {
                switch (extrapolationMode)
                {
                    case DirectorWrapMode.Loop: time = d > 0 ? time % d : 0; break;
                    case DirectorWrapMode.Hold: time = d; break;
                    default: Stop(); return;
                }
            }
            graph.Evaluate(Time.deltaTime);
        }

        void OnDestroy() { Stop(); }

        bool OwnGraph() { return graph.IsValid() && graph.data.owner == this; }

        // The graph of playableAsset for this object (one copied from a prefab is not ours); false without an asset.
        bool Build()
        {
            if (OwnGraph()) return true;
            if (playableAsset == null) return false;
            graph = PlayableGraph.Create();
            graph.data.owner = this;
            playableAsset.CreatePlayable(graph, gameObject);
            return true;
        }
    }
}
