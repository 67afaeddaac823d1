/*
 * Models one kisser's tongue as a normalized horizontal reach and vertical height, each 0 to 1,
 * that chase target values set through MoveTongue, SetTargetPosition and DeltaMoveTongue. Each
 * FixedUpdate steps the actual values toward the targets and rescales and repositions the
 * transform. While the tongues touch, it also turns forward motion into velocity changes on both
 * kissers and into pushes on the other tongue's targets. Elastic terms pull the reach back toward
 * 0.4–0.6, and a reach left below 0.4 drags the owner backward. Pushes from the opponent are
 * stored in externalPush and folded into the targets in LateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tongue : MonoBehaviour
{
    private float minWidth = 0.3f;
    private float maxWidth = 1f;
    private float minHeight = 0.1f;
    private float maxHeight = 0.4f;

    public float horizontal = 0.5f;
    public  float vertical = 0.5f;

    private float targetHorizontal = 0.5f;
    private float targetVertical = 0.5f;
    Vector2 externalPush = new Vector2();

    public float maxVelocity = 1f;

    private static float TONGUE_SPEED = 20;
    private static float TONGUE_PUSH_SELF_FACTOR = 0.25f;
    private static float TONGUE_PUSH_OTHER_FACTOR = 0.6f;
    private static float TONGUE_TUG_FORTH_FACTOR = 0.15f;
    private static float TONGUE_TUG_BACK_FACTOR = 0.05f;
    private static float ELASTIC_SPEED = 7f;
    /// <summary>
    /// Resting band for the target reach: above 0.6 or below 0.4 it is pulled back at
    /// ELASTIC_SPEED.
    /// </summary>
    private static float horizontalElastic = 0.6f;
    private static float horizontalElasticMin = 0.4f;

    private List<GameObject> tongueSegments = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        MoveTongue(0.5f, 0.5f);
    }

	/// <summary>
	/// Segments belong to this tongue and are destroyed with it.
	/// </summary>
	void OnDestroy() {
		foreach (GameObject tongueSegment in tongueSegments) {
			Destroy (tongueSegment);
		}
	}

	public GameObject[] GetSegments() {
		return tongueSegments.ToArray();
	}

	public void SetSegments(GameObject[] segments) {
		tongueSegments = new List<GameObject>(segments);
	}

	/// <summary>
	/// The tip is the segment farthest horizontally from the tongue's origin; with no segments, the
	/// zero vector is returned.
	/// </summary>
	public Vector3 GetTipPosition() {
		float tipDistance = 0f;
		Vector3 result = new Vector3();
		foreach (GameObject segment in tongueSegments) {
			float distance = Mathf.Abs(segment.transform.position.x - transform.position.x);
			if (distance > tipDistance)
			{
				tipDistance = distance;
				result = segment.transform.position;
			}
		}
		return result;
	}

	public Kisser GetKisser()
	{
		return gameObject.GetComponentInParent<Kisser>();
	}

	void FixedUpdate()
	{
		UpdateTongue();
	}

	void LateUpdate()
	{
		// Pushes written by the opponent during its FixedUpdate are applied here once and then
		// cleared. Each push is an assignment, so the latest one in a frame replaces earlier ones.
		targetHorizontal += externalPush.x;
		targetVertical += externalPush.y;
		externalPush = new Vector2();
	}

    public void AddTongueSegment(GameObject segment)
    {
        tongueSegments.Add(segment);
    }

    void PositionTongue(float horizontal, float vertical)
    {
        if(horizontal > 1)
        {
            horizontal = 1;
        }
        if(horizontal < 0)
        {
            horizontal = 0;
        }

        if(vertical > 1)
        {
            vertical = 1;
        }
        if(vertical < 0)
        {
            vertical = 0;
        }

        this.horizontal = horizontal;
        this.vertical = vertical;

        // Height 0 maps to local y -0.5 and height 1 to 0.5.
        Vector3 position = transform.localPosition;
        position.y = -0.5f + vertical;

        // Reach trades height for width: 0.5 gives width 0.65 and height 0.25, while full reach
        // gives width 1 and height 0.1.
        float width = minWidth + (maxWidth - minWidth) * horizontal;
        float height = minHeight + (maxHeight - minHeight) * (1 - horizontal);
        Vector3 scale = new Vector3(width, height, 0);

        transform.localScale = scale;
        transform.localPosition = position;
    }

    void PullKisser(float dx)
    {
		GetKisser ().Pull (-dx);
    }

	void SetBlock(float block) {
		var renderer = GetComponentInChildren<TongueRendererSimple>();
		renderer.SetBlock(block);
	}

	void UpdateTongue() {
		var otherTongue = GetKisser().GetOtherKisser().GetTongue();
		var otherKisser = otherTongue.GetKisser();

		var dH = targetHorizontal - horizontal;
		var dV = targetVertical - vertical;

		// Closes TONGUE_SPEED × deltaTime of the gap per step, clamped to the gap. For example, a
		// gap of 0.2 at 0.02 s moves 0.08, and any step of 0.05 s or more lands exactly on the
		// target.
		var realDH = Mathf.Clamp(dH * Time.deltaTime * TONGUE_SPEED, -Mathf.Abs(dH), Mathf.Abs(dH));
		var realDV = Mathf.Clamp(dV * Time.deltaTime * TONGUE_SPEED, -Mathf.Abs(dV), Mathf.Abs(dV));
		PositionTongue(horizontal + realDH, vertical + realDV);

		// Difference between this tongue tip, and other tongue tip.
		var horizontalDistance = GetTipPosition().x - otherTongue.GetTipPosition().x;
		// True when this tip has passed the other tip in this kisser's facing direction.
		var directionCorrect = GetKisser().direction == Kisser.Direction.Right ? horizontalDistance > 0 : horizontalDistance < 0;

		if (GetKisser().IsHittingTongue()) {
			// An overlapping tip is eased back by deltaTime × the overlap per step.
			if (Mathf.Abs(horizontalDistance) > 0.01f && directionCorrect) {
				var correctionFactor = Time.deltaTime * Mathf.Abs(horizontalDistance);
				targetHorizontal -= correctionFactor;
			}

			// When extending into the other tongue, this kisser gains 0.125 × realDH forward, the
			// opponent loses 0.3 × realDH, and the other tongue's reach target is pushed back by
			// realDH.
			if (realDH > 0.001) {
				float selfCollisionFactor = 0.5f;
				GetKisser ().velocity += realDH * GetKisser ().ForwardVector () * selfCollisionFactor * TONGUE_PUSH_SELF_FACTOR;
				otherKisser.velocity -= realDH * otherKisser.ForwardVector () * (1 - selfCollisionFactor) * TONGUE_PUSH_OTHER_FACTOR;
				otherTongue.externalPush.x = -realDH;
			}

			// The vertical push happens only when moving toward the other tongue: upward from
			// below or downward from above.
			if (realDV > 0.001 && transform.position.y < otherTongue.transform.position.y
				|| realDV < -0.001 && transform.position.y > otherTongue.transform.position.y)
			{
				otherTongue.externalPush.y = realDV;
			}

			if (realDH > 0.001) {
				otherTongue.SetBlock (1);
			} else {
				otherTongue.SetBlock (0);
			}

		} else {
			SetBlock (0);
		}

		if (targetHorizontal > horizontalElastic) {
			float forceBack = targetHorizontal - horizontalElastic;
			targetHorizontal -= forceBack * Time.deltaTime * ELASTIC_SPEED;
		}

		if (targetHorizontal < horizontalElasticMin) {
			float forceBack = horizontalElasticMin - targetHorizontal;
			targetHorizontal += forceBack * Time.deltaTime * ELASTIC_SPEED;
		}

		// Height drifts toward the opponent's at 2.5 per second and toward the middle at 1 per
		// second.
		targetVertical += (otherTongue.vertical - vertical) * Time.deltaTime * 2.5f;
		targetVertical += (0.5f - targetVertical) * Time.deltaTime * 1f;

		// Checked after the elastic step, so only reach still below 0.4 drags the kisser back, by
		// 0.05 × the shortfall per step, and below 0.3 it also smooches. DeltaMoveTongue never
		// sets a target below 0.4, so such values come from pushes, the overlap correction,
		// MoveTongue or SetTargetPosition.
		if(targetHorizontal < horizontalElasticMin)
		{
			float forceBack = horizontalElasticMin - targetHorizontal;
			var tugBackForce = GetKisser().ForwardVector() *  -forceBack * TONGUE_TUG_BACK_FACTOR;
			GetKisser().velocity += tugBackForce;
			GetKisser().GetComponentInChildren<Shaker>().shakiness = 0.1f;

			if (targetHorizontal < 0.3) {
				GetKisser ().PlaySmooch ();
			}
		}
	}

    public bool IsBelowOtherTongue()
    {
        if (!GetKisser().IsHittingTongue())
        {
            return false;
        }

        Tongue other = GetKisser().GetTongueHitting();
        return transform.position.y < other.transform.position.y;
    }

    public void MoveTongue(float horizontal, float vertical)
    {
		targetHorizontal = horizontal;
		targetVertical = vertical;
    }

	public Vector2 GetTargetPosition()
	{
		return new Vector2(targetHorizontal, targetVertical);
	}

	public void SetTargetPosition(float horizontal, float vertical)
	{
		targetHorizontal = horizontal;
		targetVertical = vertical;
	}

    public Vector2 GetPosition()
    {
        return new Vector2(horizontal, vertical);
    }

    public void MoveTongueHorizontal(float horizontal)
    {
        MoveTongue(horizontal, targetVertical);
    }

    public void DeltaMoveTongue(float dHorizontal, float dVertical)
    {
        // A target reach past 0.6 tugs the kisser forward by 0.15 × the excess per call, using the
        // target as it was before this delta.
        if (targetHorizontal > horizontalElastic)
        {
            float forceForth = targetHorizontal - horizontalElastic;
            GetKisser().velocity += GetKisser().ForwardVector() * forceForth * TONGUE_TUG_FORTH_FACTOR;
        }

		if (GetKisser ().IsHittingTongue ()) {
			var hisHorizontal = GetKisser ().GetOtherKisser ().GetTongue ().horizontal;
			// While the tongues touch, forward input is scaled by the opponent's reach, so a reach
			// of 0.5 halves it.
			if (dHorizontal > 0) {
				dHorizontal *= hisHorizontal;
			}
		}
        
        targetHorizontal = Mathf.Clamp(targetHorizontal + dHorizontal, horizontalElasticMin, 1);
        targetVertical = Mathf.Clamp(targetVertical + dVertical, 0, 1);
    }
}
