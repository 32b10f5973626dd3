/*
 * Keeps a flag that is true while the mouse pointer is over this object's collider.
 */
using UnityEngine;

public class ImageModesDisabler : MonoBehaviour {
    public EditorMenu editorMenu;

    private bool blockMouseOver = false;
	// Update is called once per frame
	void Update () {
		
	}
    void OnMouseOver()
    {
        blockMouseOver = true;
    }

    void OnMouseExit()
    {
        blockMouseOver = false;
    }
}
