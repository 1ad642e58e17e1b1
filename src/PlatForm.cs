/// <summary>
/// The platform the app runs on (PublicData.platform).
/// </summary>
public enum PlatForm
{
    Android
}
