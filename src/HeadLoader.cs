/*
 * Replaces this head's sprite with the one chosen in GameState, keeping the default when none is
 * set.
 */
using UnityEngine;

public class HeadLoader : MonoBehaviour {
	public bool isRight;

	// Use this for initialization
	void Start () {
		Sprite sprite = isRight ? GameState.rightSprite : GameState.leftSprite;
		if (sprite != null) {
			GetComponent<SpriteRenderer>().sprite = sprite;
		}
	}
}
