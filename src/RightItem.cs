/*
 * Clicking scrolls the bookmark view to the entry named by this label's trimmed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightItem : MonoBehaviour {

	public  Text label;
    public  BookMarksNode nodelItem;



    public void ClickBtn () {

        BookMarkUIManager.instance.SetScrollViewPosition(label.text.Trim());
	}
}
