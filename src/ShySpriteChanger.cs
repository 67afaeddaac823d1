/*
 * Swaps a sprite out of sight. ChangeToSprite sends targetTransform toward hidingPlace. The sprite
 * is replaced once it arrives, and the transform then moves back to the position recorded at
 * Start.
 */
using UnityEngine;

public class ShySpriteChanger : MonoBehaviour {

	public Transform targetTransform;
	public Transform hidingPlace;
	public SpriteRenderer renderer;

	public float moveSpeed;

	Vector3 initialLocation;
	bool isChanging;
	Sprite targetSprite;

	// Use this for initialization
	void Start () {
		initialLocation = targetTransform.position;
	}

	/// <summary>
	/// Counts as arrived within 0.001 units.
	/// </summary>
	bool IsAtTarget() {
		return (targetTransform.position - hidingPlace.position).magnitude < 0.001;
	}

	public void ChangeToSprite(Sprite sprite){
		targetSprite = sprite;
		isChanging = true;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 targetVec = isChanging ? hidingPlace.position : initialLocation;

		if (isChanging && IsAtTarget ()) {
			renderer.sprite = targetSprite;
			isChanging = false;
		}

		Vector3 diff = targetVec - targetTransform.position;
		// Each step is the remaining distance capped at moveSpeed per second, so the transform
		// stops on its target without overshooting.
		diff = diff.normalized * Mathf.Min (Time.deltaTime * moveSpeed, diff.magnitude);

		targetTransform.position += diff;
	}
}
