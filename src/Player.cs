/*
 * Runs the human duelist. Start copies the stats bought in ShopControll and derives power, health
 * and reload time from them. Update reacts to clicks more than 2 units right of the player while
 * gamePlay is on. The first click starts the delayed Fire, and later clicks go through Osechka
 * once the reload has run out. Each shot hides one GameControll bullet icon and lowers bullCount,
 * and running out of bullets starts the draw check.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	public static Player Instance;

	public GameObject hendWeapon;
	public GameObject[] ragdollObjects;//0-pelvis, 1-spyne, 2-left leg, 3-right leg, 4-head,  6-left arm,  8 - left hand;

	//Перезарядка
	public float reload;
	bool startSht;
	bool ferst;
	//Количество пуль
	public int bullCount;

	public GameObject bulletSpwan;
	public GameObject bulletPref;

	Vector3 dir;

	public int[] stats;
	public int health, power;
	public bool end;
	//оружие
	public GameObject hat, weapon;

	public GameObject effect;

	// Use this for initialization
	void Start () {
		Instance = this;

		for (int i = 0; i < stats.Length; i++) {
			stats[i] = ShopControll.Instance.statsInt[i];
		}

		int strStat = stats [0];
		int retStat = stats [4]; 
		int healthStat = stats [2];
		
		// Strength 2, health stat 5 and reload stat 10 give power 60, health 150 and a 0.5-second
		// reload.
		power = 50 + 5 * strStat;
		health = 100 + 10 * healthStat;
		reload = 1f-0.05f*retStat;
	}
	
	// Update is called once per frame
	void Update () {
		if (!end) {
			if (reload > 0) {
				reload-=Time.deltaTime;
			}
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Only a tap more than 2 world units right of the player fires.
			if (mousePos.x > gameObject.transform.position.x + 2 && Input.GetMouseButtonDown (0) && GameControll.Instance.gamePlay) {
				// startSht is set only when Fire actually shoots, so follow-up shots wait for the
				// first bullet to leave. ferst keeps the delayed first shot from starting twice.
				if (startSht) {
					if(bullCount>0 && reload <= 0){
						// The aim points straight at the clicked spot, with none of the random
						// scatter the enemy uses.
						dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - hendWeapon.transform.position;
						Osechka();
					}
				}

				if(!ferst){
					dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - hendWeapon.transform.position;
					StartCoroutine("Fire");
					ferst = true;
				}
			}
		}	
	}
	//Выстрел
	IEnumerator Fire(){
		// The aim was captured at click time. With stats[3] at 3, the shot waits 0.8 seconds.
		yield return new WaitForSeconds (1.1f-stats[3]/10f);
		if(bullCount>0){
			reload = 1f - 0.05f * stats [4];
			GameControll.Instance.Shoot();
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			hendWeapon.transform.rotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
			Instantiate (bulletPref, bulletSpwan.transform.position, bulletSpwan.transform.rotation);
			GameObject ef = Instantiate (effect, bulletSpwan.transform.position, bulletSpwan.transform.rotation);
			Destroy (ef, 3f);
			bullCount--;
			startSht = true;
			AudioControll.Instance.ShootPlayer ();
		}
	}

	void Osechka(){
		// Only 0, 1 and 2 pass this test, a 3-in-100 misfire chance. A misfire still uses up a
		// bullet, hides an icon and restarts the reload.
		if (Random.Range(0, 100) < 3) {
			bullCount--;
			if (bullCount <= 0) {
				GameControll.Instance.StartCoroutine ("NoWins");
			}
			GameControll.Instance.Shoot();
			AudioControll.Instance.SoundPlay (3);
			reload = 1f - 0.05f * stats [4];
		} else {
			Shoot();
		}
	}

	//Выстрел
	void Shoot(){
		if (bullCount > 0 && !end) {
			AudioControll.Instance.ShootPlayer ();
			reload = 1f - 0.05f * stats [4];
			GameControll.Instance.Shoot ();
			float angle = Mathf.Atan2 (dir.y, dir.x) * Mathf.Rad2Deg;
			hendWeapon.transform.rotation = Quaternion.AngleAxis (angle - 90f, Vector3.forward);
			Instantiate (bulletPref, bulletSpwan.transform.position, bulletSpwan.transform.rotation);
			GameObject ef = Instantiate (effect, bulletSpwan.transform.position, bulletSpwan.transform.rotation);
			Destroy (ef, 3f);
		}
		// Update only reaches this with bullCount above zero. When the last bullet is spent, the
		// draw check starts.
		bullCount--;
		if (bullCount <= 0) {
			GameControll.Instance.StartCoroutine("NoWins");
		}
		
	}

	//Cмерть
	public void Death(){
		for (int i = 0; i < ragdollObjects.Length; i++) {
			ragdollObjects[i].GetComponent<CapsuleCollider2D>().isTrigger = false;
			ragdollObjects[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			if(hat != null){
				hat.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			}
		}
		AudioControll.Instance.LoseWin (0);
		StartCoroutine("Lose");
		weapon.GetComponent<BoxCollider2D> ().isTrigger = true;
		end = true;
	}

	//Получение урона и проверка не труп ли
	public void Hit(int damage, GameObject obj){
		health -= damage;	
		if (health <= 0 && !end) {
			Death ();
			DeathDrop(obj);
		}
	}

	public IEnumerator Lose(){
		// The camera pans toward the player first. After 2 seconds the loss is reported, and
		// GameControll.Lose only acts while gamePlay is still true.
		GameControll.Instance.CamEnd (0);
		yield return new WaitForSeconds (2f);
		GameControll.Instance.Lose ();
	}

	//Бросок трупа
	public void DeathDrop(GameObject obj){
		// The impulse goes to this object's own body, pushing it left and up, away from the enemy
		// at x 9.
		gameObject.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-25, 15), ForceMode2D.Impulse);
	}

	public void Falstart(){
		// With bullCount at zero, both the first-shot path in Fire and the follow-up path in
		// Update stop firing for the rest of the round.
		bullCount = 0;
		AudioControll.Instance.SoundPlay (3);
	}
}
