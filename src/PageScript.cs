/*
 * Base class for pages slid by AppCanvas.FadePages, which calls OnShowPage when the slide starts
 * and OnHidePage when it ends.
 */
using UnityEngine;

public class PageScript : MonoBehaviour
{
	private RectTransform rect;

    public RectTransform GetRect(){
		if (rect == null)
			rect = GetComponent<RectTransform>();
		return rect;
	}

	public virtual void OnShowPage(){
	}

	public virtual void OnHidePage(){

	}
}
