/// <summary>
/// Keeps the scene the app shows: the main scene (a ydjp_noun entered by ModelControll.ChangeView)
/// and the sub-scene opened over it (isolate, split, start/stop, ...), null when none.
/// </summary>
public class SceneManagement
{
    public static SceneManagement instance = new SceneManagement();

    public ZalmelioScene CurrentMainScene { get; private set; }

    public ZalmelioScene CurrentSubScene { get; private set; }

    public void SetCurrentMainScene(string name, SceneTYPE type)
    {
        CurrentMainScene = new ZalmelioScene(name, type);
    }

    public void SetCurrentSubScene(string name, SceneTYPE type)
    {
        CurrentSubScene = new ZalmelioScene(name, type);
    }

    public void ClearCurrentSubScene()
    {
        CurrentSubScene = null;
    }
}

/// <summary>
/// Names equal ydjp_noun.sceneType (Enum.Parse in ModelControll.SetSceneType).
/// </summary>
public enum SceneTYPE
{
    NULL,
    ACU,
    DrawLine,
    CFD,
    MODELS,
    SPLIT,
    START_STOP,
    ISOLATE,
    MUSCLE_ANIMATION,
    BONE_SIGN,
    BONE_STRUCTRURE,
    ARTERY_SUPPORT,
    NERVE_SUPPORT,
    ALL_BONE_SIGN,
    ALL_START_STOP,
    ALL_BONE_STRUCTRURE,
    PSJ,
    AR
}
