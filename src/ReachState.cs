using UnityEngine;

/// <summary>
/// Reaches toward the other tongue until the two touch, then starts pushing.
/// </summary>
public class ReachState : AIState {

	public ReachState(AIController controller) : base(controller) {
	}

	public override void Update() {
		if (GetKisser ().IsHittingTongue ()) {
			controller.SetState (new PushState (controller));
		} else if (!controller.IsStroking ()) {
			float dVertical = GetOtherTongue ().GetPosition ().y - GetTongue ().GetPosition ().y;
			controller.Stroke (0.3f, dVertical, 10);
		}
	}
}
