/// <summary>
/// Holds a scene name, readable only through GetSceneName, and a publicly settable scene type.
/// </summary>
public class ZalmelioScene
{
    private string Secen_Noun;
    public SceneTYPE SceneType;
    public ZalmelioScene(string name , SceneTYPE type)
    {
        this.Secen_Noun = name;
        this.SceneType = type;
    }
    public string GetSceneName() { return Secen_Noun; }
}
