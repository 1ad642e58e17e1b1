/*
 * Sets this object's Image sprite from a colour type and a layer index: Black and Grey types use
 * GreyBlackSprites, and White types use WhiteSprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class JRAnimBtnElement : MonoBehaviour
{
    [SerializeField]
    public Sprite[] WhiteSprites, GreyBlackSprites;
    public int layer;

    public void SetBtnSprite(string type,int layerNo)
    {
        layer = layerNo;
        switch(type)
        {
            case "BlackH":
            case "BlackV":
            case "GreyV":
            case "GreyH":
                // layerNo indexes the array directly; any other type leaves the sprite unchanged
                // but still stores layer.
                GetComponent<Image>().sprite = (GreyBlackSprites[layerNo]);
                break;
            case "WhiteV":
            case "WhiteH":
                GetComponent<Image>().sprite = (WhiteSprites[layerNo]);
                break;
        }
    }
}
