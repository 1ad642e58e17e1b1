/*
 * Spreads all models apart and back: Boom multiplies each model's world position by num, ClearBoom
 * divides by it, and isboom stops either one from running twice in a row.
 */
using System.Linq;
using UnityEngine;

public class twoFingerLocation
{
    public Vector2 fignger0Position;
    public Vector2 fignger1Position;
}

public class boom : MonoBehaviour
{
    public float num = 5;
    public static boom instance;
    public bool isboom;
    private void Awake()
    {
        instance = this;
    }

    public void Boom()
    {
        if (!isboom&&gameObject.activeSelf)
        {
            foreach (Model item in ModelControll.instance.allModelData.Values.ToArray())
            {
                // Example with num 5: a model at (1, 0, 2) moves to (5, 0, 10), so the scaling is
                // about the world origin.
                item.gameObject.transform.position *= num;
            }
            isboom = true;
        }
    }
    public void ClearBoom()
    {
        if (isboom && gameObject.activeSelf)
        {
            foreach (Model item in ModelControll.instance.allModelData.Values.ToArray())
            {
                item.gameObject.transform.position /= num;
            }
            isboom = false;
        }
    }
    private void Update()
    {
    }
}
