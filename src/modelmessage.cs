/// <summary>
/// A model's standard state, compared with its current one when a snapshot is taken.
/// </summary>
public struct modelmessage
{
    public bool isActive;
    public bool isselect;
    public bool isSignShow;
    public bool isTrans;
}
