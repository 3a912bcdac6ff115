/*
 * Detects two-finger gestures each frame and reports them to subclasses through OnMultiTouch, then
 * calls OnUpdate on every frame.
 */
using UnityEngine;

public class UIMobileInput : MonoBehaviour
{

	private void Update()
	{
		if (Input.touchCount > 1)
		{
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);

			// Both touches must be moving, or no gesture is reported that frame.
			if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)
			{
				// The mean of the two deltas is divided by the screen size, so a 100-pixel move on
				// a 1000-pixel-wide screen gives x = 0.1.
				var center = (touchZero.deltaPosition + touchOne.deltaPosition)/2.0f;
				center.x /= Screen.width;
				center.y /= Screen.height;

				float touchDistance = Vector2.Distance(touchZero.position, touchOne.position);
				// The ratio of distances, for example 120 / 100 = 1.2 when the offset fingers are
				// farther apart.
				float zoomChangeFactor = Vector2.Distance(touchZero.position + touchZero.deltaPosition, touchOne.position + touchOne.deltaPosition)/ touchDistance;

				OnMultiTouch(touchZero.position, touchOne.position, center, zoomChangeFactor);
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
