using UnityEngine;

/// <summary>
/// While the tongues touch, pulls back and thrusts forward in turn; each thrust into the other
/// tongue shoves the other kisser back.
/// </summary>
public class PushState : AIState {
	bool thrusting;

	public PushState(AIController controller) : base(controller) {
	}

	public override void Start() {
		controller.Stroke (0.5f, 0, 8);
		thrusting = true;
	}

	public override void FinishedStroke() {
		thrusting = !thrusting;
		controller.Stroke (thrusting ? 0.5f : -0.5f, 0, 8);
	}

	public override void Update() {
		if (!GetKisser ().IsHittingTongue () && !thrusting) {
			controller.SetState (new ReachState (controller));
		}
	}
}
