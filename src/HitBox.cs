using UnityEngine;

/// <summary>
/// Marker component only; its presence on a collider makes a tongue contact count as hitting the
/// kisser.
/// </summary>
public class HitBox : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
