using UnityEngine;

/// <summary>
/// Turns two-finger moves into pan and zoom values; subclasses override the virtual hooks.
/// </summary>
public class UIMobileInput : MonoBehaviour
{

	private void Update()
	{
		if (Input.touchCount > 1)
		{
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);

			if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)
			{
				// Average finger movement as a fraction of the screen, e.g. 19.2 px on a 1920 px
				// wide screen gives 0.01.
				var center = (touchZero.deltaPosition + touchOne.deltaPosition)/2.0f;
				center.x /= Screen.width;
				center.y /= Screen.height;

				Vector2 touchZeroPrevPos = touchZero.position;
				Vector2 touchOnePrevPos = touchOne.position;
				float prevTouchDeltaMag = Vector2.Distance(touchZeroPrevPos, touchOnePrevPos);
				// Ratio of the next finger distance to the current one: fingers 100 px apart
				// moving to 120 px give 1.2.
				float touchDeltaMag = Vector2.Distance(touchZero.position + touchZero.deltaPosition, touchOne.position + touchOne.deltaPosition)/ prevTouchDeltaMag;

				OnMultiTouch(touchZero.position, touchOne.position, center, touchDeltaMag);
			}
		}

		OnUpdate();
	}

	protected virtual void OnMultiTouch(Vector2 pointer1, Vector2 pointer2, Vector2 normalizedDelta, float zoomChangeFactor)
	{
	}

	protected virtual void OnUpdate()
	{

	}

}
