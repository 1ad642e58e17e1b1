/// <summary>
/// Device class set by PublicData; POOL unloads scene models sooner (LoadPrefab.LoadModelForWork).
/// </summary>
public enum Run_Quality
{
    GOOD,
    POOL
}
