/*
 * Shows a sequence of texts one at a time. Each text grows from minScale to maxScale over
 * slamTime, then stays until lingerTime has passed since it appeared, or lastLingerTime for the
 * last text, and after the last onFinish fires. Start shows the first inspector text and the
 * sequence runs from there, while SlamText restarts it with new texts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TextSlammer : MonoBehaviour {

	int textId;

	public string[] texts;
	public Text targetText;

	public float slamTime = 0.5f;
	public float lingerTime = 2.5f;
	public float lastLingerTime = 1.2f;
	float slamT;

	public float maxScale;
	public float minScale;

	public UnityEvent onFinish;

	// Use this for initialization
	void Start () {
		targetText.text = texts [0];
	}

	public void SlamText(string[] texts){
		targetText.enabled = true;
		this.texts = texts;
		textId = 0;
		targetText.text = this.texts [0];
		targetText.transform.localScale = new Vector3 (minScale, minScale, 1);
		slamT = 0;
	}

	// Update is called once per frame
	void Update () {
		if (textId < texts.Length) {
			slamT += Time.deltaTime;

			// With minScale 1, maxScale 2 and slamTime 0.5, the scale is 1.5 at 0.25 s and stays 2
			// from 0.5 s on.
			float scale = minScale + (maxScale - minScale) * Mathf.Min (slamT / slamTime, 1);
			Vector3 scaleVec = new Vector3 (scale, scale, 1);

			targetText.transform.localScale = scaleVec;

			// Linger times count from the moment the text appeared, so the slam time is included
			// in them.
			if (slamT >= (textId >= texts.Length - 1 ? lastLingerTime : lingerTime)) {
				slamT = 0;
				textId++;

				// textId ends equal to texts.Length, which idles Update until SlamText resets it.
				if (textId >= texts.Length) {
					OnFinish ();
				} else {
					targetText.text = texts [textId];
					targetText.transform.localScale = new Vector3 (minScale, minScale, 1);
				}
			}
		}
	}

	void OnFinish() {
		onFinish.Invoke ();
	}
}
