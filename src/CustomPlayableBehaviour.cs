/*
 * Declares a Timeline playable asset whose CreatePlayable returns a generic playable with zero
 * inputs, and a PlayableBehaviour subclass whose graph, play, pause and frame callbacks all do
 * nothing.
 */
using UnityEngine;
using UnityEngine.Playables;

[System.Serializable]
public class NewPlayableAsset : PlayableAsset
{

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        return Playable.Create(graph, 0);
    }
}

public class NewPlayableBehaviour : PlayableBehaviour
{
    public override void OnGraphStart(Playable playable)
    {
    }

    public override void OnGraphStop(Playable playable)
    {
    }

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
    }
    public override void PrepareFrame(Playable playable, FrameData info)
    {
    }
}
