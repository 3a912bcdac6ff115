/*
 * Moves a hand-cursor image to follow the mouse and swaps its sprite according to the current
 * input.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviewHandScript : MonoBehaviour
{
	private RectTransform rect;
	private Image img;

	public Sprite icon_Default;
	public Sprite icon_Click;
	public Sprite icon_Move;
	public Sprite icon_Zoom;

	void Start(){
		rect = GetComponent<RectTransform>();
		img = GetComponent<Image>();
	}

	void Update(){
		// The normalised mouse position is used for both anchors, which pins the image to the
		// pointer at any resolution.
		var pos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
		rect.anchorMin = pos;
		rect.anchorMax = pos;
		// Priority order: scrolling shows zoom, left shift with the left button shows move, and
		// the left button alone shows click.
		if (Input.mouseScrollDelta.magnitude > 0f)
			img.sprite = icon_Zoom;
		else if (Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButton(0))
			img.sprite = icon_Move;
		else if (Input.GetMouseButton(0))
			img.sprite = icon_Click;
		else
			img.sprite = icon_Default;
	}
}
