using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the scene scripts: vector text, frame rate, button looks.
/// </summary>
public static class PublicTools
{
    public static Color DisableColor = new Color(0.5f, 0.5f, 0.5f, 0.6f);

    /// <summary>
    /// True while SetFrame(true) raised the frame rate.
    /// </summary>
    public static bool isHighFrame;

    /// <summary>
    /// "x,y,z", with or without brackets ("(1.0, 2.0, 3.0)").
    /// </summary>
    public static Vector3 Parse(string str)
    {
        return Str2Vector3(str);
    }

    public static Vector3 Str2Vector3(string str)
    {
        string[] xyz = str.Trim().TrimStart('(').TrimEnd(')').Split(',');
        return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The point turned by the euler angles.
    /// </summary>
    public static Vector3 GetWorldPosition(Vector3 position, Vector3 euler)
    {
        return Quaternion.Euler(euler) * position;
    }

    /// <summary>
    /// Raises the frame rate for animations and loading, lowers it again afterwards.
    /// </summary>
    public static void SetFrame(bool high)
    {
        isHighFrame = high;
        Application.targetFrameRate = high ? 60 : 30;
    }

    public static void DisableBtnColor(GameObject bg, GameObject icon, GameObject border)
    {
        SetBtnColor(DisableColor, bg, icon, border);
    }

    public static void EnableBtnColor(GameObject bg, GameObject icon, GameObject border)
    {
        SetBtnColor(Color.white, bg, icon, border);
    }

    private static void SetBtnColor(Color color, params GameObject[] parts)
    {
        foreach (GameObject part in parts)
        {
            Image image = part.GetComponent<Image>();
            if (image != null)
            {
                image.color = color;
            }
        }
    }

    /// <summary>
    /// Shows a and hides b when on, the other way round when off.
    /// </summary>
    public static void ShowOneObject(GameObject a, GameObject b, bool on)
    {
        a.SetActive(on);
        b.SetActive(!on);
    }

    /// <summary>
    /// "#RRGGBB" to a colour.
    /// </summary>
    public static Color Color322Color(string hex)
    {
        string h = hex.TrimStart('#');
        return new Color(Convert.ToByte(h.Substring(0, 2), 16) / 255f, Convert.ToByte(h.Substring(2, 2), 16) / 255f, Convert.ToByte(h.Substring(4, 2), 16) / 255f, 1);
    }

    public static vector3 Vector2vecotor(Vector3 v)
    {
        return new vector3 { x = v.x, y = v.y, z = v.z };
    }

    public static Vector3 vector2Vecotor(vector3 v)
    {
        return new Vector3(v.x, v.y, v.z);
    }

    public static string[] ReturnSplitArray(string str, char separator)
    {
        return str.Split(separator);
    }

    /// <summary>
    /// The SignSelect mask colour under this frame's click, when it hits one of the models whose mask is given
    /// on a marked (not black) spot.
    /// </summary>
    public static bool ClickedMaskColor(Dictionary<Model, Texture2D> masks, out Color color)
    {
        color = Color.black;
        RaycastHit hit;
        if (!Input.GetMouseButtonDown(0) || !Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            return false;
        }
        Model model = hit.transform.GetComponent<Model>();
        Texture2D maskTex;
        if (model == null || !masks.TryGetValue(model, out maskTex) || maskTex == null)
        {
            return false;
        }
        Vector2 pos = hit.textureCoord2;
        color = maskTex.GetPixel((int)(pos.x * maskTex.width), (int)(pos.y * maskTex.height));
        return color != Color.black;
    }

    /// <summary>
    /// A mask colour against a stored 0-255 colour, within the masks' rounding.
    /// </summary>
    public static bool IsSameColor(Vector3 col, Color chosCol)
    {
        return Mathf.Abs(col.x - chosCol.r * 255) <= 4.5f && Mathf.Abs(col.y - chosCol.g * 255) <= 4.5f && Mathf.Abs(col.z - chosCol.b * 255) <= 4.5f;
    }
}
