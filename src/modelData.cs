/// <summary>
/// One model's state in a snapshot, found again by name.
/// </summary>
public struct modelData
{
    public string name;
    public bool isselect;
    public bool isTrans;
    public bool isActive;
    public bool isSignShow;
    public int indexState;
}
