/*
 * Saves a screenshot when keyButton is pressed, naming the file after the local time to the
 * millisecond.
 */
using UnityEngine;

public class Screeny : MonoBehaviour {

	public string keyButton = "p";

	void Update () {
		if (Input.GetKeyDown(keyButton)) {
			string screenname = "Screenshot-" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");

			Application.CaptureScreenshot(screenname);
			print("Screenshot saved to " + screenname);
		}
	}
}
