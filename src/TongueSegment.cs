/*
 * Lets the tongue renderer tint a segment's coloured sprite.
 */
using UnityEngine;

public class TongueSegment : MonoBehaviour {

	public SpriteRenderer coloredTongueSprite;

	public void SetSegmentColor(Color color){
		coloredTongueSprite.color = color;
	}
}
