/*
 * Plays its AudioSource and survives scene loads via DontDestroyOnLoad.
 */
using UnityEngine;

public class Music : MonoBehaviour {


	private void Start () {
		gameObject.GetComponent<AudioSource>().Play();
		DontDestroyOnLoad (gameObject);
	}
}
