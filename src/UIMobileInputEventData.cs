/*
 * Carries a position, a movement delta and an optional zoom change.
 */
using UnityEngine;

public class UIMobileInputEventData
{
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaZoom;

	/// <summary>
	/// deltaZoom defaults to 0 when only a move is reported.
	/// </summary>
	public UIMobileInputEventData(Vector2 position, Vector2 deltaPosition, float deltaZoom = 0)
    {
		this.position = position;
		this.deltaPosition = deltaPosition;
		this.deltaZoom = deltaZoom;
    }
}
