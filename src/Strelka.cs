/*
 * Moves a UI element back and forth between its position on enable and an end point offset by xx
 * and yy, with xx mirrored when left is set. The Up and Down coroutines swap direction every time
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class Strelka : MonoBehaviour {

	// move alpha speed

	public Vector2 pos;
	public Vector2 EndPos;
	public float xx;
	public float yy;
	public bool left;
	public float speed;
	public float time;
	public bool move;

	// Only for UI
	void Start () {
		StartCoroutine ("Up");
	}

	void OnEnable(){
		pos = gameObject.transform.localPosition;
		if (!left) {
			EndPos = new Vector2 (gameObject.transform.localPosition.x + xx, gameObject.transform.localPosition.y + yy);
		} else {
			EndPos = new Vector2 (gameObject.transform.localPosition.x - xx, gameObject.transform.localPosition.y + yy);
		}
		StartCoroutine ("Up");
	}

	// Update is called once per frame
	void Update () {
		if (move) {
			// MoveTowards never overshoots: at speed 40 a 20-unit offset is covered in 0.5 s and
			// then held. Assigning a Vector2 sets local z to 0.
			transform.localPosition = Vector2.MoveTowards (transform.localPosition, EndPos, speed * Time.deltaTime);
		} else {
			transform.localPosition = Vector2.MoveTowards (transform.localPosition, pos , speed * Time.deltaTime);
		}
	}

	public IEnumerator Up()
	{
		move = true;
		yield return new WaitForSeconds(time);
		StartCoroutine ("Down");
	}

	public IEnumerator Down()
	{
		move = false;
		yield return new WaitForSeconds(time);
		StartCoroutine ("Up");
	}
}
