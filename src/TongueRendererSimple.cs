/*
 * Lays out a chain of numSegments tongue segments between tongueBase and tongueTip and moves them
 * in a wave every frame. Start instantiates the segments, gives the parent Tongue and Kisser to
 * each segment's collider, and records this object's start position in the Kisser's space. Each
 * Update derives wiggle velocities from this object's motion relative to the Kisser, keeps the tip
 * from passing the other kisser's hit box, recomputes the segment targets from the Tongue's
 * vertical and horizontal values, and eases the block wiggle toward the amount given to SetBlock.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TongueRendererSimple : MonoBehaviour
{
	public const float BLOCK_SPEED = 10;
	public const float BLOCK_MAG = 0.6f;
	const float MIN_SCALE = 1.0f;
	const float MAX_SCALE = 1.5f;

	GameObject[] segments;

	public int numSegments = 30;

	public GameObject template;
	public Transform tongueBase;
	public Transform tongueTip;

	public Color tongueColor;

	float verticalVelocity = 0.0f;
	float horizontalVelocity = 0.0f;

	float verticalWiggleOffset = 0.0f;

	float horizontalWiggleOffset = 0.0f;

	/// <summary>
	/// block eases toward blockTarget, which SetBlock keeps within 0 to 1.
	/// </summary>
	float block = 0.0f;
	float blockTarget = 0.0f;

	Vector3 previousPosition = new Vector3();

	void Start()
	{
		InitializeSegments ();
		// Stored in the Kisser's local space, so UpdateVelocity measures motion relative to the
		// Kisser rather than the world.
		previousPosition = GetKisser ().transform.InverseTransformPoint(transform.position);
	}

	void InitializeSegments () {
		List<GameObject> theSegments = new List<GameObject>();
		for (int i = 0; i < numSegments; i++) {
			GameObject segment = (GameObject)Instantiate(template);

			TongueCollider tCollider = segment.GetComponentInChildren<TongueCollider>();
			TongueSegment tSegment = segment.GetComponentInChildren<TongueSegment>();
			tSegment.SetSegmentColor (tongueColor);
			tCollider.tongue = GetTongue ();
			tCollider.kisser = GetKisser ();
			theSegments.Add(segment);
		}

		segments = theSegments.ToArray ();
		GetTongue ().SetSegments (segments);
		UpdateSegmentPositions ();
	}

	Tongue GetTongue() {
		return GetComponentInParent<Tongue> ();
	}

	Kisser GetKisser() {
		return GetComponentInParent<Kisser> ();
	}

	public void SetBlock(float amount){
		blockTarget = Mathf.Clamp (amount, 0, 1);
	}

	private void UpdateSegmentPositions()
	{
		float tongueHalf = Mathf.Abs (tongueBase.position.y - tongueTip.position.y) / 2;

		// A z of 10 fixes every segment's depth. Both ends share this object's y, so the line is
		// horizontal and all bending is a vertical offset.
		Vector3 startPos = new Vector3(tongueBase.position.x, transform.position.y, 10);
		Vector3 endPos = new Vector3(tongueTip.position.x, transform.position.y, 10);
		float myY = transform.position.y;

		float verticalOffset = GetTongue ().vertical;
		float horizontalOffset = GetTongue ().horizontal;

		verticalWiggleOffset += verticalVelocity;
		horizontalWiggleOffset += horizontalVelocity * 10;

		for (int i = 0; i < segments.Length; i++)
		{
			// percent runs from 0 at the base to (n-1)/n. With 30 segments the last one sits at
			// 29/30, just short of the tip.
			float percent = (float)i / segments.Length;

			GameObject segment = segments [i];

			float baseBend = Mathf.Sin(Mathf.PI * (percent + verticalOffset) + Mathf.PI / 4);
			// The bend fades toward the tip by 1 - percent squared. At percent 0.5 it is scaled by
			// 0.75.
			baseBend *= 1 - (percent * percent);

			float motionWiggle = Mathf.Sin(Mathf.PI * percent + myY + verticalWiggleOffset);

			// The motion and reach wiggles grow toward the tip and the idle sway shrinks toward
			// it.
			motionWiggle *= percent * percent;
			motionWiggle *= 0.5f;

			float reachWiggle = Mathf.Sin(Mathf.PI * percent * 5 + horizontalWiggleOffset * -1) * Mathf.Clamp(horizontalVelocity * 2, -0.5f, 1);
			reachWiggle *= percent;

			float blockWiggle = Mathf.Sin(Mathf.PI * percent * 4) * BLOCK_MAG * block;

			float idleSway = Mathf.Sin(Mathf.PI * Time.time);
			idleSway *= 0.5f;
			idleSway *= 0.2f * (1 - percent);

			Vector3 newPos = startPos + (endPos - startPos)*percent;
			// The summed offsets are measured in halves of the height difference between base and
			// tip.
			newPos.y += (baseBend + motionWiggle + reachWiggle + blockWiggle + idleSway) * tongueHalf;

			// Each segment is given a target through ContinuousMover rather than being placed
			// directly.
			segment.GetComponent<ContinuousMover>().ContinuousMove(newPos);
		}

		foreach (GameObject segment in segments) {
			// Scale falls from 1.5 at horizontal 0 to 1.0 at horizontal 1. At 0.5 it is 1 + 0.5 *
			// 0.25 = 1.125.
			float s = MIN_SCALE + (MAX_SCALE - MIN_SCALE) * Mathf.Pow(1-horizontalOffset, 2);
			segment.transform.localScale = new Vector3 (s, s, s);
		}
	}

	void ClampTip(){
		Kisser other = GetKisser ().GetOtherKisser ();
		if (other != null) {
			Vector3 tipPosition = tongueTip.transform.position;
			Vector3 otherKisserPosition = other.hitBox.transform.position;

			// Facing right, the tip may not go right of the other kisser's hit box, and facing
			// left it may not go left of it. Only x is clamped.
			if ((GetKisser().direction == Kisser.Direction.Right && tipPosition.x > otherKisserPosition.x)
			    || (GetKisser().direction == Kisser.Direction.Left && tipPosition.x < otherKisserPosition.x)) {
				Vector3 newPos = tongueTip.transform.position;
				newPos.x = other.hitBox.transform.position.x;
				tongueTip.transform.position = newPos;
			}
		}
	}

	void UpdateVelocity() {
		Transform coordTrans = GetKisser ().transform;
		Vector3 myCoords = coordTrans.InverseTransformPoint (transform.position);

		// Each velocity first loses a share of itself (3.2 times deltaTime vertically, deltaTime
		// horizontally). It then gains this frame's local movement, with the horizontal sign
		// flipped.
		verticalVelocity -= verticalVelocity * 0.8f * Time.deltaTime * 4;
		horizontalVelocity -= horizontalVelocity * 0.5f * Time.deltaTime * 2;

		verticalVelocity += (myCoords.y - previousPosition.y) / 3;
		horizontalVelocity += (myCoords.x - previousPosition.x) * -1;

		verticalVelocity = Mathf.Clamp (verticalVelocity, -0.5f, 0.5f);
		horizontalVelocity = Mathf.Clamp (horizontalVelocity, -0.025f, 0.100f);
		
		previousPosition = myCoords;
	}

	void UpdateBlockWiggle() {
		// Closes 10 times deltaTime of the gap each frame, about a sixth of it at 60 fps.
		block += (blockTarget - block) * Time.deltaTime * BLOCK_SPEED;
	}

	// Update is called once per frame
	void Update()
	{
		// Velocity is updated and the tip clamped before layout, so the segments use this frame's
		// motion and the clamped tip. The block eases afterwards, so its change shows in the next
		// frame.
		UpdateVelocity ();
		ClampTip ();
		UpdateSegmentPositions ();
		UpdateBlockWiggle ();
	}
}
