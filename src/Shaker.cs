/*
 * Jitters the object each frame by a random offset within plus or minus shakiness on x and y.
 */
using UnityEngine;

public class Shaker : MonoBehaviour
{
	public float shakiness;

	Vector3 offset;
	float GenValue() {
		return Random.Range (-shakiness, shakiness);
	}

	void Update () {
		Vector3 newOffset = new Vector3 (GenValue (), GenValue (), 0);
		// Removing the previous offset first keeps the jitter centred on the position the object
		// would otherwise have.
		transform.position -= offset;
		transform.position += newOffset;

		offset = newOffset;
	}
}
