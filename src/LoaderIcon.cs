/*
 * Spins the circle one full turn per second of scaled time, so it stops when timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoaderIcon : MonoBehaviour
{
	public RectTransform circle;

	void Update(){
		var euler = circle.localRotation.eulerAngles;
		euler.z += Time.deltaTime * 360f;
		circle.localRotation = Quaternion.Euler(euler);
	}
}
