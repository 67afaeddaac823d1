/*
 * Turns mouse and touch drags into tongue movement for the two kissers. Each finger gets a side
 * when it is first seen, from where it starts relative to the midpoint between the kissers, or the
 * left side in single player. Its per-frame movement, scaled to the screen size and amplified,
 * goes to that side's Kisser. Without touches the mouse acts as finger 1, and mirror mode, toggled
 * with m, adds finger 2 mirrored through the screen centre. fingerSides holds the side of each
 * finger that is down.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchController : MonoBehaviour
{
	static float horizontalAmplifier = 4;
	static float verticalAmplifier = 2.3f;

	struct InputEvent
	{
		public int fingerId;
		public float x;
		public float y;
		public float dx;
		public float dy;
	}

	Kisser leftKisser;
	Kisser rightKisser;

	Dictionary<int, bool> fingerSides = new Dictionary<int, bool> ();

	// Use this for initialization
	void Start () {
		// The kisser facing right is stored as the left one and the kisser facing left as the
		// right one. A side with no kisser stays null.
		Kisser[] kissers = FindObjectsOfType (typeof(Kisser)) as Kisser[];
		foreach (Kisser kisser in kissers) {
			if (kisser.direction == Kisser.Direction.Right) {
				leftKisser = kisser;
			}
			if (kisser.direction == Kisser.Direction.Left) {
				rightKisser = kisser;
			}
		}
	}
	
	void TouchBegin (InputEvent input)
	{
		// Dictionary.Add throws if the id is already tracked, so a finger has to end before it
		// begins again.
		fingerSides.Add (input.fingerId, DetermineSide(input.x, input.y));
	}

	Vector3 GetMidPoint() {
		return (leftKisser.transform.position + rightKisser.transform.position) / 2;
	}

	bool DetermineSide(float x, float y){

		if (GameState.gameMode == GameState.GameMode.SinglePlayer) {
			return true;
		}

		// The midpoint is converted to screen pixels so it can be compared with the input x. Left
		// of it means the left side (true).
		Vector3 midPoint = Camera.main.WorldToScreenPoint (GetMidPoint());
		if (x < midPoint.x) {
			return true;
		} else {
			return false;
		}
	}
	
	void TouchEnd (InputEvent input)
	{
		fingerSides.Remove (input.fingerId);
	}
	
	void TouchContinue (InputEvent input)
	{
		// A finger whose start was not seen, such as a mouse already held down, gets its side on
		// its first move.
		if (!fingerSides.ContainsKey (input.fingerId)) {
			fingerSides.Add (input.fingerId, DetermineSide(input.x, input.y));
		}
		// dx is a fraction of the screen width, flipped for the right side so a drag toward the
		// other side is positive for both. A 192-pixel drag on a 1920-wide screen gives 0.1, which
		// is amplified to 0.4.
		float dx = input.dx / Screen.width * (fingerSides [input.fingerId] ? 1 : -1);
		float dy = input.dy / Screen.height;

		dx *= horizontalAmplifier;
		dy *= verticalAmplifier;

		Kisser kisser = fingerSides [input.fingerId] ? leftKisser : rightKisser;
		if (kisser != null) {
			kisser.DeltaMoveTongue (dx, dy);
		}
	}

	void StartFight() {
		GameManager gm = FindObjectOfType (typeof(GameManager)) as GameManager;
		gm.StartFight ();
	}

	/// <summary>
	/// Linear search over both tongues' segments for the one closest to position.
	/// </summary>
	TongueSegment GetTongueSegmentNearest(Vector3 position){
		List<GameObject> tongueSegments = new List<GameObject>();
		tongueSegments.AddRange (leftKisser.GetTongue ().GetSegments());
		tongueSegments.AddRange (rightKisser.GetTongue ().GetSegments());

		float dist = float.MaxValue;
		GameObject target = null;
		foreach (GameObject segment in tongueSegments) {
			float thisDist = (segment.transform.position - position).magnitude;
			if (thisDist < dist) {
				dist = thisDist;
				target = segment;
			}
		}

		return target.GetComponent<TongueSegment> ();
	}

	InputEvent TouchToInputEvent(Touch touch) {
		return new InputEvent () {
			x = touch.position.x,
			y = touch.position.y,
			dx = touch.deltaPosition.x,
			dy = touch.deltaPosition.y,
			fingerId = touch.fingerId
		};
	}

	Vector2 mousePrevious;
	public Transform leftTip;
	public Transform rightTip;

	bool mirrorMode = false;

	/// <summary>
	/// The mouse always uses fingerId 1. Its deltas are measured from mousePrevious, which is set
	/// at the end of each Update.
	/// </summary>
	InputEvent MouseToInputEvent() {
		return new InputEvent () {
			x = Input.mousePosition.x,
			y = Input.mousePosition.y,
			dx = Input.mousePosition.x - mousePrevious.x,
			dy = Input.mousePosition.y - mousePrevious.y,
			fingerId = 1
		};
	}

	void Update()
	{
		Touch[] touches = Input.touches;
		InputEvent mouse = MouseToInputEvent ();
		if (touches.Length == 0) {
			if (Input.GetMouseButtonDown (0)) {
				TouchBegin (mouse);
			}
			if (Input.GetMouseButton (0)) {
				TouchContinue (mouse);
			}
			if (Input.GetMouseButtonUp (0)) {
				TouchEnd (mouse);
			}

			if (mirrorMode) {
				// Reflects through the screen centre and negates the deltas. On a 1920 by 1080
				// screen, a mouse at (100, 200) maps to (1820, 880).
				InputEvent mirrorEvent = new InputEvent {
					fingerId = 2,
						x = Screen.width - mouse.x,
						y = Screen.height - mouse.y,
						dx = -mouse.dx,
						dy = -mouse.dy
				};

				if (Input.GetMouseButtonDown (0)) {
					TouchBegin (mirrorEvent);
				}
				if (Input.GetMouseButton (0)) {
					TouchContinue (mirrorEvent);
				}
				if (Input.GetMouseButtonUp (0)) {
					TouchEnd (mirrorEvent);
				}
			}
		} else {
			// Each touch's phase picks begin, end or continue. Stationary touches also go through
			// TouchContinue.
			foreach (Touch touch in touches) {
				InputEvent iEvent = TouchToInputEvent (touch);

				if (touch.phase == TouchPhase.Began) {
					TouchBegin (iEvent);
				} 
				if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
					TouchEnd (iEvent);
				} 
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
					TouchContinue (iEvent);
				}
			}
		}

		if (Input.GetKeyDown ("m")) {
			Debug.Log ("Mirror mode " + (mirrorMode ? "disabled" : "enabled"));
			mirrorMode = !mirrorMode;
			// The mirrored finger ends with mirror mode, even while the mouse is still held.
			if (!mirrorMode) {
				fingerSides.Remove (2);
			}
		}

		// Recorded after all handling, so the next frame's mouse delta spans one frame.
		mousePrevious = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
	}
}
