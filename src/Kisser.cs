/*
 * Drives one fighter's body. Velocity is a horizontal speed fed by tongue pushes and pulls, and
 * MovementTick turns it into position once StartMovement has been called. Each frame Update runs
 * the state logic, tilts the body toward its motion, shakes and sweats it near the border behind
 * it, and plays groans while it is pushed backward. Tongue and TongueCollider call in through
 * Pull, the velocity field, AddTongueHit, RemoveTongueHit and HitKisser, while GameManager ends
 * the round with Kill and EnterWinState. Start requires exactly one Tongue among the children and
 * takes another Kisser in the scene as the opponent.
 */
using UnityEngine;

public class Kisser : MonoBehaviour {
    private const float ACCELERATION = 0.1f;
	private const float BLOCK_ACCELERATION = 0.05f;
    private const float DRAG = 2;
    private const float HEALTH_REGEN_RATE = 0.1f;
    private const float MAX_SHAKINESS = 0.2f;
    private const float SHAKINESS_SPEED = 2;
    private const float DAMAGE = 5f;
    private const float TONGUE_SHAKINESS = 3f;
    private const float SLOW_DISTANCE = 14f;
    private const float MAX_DISTANCE = 10.5f;
	private const float EDGE_SLOWDOWN = 0.8f;
	private const float EDGE_DISTANCE = 7.5f;
	private const float SHAKE_DISTANCE = 6f;
	private const float SHAKE_AMOUNT = 0.2f;

	public enum State {
		Avant = 0,
		Dead = 1,
		Won = 2
	}

    public enum Direction {
        // This is relative to walking mode direction towards the right. I.e. "Left" means
        // the player model faces left, and "Right" means model faces right.
        Left,
        Right
    }

	public Direction direction = Direction.Right;
    public Vector2 velocity = new Vector2(0, 0);
    public GameObject hitBox;
    protected Tongue tongue;
    private bool movement_started;
    private float targetAngle = 0;
	private State state = State.Avant;

	private float storedVertical;
	private float storedHorizontal;
	public Rigidbody2D baseBody;

	/// <summary>
	/// Normalized edge distance at the last groan that started. A new groan needs the distance to
	/// have moved more than 0.1 from this value.
	/// </summary>
	private float lastGroan = 1f;
	/// <summary>
	/// A count of overlapping segment pairs rather than a flag, so contact lasts until every pair
	/// that entered has also exited.
	/// </summary>
	private int tongueSegmentsHitting = 0;
	private Tongue tongueHitting;

	private Kisser otherKisser;

	public RandomAudioSource sounds;
	public AudioClip gargleSound;
	public AudioClip[] groanSounds;
	public AudioSource groanSource;

	// Use this for initialization
	void Start () {
        Tongue[] tongues = gameObject.GetComponentsInChildren<Tongue>();
		if (tongues.Length == 1) {
            tongue = tongues[0];
        }
        else
        {
            throw new System.Exception("Wrong number of tongues found: " + tongues.Length);
		}

		var kissers = FindObjectsOfType(typeof(Kisser)) as Kisser[];
		foreach (Kisser kisser in kissers) {
			if (kisser != this) {
				// With exactly two kissers this is the opponent; with more, the last one found is
				// kept.
				otherKisser = kisser;
			}
		}
	}

	public Tongue GetTongue() {
		return tongue;
	}

	Shaker GetHeadShaker() {
		return GetComponentInChildren<Shaker>();
	}

	HitBox GetHitBox() {
		return GetComponentInChildren<HitBox>();
	}

	public Kisser GetOtherKisser() {
		return otherKisser;
	}

	public bool GetWasSmooched() {
		return false;
	}

	public State GetState() {
		return state;
	}

	/// <summary>
	/// True when velocity points away from the facing direction, for example a right-facing kisser
	/// with velocity.x of -0.2.
	/// </summary>
	public bool IsMovingBackwards() {
		return (direction == Direction.Left && velocity.x > 0 ||
			(direction == Direction.Right && velocity.x < 0))
		;
	}

	public void AddTongueHit(Tongue other) {
		tongueSegmentsHitting += 1;
		tongueHitting = other;
	}

	public void RemoveTongueHit() {
		tongueSegmentsHitting -= 1;
		if (tongueSegmentsHitting <= 0) {
			tongueHitting = null;
		}
	}

	public bool IsHittingTongue() {
		return tongueSegmentsHitting > 0;
	}

	public Tongue GetTongueHitting() {
		return tongueHitting;
	}

	public bool CanBeHit() {
		return state == State.Avant;
	}

	public bool IsHittingOther() {
		return false;
	}

	public bool IsBeingHit() {
		return false;
	}

	public void HitTongue(Tongue other) {
	}

	public void HitKisser(Kisser other) {
		// A body hit lands only while advancing, with no tongue contact and still in Avant. The
		// struck kisser's BeHit then wipes out all of its velocity.
		if(!IsMovingBackwards() && !IsHittingTongue() && CanBeHit()) {
			other.BeHit(this);
			HitOther(other);
		}
	}

	public void ContinueHittingKisser(Kisser other) {
	}

	public void BeHit(Kisser other) {
		velocity = new Vector2();
	}

	public void HitOther(Kisser other) {
	}

	public void ContinueBeingHit(Kisser other) {
	}

	public void ContinueHittingOther(Kisser other) {
		float hitStrength = Mathf.Abs(GetHitBox().transform.position.x - GetTongue().GetTipPosition().x);
		hitStrength *= 1.5f;
	}

	public void CeaseHittingOther(Kisser other) {
	}

	public void CeaseBeingHit(Kisser other) {
	}

	/// <summary>
	/// Replaces the current velocity with a backward knock of 0.1 units opposite the facing;
	/// BlockOther below uses 0.05.
	/// </summary>
	public void BeBlocked(Kisser other) {
		velocity = ForwardVector() * -ACCELERATION;
	}

	public void BlockOther(Kisser other) {
		velocity = ForwardVector() * -BLOCK_ACCELERATION;
	}

    public void MoveTongue(float width, float height)
    {
        tongue.MoveTongue(width, height);
    }

    public void DeltaMoveTongue(float dHorizontal, float dVertical)
    {
        tongue.DeltaMoveTongue(dHorizontal, dVertical);
    }

    public Vector2 ForwardVector() {
		return direction == Direction.Right ? new Vector2(1, 0) : new Vector2(-1, 0);
    }

	public void Kill() {
        state = State.Dead;
    }

	public void EnterWinState() {
        state = State.Won;
		velocity = new Vector2();
    }

    public void StartMovement()
    {
        movement_started = true;
    }

	public void PlaySmooch() {
		if (sounds != null) {
			sounds.Play ();
		}
	}

	/// <summary>
	/// distance is the normalized edge distance. For example, 0.1 gives edgeRatio 0.9 and clip 3,
	/// 0.22 gives 0.78 and clip 2, 0.4 gives 0.6 and clip 1, and 0.6 gives clip 0, so groanSounds
	/// needs at least four clips.
	/// </summary>
	public void PlayGroan(float distance) {
		float change = Mathf.Abs (distance - lastGroan);
		if (change > 0.1f && !groanSource.isPlaying) {
			float edgeRatio = 1f - distance;
			int index = 0;
			if (edgeRatio > EDGE_SLOWDOWN) {
				index = 3;
			} else if (edgeRatio > 0.75f) {
				index = 2;
			} else if (edgeRatio > 0.5f) {
				index = 1;
			}

			AudioClip clip = groanSounds [index];
			// The groan starts only when the chosen clip differs from the loaded one, so the same
			// intensity is not repeated back to back; lastGroan changes only when a groan actually
			// plays.
			if (groanSource.clip != clip) {
				groanSource.clip = groanSounds [index];
				groanSource.Play ();
				lastGroan = distance;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		var position = transform.position;
		// Removes both fighters once this one is more than 50 units from the origin in either
		// direction.
		if (Mathf.Abs (position.x) > 50) {
			Destroy (gameObject);
			Destroy (GetOtherKisser ().gameObject);
		}

		switch (state) {
		case State.Avant:
			UpdateAvant ();
			break;
		}

		// Movement runs in every state, so dead and winning kissers keep sliding. Before
		// StartMovement, velocity is held at zero.
		if (state == State.Avant || state == State.Dead || state == State.Won) {
			if (movement_started) {
				MovementTick();
			} else {
				velocity = new Vector2();
			}
		}

		// Forward speed is clamped to ±1 and scaled to a lean of up to 10 degrees. Facing right, a
		// velocity.x of 0.3 gives 3 degrees; facing left, the sign flips.
		float targetVelocity = velocity.x * (direction == Direction.Right ? 1 : -1);
		targetVelocity = Mathf.Clamp (targetVelocity, -1 , 1);
		targetAngle = targetVelocity * 10;

        Vector3 euler = transform.eulerAngles;
        // Maps Unity's 0–360 angle to ±180, so 350 reads as -10 and the gap to the target is
        // measured the short way round.
        float smallEuler = euler.z > 180 ? euler.z - 360 : euler.z;
        
        float degreesOff = targetAngle - smallEuler;
        // Turns 10 × deltaTime of the remaining gap per frame (20% at 0.02 s). The step is clamped
        // to the gap itself, so a long frame never overshoots.
        euler.z += Mathf.Clamp(degreesOff * Time.deltaTime * 10, Mathf.Min(degreesOff, -degreesOff), Mathf.Max(degreesOff, -degreesOff));
        transform.eulerAngles = euler;

		if (GameManager.instance != null) {
			float borderPosition = direction == Direction.Right ? GameManager.instance.leftBorder : GameManager.instance.rightBorder;
			float distance = Mathf.Abs (borderPosition - transform.position.x);
			// Within 6 units of the border behind it, shakiness grows linearly: 3 units away gives
			// ratio 0.5 and shakiness 0.1. Farther away, shakiness decays by 1 per second down to
			// 0.
			if (distance < SHAKE_DISTANCE) {
				float ratio = 1f - (distance / SHAKE_DISTANCE);
				GetComponentInChildren<Shaker> ().shakiness = ratio * SHAKE_AMOUNT;
				GetComponentInChildren<SweatField>().enabled = true;
			} else {
				Shaker shaker = GetComponentInChildren<Shaker> ();
				shaker.shakiness = Mathf.Clamp (shaker.shakiness - Time.deltaTime, 0, 1);

				GetComponentInChildren<SweatField>().enabled = false;
			}
		}

		var normalizedDistance = GetNormalizedEdgeDistance ();
		if (IsMovingBackwards () && state != State.Dead) {
			PlayGroan (normalizedDistance);
		}
	}

	public float GetEdgeDistance() {
		var borderPosition = direction == Direction.Right ? GameManager.instance.leftBorder : GameManager.instance.rightBorder;
		var distance = Mathf.Abs (borderPosition - transform.position.x);
		return distance;
	}

	/// <summary>
	/// Edge distance as a fraction of the field width between the two borders. For example, 4 units
	/// from the border on a 20-unit field gives 0.2.
	/// </summary>
	public float GetNormalizedEdgeDistance() {
		if (GameManager.instance != null) {
			float fieldTotal = Mathf.Abs (GameManager.instance.leftBorder - GameManager.instance.rightBorder);
			return  GetEdgeDistance () / fieldTotal;
		}
		return 1f; // Just assume infinite distance
	}

	void UpdateAvant() {
		if (movement_started && !IsHittingTongue()) {
			if (IsMovingBackwards()) {
        		// Drag slows only backward motion, by DRAG × deltaTime of the velocity per frame,
        		// and not while tongues touch, so forward momentum and tongue pushes are kept.
        		velocity -= velocity * DRAG * Time.deltaTime;
			}
		}
	}

	public void Pull(float dx) {
         // Positive dx pushes forward; Tongue.PullKisser negates its argument before calling this.
         velocity += ForwardVector() * dx;
	}

	private void MovementTick() {
		var other = GetOtherKisser();
		var between = transform.position - other.transform.position;
		var isMovingTowards = direction == Direction.Right && velocity.x > 0 || 
			(direction == Direction.Left && velocity.x < 0);

        // While closing in on the opponent within 14 units, the approach loses deltaTime of its
        // velocity per frame, and at 10.5 units or less it stops outright.
        if (between.magnitude < SLOW_DISTANCE && isMovingTowards)
        {
			if (between.magnitude <= MAX_DISTANCE) {
				velocity = new Vector2();
			} else {
            	velocity -= velocity * Time.deltaTime;
			}
        }

		// Velocity is in units per 1/30 s, so 0.1 moves 3 units per second.
		var amount = new Vector3(velocity.x, velocity.y, 0) * Time.deltaTime * 30;
		float distance = Mathf.Min (Mathf.Abs (transform.position.x - GameManager.instance.leftBorder), Mathf.Abs (transform.position.x - GameManager.instance.rightBorder));
		// Near either border the step shrinks: 3.75 units from it gives ratio 0.5 and keeps 60% of
		// the move.
		if (distance < EDGE_DISTANCE) {
			float ratio = 1f - distance / EDGE_DISTANCE;
			amount -= amount * (ratio * EDGE_SLOWDOWN);
		}
        transform.position += amount;

		// After the round the winner accelerates forward and the loser backward, each at 0.5 units
		// per second squared.
		if (state == Kisser.State.Won) {
			velocity += Time.deltaTime * ACCELERATION * 5f * ForwardVector ();
		} else if (state == Kisser.State.Dead) {
			velocity -= Time.deltaTime * ACCELERATION * 5f * ForwardVector ();
		}
    }
}
