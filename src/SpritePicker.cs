/*
 * Tracks the 2D colliders overlapping this trigger. When one of them carries a UI Image whose
 * sprite matches a mapping's icon, it sends that mapping's person sprite to the ShySpriteChanger
 * and plays the attached AudioSource. currentSprite records the last chosen sprite, and other
 * components read it through GetCurrentSprite.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpritePicker : MonoBehaviour {
	[System.Serializable]
	public class SpritePickerMapping {
		public Sprite iconSprite;
		public Sprite personSprite;
	}
	public ShySpriteChanger spriteChanger;
	public SpritePickerMapping[] spriteMappings;

	public Sprite currentSprite;

	public List<Collider2D> overlappings;
	
	void OnTriggerEnter2D(Collider2D other){
		overlappings.Add (other);
		UpdateSprite ();
	}

	void OnTriggerExit2D(Collider2D other){
		overlappings.Remove (other);
		UpdateSprite ();
	}

	void UpdateSprite(){
		foreach (Collider2D collider in overlappings) {
			Image image = collider.GetComponent<Image>();

			if (image != null) {
				foreach (SpritePickerMapping mapping in spriteMappings) {
					// Skipping the sprite that is already current keeps a re-entering or leaving
					// collider from restarting the change and the sound. If several colliders
					// match, each switch happens in turn and the last one wins.
					if (mapping.iconSprite == image.sprite && mapping.personSprite != currentSprite) {
						spriteChanger.ChangeToSprite (mapping.personSprite);
						currentSprite = mapping.personSprite;
						GetComponent<AudioSource> ().Play ();
					}
				}
			}
		}
	}

	public Sprite GetCurrentSprite(){
		return currentSprite;
	}
}
