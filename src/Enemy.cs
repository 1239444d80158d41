/*
 * Runs the computer-controlled duelist. At Start it spreads random stat points, sized by the
 * current duel or quest number, and turns them into power, health and reload time. GameControll
 * starts its first shot through FerstShoot when the countdown ends. After that, Update counts the
 * reload down, and each time it runs out Osechka either misfires or calls Shoot. A hit that drops
 * health to zero turns the body into a ragdoll, pushes the passed object and starts the win
 * sequence on GameControll.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	public static Enemy Instance;
	public int questCount, duelCount;
	public int[] stats;
	int startStats;
	public GameObject[] ragdollObjects;//0-pelvis, 1-spyne, 2-left leg, 3-right leg, 4-head, 5-left arm, 6-right arm, 7- left hand, 8 - right hand;

	public int health, ammo = 6, power;
	public bool end;

	public GameObject bulletSpwan;
	public GameObject bulletPref;
	public GameObject hendWeapon;
	public float reload;
	public bool ferst;

	Vector3 dir;
	//оружие
	public GameObject hat, weapon;

	public GameObject effect;

	float yy;

	// Use this for initialization
	void Start () {
		Instance = this;
		if (ShopControll.Instance.duel) {
			// The size of the stat pool depends on the mode: duel index 2 gives 5*3 = 15 points,
			// and quest number 3 also gives 15.
			startStats = 5*(ShopControll.Instance.curDuel+1);
			StatsRefresh ();
		} else {
			startStats = 5 * ShopControll.Instance.curQuest;
			StatsRefresh ();
		}

		ammo = 6;
		int strStat = stats [0];
		int retStat = stats [4];
		int  healthStat = stats[2];
		
		// With strength 4, health stat 3 and reload stat 4, this gives power 70, health 130 and
		// reload 1 - 0.2 = 0.8 seconds.
		power = 50 + 5 * strStat;
		health = 100 + 10 * healthStat;
		reload = 1f-0.05f*retStat;
	}
	
	// Update is called once per frame
	void Update () {
		if (!end) {
			// ferst is set only after a shot has been fired, so the automatic loop starts only
			// after Fire. When Shoot runs with no ammo, it does not reset reload, so reload stays
			// at or below zero and the loop stops calling Osechka.
			if (ferst && reload>0 && GameControll.Instance.gamePlay) {
				reload -= Time.deltaTime;
				if (reload <= 0) {
					Osechka ();
				}
			}
		}	
	}

	//Выстрел
	IEnumerator Fire(){
		// Integer Random.Range gives -2 to 3. That offset is added to the aim's vertical
		// component, so enemy shots scatter around the player.
		yy = Random.Range (-2, 4);
		// A higher stats[3] shortens this delay: a value of 3 waits 0.7 seconds.
		yield return new WaitForSeconds (1-stats[3]/10f);
		dir = (GameControll.Instance.player.transform.position - hendWeapon.transform.position);
		float angle = Mathf.Atan2(dir.y+yy, dir.x) * Mathf.Rad2Deg;
		hendWeapon.transform.rotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
		Instantiate (bulletPref, new Vector3 (bulletSpwan.transform.position.x, bulletSpwan.transform.position.y, -0.1f), bulletSpwan.transform.rotation);
		GameObject ef = Instantiate (effect, bulletSpwan.transform.position, bulletSpwan.transform.rotation);
		Destroy (ef, 3f);
		ferst = true;
		reload = 1f - 0.05f * stats[4];
		ammo--;
		AudioControll.Instance.ShootEnemy ();
	}

	//первый выстрел
	public IEnumerator FerstShoot(){
		yield return new WaitForSeconds (Random.Range(0.1f, 0.5f));
		StartCoroutine("Fire");
	}

	void Osechka(){
		// Only 97, 98 and 99 pass this test, a 3-in-100 chance. A misfire empties all remaining
		// ammo and schedules the draw check.
		if (Random.Range(0, 100) > 96 && !end) {
			ammo = 0;
			GameControll.Instance.StartCoroutine ("NoWins");
			AudioControll.Instance.SoundPlay (3);
		} else {
			Shoot();
		}
	}

	//Выстрел
	void Shoot(){
		if (ammo > 0 && !end) {
			AudioControll.Instance.ShootEnemy ();
			yy = Random.Range (-2, 4);
			dir = (GameControll.Instance.player.transform.position - hendWeapon.transform.position);
			float angle = Mathf.Atan2(dir.y+yy, dir.x) * Mathf.Rad2Deg;
			hendWeapon.transform.rotation = Quaternion.AngleAxis(angle - 90f, Vector3.forward);
			Instantiate (bulletPref, bulletSpwan.transform.position, bulletSpwan.transform.rotation);
			GameObject ef = Instantiate (effect, bulletSpwan.transform.position, bulletSpwan.transform.rotation);
			Destroy (ef, 3f);
			ferst = true;
			reload = 1f - 0.05f * stats[4];
		}
		
		// ammo is decremented even when no shot was fired. NoWins runs on GameControll's object,
		// so the draw check does not depend on this enemy.
		ammo--;
		if (ammo <= 0) {
			GameControll.Instance.StartCoroutine ("NoWins");
		}
	}

	//Распределия статиков
	void StatsRefresh(){
		// StatsRefresh and StatPlus call each other. Each round picks a random stat and adds a
		// point if that stat is below 10. A pick that is already at 10 just tries again, and the
		// rounds continue until startStats reaches zero.
		if (startStats > 0) {
			StatPlus(Random.Range (0, stats.Length));
		}
	}
	
	void StatPlus(int i){
		if (stats [i] < 10) {
			stats[i]++;
			startStats--;
		}
		StatsRefresh ();
	}

	//Драп
	public void Death(){
		// Turns each ragdoll part into a solid dynamic body so physics takes over. Setting end
		// stops Update from shooting and stops Hit from calling Death again.
		for (int i = 0; i < ragdollObjects.Length; i++) {
			ragdollObjects[i].GetComponent<CapsuleCollider2D>().isTrigger = false;
			ragdollObjects[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			if(hat != null){
				hat.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			}
		}
		end = true;
		AudioControll.Instance.LoseWin (1);
		weapon.GetComponent<BoxCollider2D> ().isTrigger = true;
		StartCoroutine("Win");
	}

	/// <summary>
	/// The camera pans toward the enemy first. After 2.9 seconds the win is reported, and
	/// GameControll.Win only acts while gamePlay is still true.
	/// </summary>
	IEnumerator Win(){
		GameControll.Instance.CamEnd (1);
		yield return new WaitForSeconds (2.9f);
		GameControll.Instance.Win ();
	}

	public void Hit(int damage, GameObject obj){
		health -= damage;	
		if (health <= 0 && !end) {
			Death ();
			DeathDrop(obj);
		}
	}

	//Бросок трупа
	public void DeathDrop(GameObject obj){
		// The impulse (25, 15) throws the object right and up, away from the player's side of the
		// field.
		obj.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (25, 15), ForceMode2D.Impulse);
	}
}
