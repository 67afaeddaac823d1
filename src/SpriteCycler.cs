/*
 * Every changeDelay seconds shows a sprite picked at random from sprites, with repeats allowed, on
 * the given renderer.
 */
using UnityEngine;
using System.Collections;

public class SpriteCycler : MonoBehaviour {

	public Sprite[] sprites;
	public float changeDelay;
	public SpriteRenderer renderer;

	// Use this for initialization
	void Start () {
		StartCoroutine (SpriteCoro ());
	}

	IEnumerator SpriteCoro() {
		float timer = changeDelay;
		// The do-while waits at least one frame even when changeDelay is zero or negative.
		do {
			timer -= Time.deltaTime;
			yield return null;
		} while(timer > 0);

		int i = Random.Range(0, sprites.Length);
		renderer.sprite = sprites [i];

		// A fresh coroutine begins the next wait.
		StartCoroutine (SpriteCoro());
	}
}
