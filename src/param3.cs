/*
 * Plain data holder: a name and two colours.
 */
using UnityEngine;

public class param3 {

    public string name;
    public Color color;
    public Color color2;
}
