/*
 * A vertically scrolling strip of UI images, like a slot reel, that spins on its own and can be
 * dragged. Start builds two copies of the sprite list stacked 100 units apart and picks a random
 * spin speed. SetRotation shifts every image by the change and moves any image that leaves the
 * wheel's rect to the other end of the strip, so the strip wraps. BeginDrag and EndDrag switch
 * between following the mouse and coasting with a decaying velocity.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class SpriteWheel : MonoBehaviour
{
	
	/// <summary>
	/// Accumulated scroll distance. Only its change between SetRotation calls moves the images.
	/// </summary>
	float rotation;
	float velocity;

	public Sprite[] sprites;
	public GameObject spriteTemplate;

	Vector3 lastMousePosition;

	bool isDragging = false;

	Image[] images;

	float totalHeight;

	// Use this for initialization
	void Start()
	{
		InitializeImages();
		velocity = Random.Range (1000, 10000);
	}

	Image[] GetImages() {
		return images;
	}

	void InitializeImages() {
		RectTransform ourTransform = GetComponent<RectTransform>();

		// The sprites are laid out twice. Five sprites make 10 images at local y 0, 100, up to
		// 900, with totalHeight 1000.
		int loopMax = 2;
		int currentIndex = 0;
		List<Image> images = new List<Image>();
		float height = 100;
		for (int i = 0; i < loopMax; i++) {
			foreach (Sprite sprite in sprites) {
				Vector3 position = new Vector3(0, height, 0) * currentIndex;
				GameObject newSprite = (GameObject) Instantiate(spriteTemplate);
				newSprite.transform.SetParent(transform);
				newSprite.transform.localPosition = position;
				newSprite.transform.localScale = new Vector3(1, 1, 1);
				newSprite.GetComponent<Image>().sprite = sprite;
				images.Add(newSprite.GetComponent<Image>());
				currentIndex++;
			}
		}

		this.images = images.ToArray();
		totalHeight = height * this.images.Length;
	}

	public void SetRotation(float rotation) {
		// A positive dy moves every image down by dy.
		float dy = rotation - this.rotation;

		Vector3 topRight = Utils.GetUpperRight (GetComponent<RectTransform> ());
		Vector3 bottomLeft = Utils.GetLowerLeft (GetComponent<RectTransform> ());

		foreach (Image image in GetImages()) {
			image.transform.position += new Vector3(0, -dy, 0);

			RectTransform imageTransform = image.GetComponent<RectTransform>();

			Vector3 imageBottomLeft = Utils.GetLowerLeft(imageTransform);
			Vector3 imageTopRight = Utils.GetUpperRight(imageTransform);

			// An image that has fallen wholly below the wheel's bottom edge jumps up by the full
			// strip height. The next check handles upward scrolling the same way.
			if (dy > 0 && imageTopRight.y < bottomLeft.y ) {
				image.transform.localPosition += new Vector3(0, totalHeight, 0);
			}

			if (dy < 0 && imageBottomLeft.y > topRight.y ) {
				image.transform.localPosition += new Vector3(0, -totalHeight, 0);
			}
		}

		this.rotation = rotation;
	}

	public void BeginDrag(){
		isDragging = true;
		lastMousePosition = Input.mousePosition;
	}

	public void EndDrag() {
		isDragging = false;
	}

	void OnMouseDrag() {
		// Moving the mouse up gives a negative diff.y, so the strip moves up with the pointer.
		// velocity keeps 20 times the last frame's movement so the wheel coasts after release.
		Vector3 diff = lastMousePosition - Input.mousePosition;
		velocity = diff.y * 20;
		SetRotation (rotation + diff.y);
	}

	// Update is called once per frame
	void Update()
	{
		if (isDragging) {
			OnMouseDrag ();
		}

		if (!isDragging) {
			SetRotation (rotation + Time.deltaTime * velocity);
			// Velocity loses 2 times deltaTime of itself each frame. At 60 fps, 5000 becomes about
			// 4833 after one frame and halves in about a third of a second.
			velocity = velocity - velocity * Time.deltaTime * 2;
		}

		// The mouse is recorded every frame, dragging or not, so a drag's first step measures from
		// the previous frame.
		lastMousePosition = Input.mousePosition;
	}
}
