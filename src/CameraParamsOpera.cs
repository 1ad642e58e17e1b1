using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Sets and reads the view stored with content (ydjp_bzjg/ydjp_rgb/TriggerSubmodel.camera_params,
/// ydjp_animation.camera_params_L/R): the JSON of DB_Classes.camera_params, i.e.
/// {"camera_pos":{"x":..,"y":..,"z":..},"camera_parent_rot":{..},"camera_parent_pos":{..}}; the main
/// camera's local position and its parent's local euler angles and position. Names may come without
/// quotes (MenuItemManager strips every '"').
/// </summary>
public class CameraParamsOpera
{
    public static CameraParamsOpera instance = new CameraParamsOpera();

    public void ChangeCamera(string cameraParams)
    {
        JObject param = JObject.Parse(cameraParams);
        Transform cam = Camera.main.transform;
        cam.localPosition = ToVector3(param["camera_pos"]);
        if (cam.parent != null)
        {
            cam.parent.localEulerAngles = ToVector3(param["camera_parent_rot"]);
            cam.parent.localPosition = ToVector3(param["camera_parent_pos"]);
        }
    }

    public string GetCameraParam()
    {
        Transform cam = Camera.main.transform;
        JObject param = new JObject();
        param["camera_pos"] = ToJson(cam.localPosition);
        param["camera_parent_rot"] = ToJson(cam.parent != null ? cam.parent.localEulerAngles : Vector3.zero);
        param["camera_parent_pos"] = ToJson(cam.parent != null ? cam.parent.localPosition : Vector3.zero);
        return param.ToString(Newtonsoft.Json.Formatting.None);
    }

    private static Vector3 ToVector3(JToken v)
    {
        return new Vector3((float)v["x"], (float)v["y"], (float)v["z"]);
    }

    private static JObject ToJson(Vector3 v)
    {
        JObject o = new JObject();
        o["x"] = v.x;
        o["y"] = v.y;
        o["z"] = v.z;
        return o;
    }
}
