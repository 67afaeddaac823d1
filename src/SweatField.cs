/*
 * Keeps up to maxDrips drip objects spawned inside this RectTransform, adding at most one per
 * frame. Any drip whose position y plus half its rect height drops below zero is destroyed, which
 * makes room for a new one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SweatField : MonoBehaviour {

	public GameObject dripTemplate;

	public int maxDrips;

	List<GameObject> activeObjects = new List<GameObject>();

	void AddDrip() {
		RectTransform rTransform = GetComponent<RectTransform>();

		// x is uniform across the width. y is height minus a random draw up to height times u
		// squared, with u uniform in 0 to 1, which favours the top. For height 100, a draw of 80
		// with u 0.5 gives 100 - 80 * 0.25 = 80.
		Vector3 position = new Vector3(Random.Range(0, rTransform.rect.width), 
		                               rTransform.rect.height - Random.Range(0, rTransform.rect.height)*Mathf.Pow(Random.Range(0f, 1f), 2), 0);
		GameObject newDrip = Instantiate(dripTemplate, position, Quaternion.identity) as GameObject;
		newDrip.transform.SetParent(gameObject.transform);
		activeObjects.Add(newDrip);
	}

	// Update is called once per frame
	void Update () {
		if (activeObjects.Count < maxDrips) {
			AddDrip();
		}
		
		// Removals are collected and applied after the loop because a List cannot change while
		// foreach enumerates it.
		List<GameObject> destroyed = new List<GameObject>();
		foreach (GameObject item in activeObjects) {
			RectTransform rTransform = item.GetComponent<RectTransform>();
			if (rTransform.position.y + rTransform.rect.height / 2 < 0) {
				Destroy(item);
				destroyed.Add(item);
			}
		}

		foreach (GameObject item in destroyed){
			activeObjects.Remove(item);
		}
	}
}
