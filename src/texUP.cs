/*
 * Shows a "+money" label that rises and fades from y 70, then deactivates itself after 3 seconds
 * so the next enable replays it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class texUP : MonoBehaviour {

	public Text Money;
	public int money;
	public float speed;
	public bool empty;

	void OnEnable () {
		gameObject.GetComponent<Text> ().color = new Color32(255,255,255,255);
		transform.localPosition = new Vector3 (transform.localPosition.x,70,0);
		if (!empty) {
			Money.text = "+" + money.ToString ();	
		}
		StartCoroutine ("end");
	}


	void FixedUpdate () {

		transform.Translate(Vector2.up * speed * Time.deltaTime);
		Text alf = gameObject.GetComponent<Text> ();
		// Fades by 2/255 per physics step; at the default 50 steps a second, full opacity is gone
		// in about 2.5 s.
		alf.color = alf.color - new Color32 (0, 0, 0, 2);
	}

	IEnumerator end(){
		yield return new WaitForSeconds (3.0f);
		gameObject.SetActive (false);
	}
}
