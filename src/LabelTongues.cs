/*
 * Slides a set of transforms between their scene positions and hidden target locations at a capped
 * speed. Start records each transform's position, snaps it to its target and marks everything
 * visible, so the first frames slide everything back out. SetVisible(false) sends them back to
 * their targets.
 */
using UnityEngine;

public class LabelTongues : MonoBehaviour {

	/// <summary>
	/// Pairs an object to move with the place where it hides. startPoint is filled in by Start.
	/// </summary>
	[System.Serializable]
	public class HiddenThing {
		public Transform thing;
		public Transform targetLocation;
		[HideInInspector]
		public Vector3 startPoint;
	}

	const float SPEED = 4000;

	public HiddenThing[] things;

	bool isVisible = false;

	// Use this for initialization
	void Start () {
		foreach (HiddenThing thing in things) {
			thing.startPoint = thing.thing.position;
			thing.thing.position = thing.targetLocation.position;
		}
		isVisible = true;
	}

	public void SetVisible(bool isVisible){
		this.isVisible = isVisible;
	}
	
	// Update is called once per frame
	void Update () {
		foreach (HiddenThing thing in things) {
			Vector3 targetPosition = isVisible ? thing.startPoint : thing.targetLocation.position;
			Vector3 delta = targetPosition - thing.thing.position;
			
			// Steps are capped at SPEED units per second, about 66.7 units at 1/60 s. A nearer
			// target is reached exactly, without overshoot.
			if (delta.magnitude > Time.deltaTime * SPEED){
				delta = delta.normalized * Time.deltaTime * SPEED;
			}
			
			thing.thing.position += delta;
		}
	}
}
