using UnityEngine;
using UnityEngine.UI;

public class uiImage : MonoBehaviour {

	public Sprite[] sprite;
	// Use this for initialization
	void Awake () {
		// if lang is russian -> sprit 0
		if (Application.systemLanguage == SystemLanguage.Russian) {
			gameObject.GetComponent<Image> ().sprite = sprite [0];
		} else {
			gameObject.GetComponent<Image> ().sprite = sprite [1];
		}
	}
}
