// Stand-in for Unity's Timeline package (UnityEngine.Timeline: TimelineAsset, TrackAsset, AnimationTrack,
// TimelineClip): a timeline is a list of named tracks, each a list of clips with start and duration; its duration is
// the end of its longest track; each track is one output, bound by a PlayableDirector to a scene object. A host or a
// test makes one with ScriptableObject.CreateInstance<TimelineAsset>(), CreateTrack and CreateDefaultClip.
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        readonly List<TrackAsset> tracks = new List<TrackAsset>();

        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset
        {
            T track = ScriptableObject.CreateInstance<T>();
            track.name = name;
            tracks.Add(track);
            return track;
        }

        public TrackAsset GetOutputTrack(int index) { return tracks[index]; }
        public IEnumerable<TrackAsset> GetOutputTracks() { return tracks.ToArray(); }

        public override double duration
        {
            get
            {
                double d = 0;
                foreach (TrackAsset t in tracks) if (t.duration > d) d = t.duration;
                return d;
            }
        }

        public override IEnumerable<PlayableBinding> outputs
        {
            get
            {
                List<PlayableBinding> l = new List<PlayableBinding>();
                foreach (TrackAsset t in tracks) l.AddRange(t.outputs);
                return l;
            }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            foreach (TrackAsset t in tracks) t.CreatePlayable(graph, owner);
            return Playable.Create(graph, tracks.Count);
        }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();

        // A clip of 5 seconds placed after the track's last one.
        public TimelineClip CreateDefaultClip()
        {
            TimelineClip clip = new TimelineClip { start = duration, duration = 5 };
            clips.Add(clip);
            return clip;
        }

        // Where the track's last clip ends.
        public override double duration
        {
            get
            {
                double d = 0;
                foreach (TimelineClip c in clips) if (c.end > d) d = c.end;
                return d;
            }
        }

        public override IEnumerable<PlayableBinding> outputs
        {
            get { return new[] { new PlayableBinding { streamName = name, sourceObject = this } }; }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            foreach (TimelineClip c in clips)
                if (c.asset is PlayableAsset a) a.CreatePlayable(graph, owner);
            return Playable.Create(graph, clips.Count);
        }
    }

    public class AnimationTrack : TrackAsset { }

    public class TimelineClip
    {
        public double start { get; set; }
        public double duration { get; set; }
        public double end { get { return start + duration; } }
        public Object asset { get; set; }
    }
}
