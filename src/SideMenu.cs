/*
 * Slides the menu in on Show and out on Hide by shifting its pivot over about a third of a second
 * of unscaled time. It deactivates itself once fully hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideMenu : MonoBehaviour
{
	private RectTransform rect;

	public bool visible = false;

	private float scale = 0f;

	void Start(){
		rect = GetComponent<RectTransform>();
	}

	void Update(){
		if (visible)
			scale = Mathf.Clamp(scale + Time.unscaledDeltaTime * 3f, 0f, 1f);
		else
			scale = Mathf.Clamp(scale - Time.unscaledDeltaTime * 3f, 0f, 1f);
		var offsetX = Mathf.Pow(Mathf.Pow(scale, 0.5f), 0.5f);
		// Pivot x moves from 1 (hidden) to 0 (shown) with fourth-root easing, which shifts the
		// rect by its own width.
		rect.pivot = new Vector2(1f - offsetX, 0.5f);
		
		if (!visible && scale == 0f)
			gameObject.SetActive(false);
	}

	public void Show(){
		visible = true;
		scale = 0f;
		if (rect == null)
			rect = GetComponent<RectTransform>();
		rect.pivot = new Vector2(1f, 0.5f);
		gameObject.SetActive(true);
	}

	public void Hide(){
		visible = false;
		scale = 1f;
	}

	public void Toggle(){
		if (visible)
			Hide();
		else
			Show();
	}
}
