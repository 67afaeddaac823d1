using UnityEngine;

/// <summary>
/// Puts a tongue segment at the point that the tongue renderer works out for it each frame.
/// </summary>
public class ContinuousMover : MonoBehaviour {

	public void ContinuousMove(Vector3 position) {
		transform.position = position;
	}
}
