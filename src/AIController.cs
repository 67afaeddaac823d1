using UnityEngine;

/// <summary>
/// Steers the right kisser in single-player games, running one AIState at a time. Its strokes go
/// through Kisser.DeltaMoveTongue over several frames, the path that a finger's drag takes.
/// </summary>
public class AIController : MonoBehaviour {
	Kisser kisser;
	AIState state;

	Vector2 strokeStep;
	int strokeFramesLeft;

	void Start () {
		// The kisser facing left stands on the right side and is the one steered here.
		Kisser[] kissers = FindObjectsOfType (typeof(Kisser)) as Kisser[];
		foreach (Kisser k in kissers) {
			if (k.direction == Kisser.Direction.Left) {
				kisser = k;
			}
		}
		SetState (new ReachState (this));
	}

	public Kisser GetKisser() {
		return kisser;
	}

	public Tongue GetTongue() {
		return kisser.GetTongue ();
	}

	public Kisser GetOtherKisser() {
		return kisser.GetOtherKisser ();
	}

	public Tongue GetOtherTongue() {
		return GetOtherKisser ().GetTongue ();
	}

	public void SetState(AIState newState) {
		state = newState;
		state.Start ();
	}

	/// <summary>
	/// Drags the tongue by dHorizontal and dVertical in equal steps over the given frames.
	/// </summary>
	public void Stroke(float dHorizontal, float dVertical, int frames) {
		strokeStep = new Vector2 (dHorizontal / frames, dVertical / frames);
		strokeFramesLeft = frames;
	}

	public bool IsStroking() {
		return strokeFramesLeft > 0;
	}

	void Update () {
		if (GameState.gameMode != GameState.GameMode.SinglePlayer || !GameManager.started) {
			return;
		}

		if (strokeFramesLeft > 0) {
			kisser.DeltaMoveTongue (strokeStep.x, strokeStep.y);
			strokeFramesLeft--;
			if (strokeFramesLeft == 0) {
				state.FinishedStroke ();
			}
		}
		state.Update ();
	}
}
