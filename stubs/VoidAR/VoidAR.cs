// Stand-in for the VoidAR augmented-reality SDK: this machine has no AR camera, so starting markerless
// tracking only records that tracking was asked for and says so in the log.
using UnityEngine;

public class VoidAR
{
    static VoidAR instance;
    int trackingStarts;

    public static VoidAR GetInstance()
    {
        if (instance == null)
            instance = new VoidAR();
        return instance;
    }

    public void startMarkerlessTracking()
    {
        trackingStarts++;
        Debug.Log("VoidAR: markerless tracking started (" + trackingStarts + "), no AR camera on this device");
    }
}
