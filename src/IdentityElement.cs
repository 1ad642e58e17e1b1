/*
 * Holds one selectable identity's id, title, chosen flag and linked object.
 */
using System.Resources;
using UI.PC.Tool;
using UnityEngine;
using UnityEngine.UI;


public class IdentityElement : MonoBehaviour
{
    public string Id;
    public string Title;
    public bool IsChoosed;
    public GameObject obj;
   
}
