/*
 * A component with one public string field and an empty Update.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    public string name;

    void Update()
    {
        
    }
}
