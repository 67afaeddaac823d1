/*
 * Sits on a tongue segment and relays 2D trigger events to its kisser. Touching the opponent's
 * HitBox asks the kisser to land a body hit, and touching a segment of another tongue adds a
 * contact on enter and removes it on exit, which is what Kisser.IsHittingTongue reports. The
 * tongue and kisser fields may be set in the inspector; otherwise the first matching parent
 * component is used.
 */
using UnityEngine;

public class TongueCollider : MonoBehaviour
{
	public Tongue tongue;
	public Kisser kisser;

	Tongue GetTongue()
    {
        if(tongue != null)
        {
            return tongue;
        }
        return gameObject.GetComponentsInParent<Tongue>()[0];
    }

	Kisser GetKisser()
    {
        if(kisser != null)
        {
            return kisser;
        }
        return gameObject.GetComponentsInParent<Kisser>()[0];
    }

	/// <summary>
	/// Compares the owning kissers, so two segments of the same kisser's tongue do not count.
	/// </summary>
	private bool IsCollisionFromOtherKisser(Collider2D collision) {
		TongueCollider other = collision.gameObject.GetComponent<TongueCollider>();
		if(other != null) {
			Kisser otherKisser = other.GetKisser();
			if(otherKisser.GetInstanceID() != GetKisser().GetInstanceID()) {
				return true;
			}
		}
		return false;
	}

	private Kisser GetCollisionKisser(Collider2D collision) {
        TongueCollider other = collision.gameObject.GetComponent<TongueCollider>();
        if(other != null)
        {
            return other.GetKisser();
        }
        return null;
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.GetComponent<HitBox> () != null) {
			var other = collision.gameObject.GetComponentInParent<Kisser> ();
			if (other != GetKisser ()) {
				GetKisser ().HitKisser (other);
			}
		}

		TongueCollider otherTongue = collision.gameObject.GetComponent<TongueCollider>();
		if (otherTongue != null)
		{
			Tongue other = otherTongue.GetTongue();
			// Segments of this same tongue are ignored; every other tongue segment adds one
			// contact, matched by one removal on exit.
			if (other.GetInstanceID() != GetTongue().GetInstanceID())
			{
				GetKisser().AddTongueHit(other);
				GetKisser().HitTongue(other);
			}
		}
	}

	void OnTriggerExit2D(Collider2D collision)
	{
		TongueCollider otherTongue = collision.gameObject.GetComponent<TongueCollider>();
		if (otherTongue != null)
		{
			Tongue other = otherTongue.GetTongue();
			if (other.GetInstanceID() != GetTongue().GetInstanceID())
			{
				GetKisser().RemoveTongueHit();
				GetKisser().HitTongue(other);
			}
		}
		// Leaving the opponent's hitbox notifies both sides, the attacker first.
		if (collision.gameObject.GetComponent<HitBox> () != null) {
			var other = collision.gameObject.GetComponentInParent<Kisser> ();
			if (other != GetKisser ()) {
				GetKisser ().CeaseHittingOther (other);
				other.CeaseBeingHit (GetKisser ());
			}
		}
	}

	void OnTriggerStay2D(Collider2D collision) {
		if (collision.gameObject.GetComponent<HitBox> () != null) {
			var other = collision.gameObject.GetComponentInParent<Kisser> ();
			if (other != GetKisser ()) {
				GetKisser ().ContinueHittingKisser (other);
			}
		}
	}
}
