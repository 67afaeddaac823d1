/*
 * At Start picks one sprite at random and applies it to whichever of a SpriteRenderer and a UI
 * Image the object has.
 */
using UnityEngine;

public class RandomSpritePicker : MonoBehaviour {

	public Sprite[] sprites;

	// Use this for initialization
	void Start () {
		Sprite targetSprite = this.sprites [Random.Range (0, sprites.Length)];
		SpriteRenderer renderer = GetComponent<SpriteRenderer> ();
		if (renderer != null) {
			renderer.sprite = targetSprite;
		}

		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image> ();
		if (image != null) {
			image.sprite = targetSprite;
		}

	}
}
