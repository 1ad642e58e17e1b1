// Stand-in for the Unity engine (UnityEngine.Animation, AnimationClip): the legacy animation player; a clip plays
// for its length in game time and moves nothing.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Animation : Behaviour
    {
        float playStart = float.NegativeInfinity;

        public AnimationClip clip { get; set; }

        public bool isPlaying { get { return clip != null && Time.time < playStart + clip.length; } }

        // Plays the default clip from its start; false when there is none.
        public bool Play()
        {
            if (clip == null) return false;
            playStart = Time.time;
            return true;
        }
        public bool Play(string animation) { return clip != null && clip.name == animation && Play(); }
        public void Stop() { playStart = float.NegativeInfinity; }
    }
}
