/*
 * Runs one round of the duel. StartLevel clears the last round, spawns the player and a random
 * enemy at fixed positions, refills the bullet icons and starts a random countdown. Update ends
 * the countdown by setting gamePlay and starting the enemy's first shot, or calls Falstart on an
 * early click. It also steps through the tutorial panels. Player and Enemy call back into Shoot,
 * CamEnd, Win, Lose and NoWins. gamePlay acts as a latch, so only the first of Win or Lose reports
 * to ShopControll, and LateUpdate moves the camera once the round has ended.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameControll : MonoBehaviour {

	public static GameControll Instance;

	//Врема для квестов, отсчет для уровня в дуэли
	public int finalScoreQuest;
	//Игра идет или нет
	public bool gamePlay;
	//начало сцены
	bool gameOn;
	//Запоминаем какой квест мы играем;
	public int curDuelQuest;
	//старт таймер
	float startTimer;
	//Картинка таймера
	public SpriteRenderer timeImage;
	public Sprite[] timeSkins;

	//игрок
	public GameObject player;
	public GameObject[] playerPrefs;
	//враг
	public GameObject enemy;
	public GameObject[] enemyPrefs;
	//патроны
	int bulletInt = 5;
	public GameObject[] bullet;

	//Завершение игры
	public bool end, lose, win;
	GameObject cam;

	//Запуск игры
	public GameObject[] tutor;
	int tr;


	// Use this for initialization
	void Awake () {	
		Instance = this;
		cam = GameObject.FindGameObjectWithTag ("MainCamera");
	}
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		//Старт игры и Фальстарт
		if (!GMenu.Instance.pause) {
			if(gameOn){
				startTimer -= Time.deltaTime;
				if(startTimer<=0){
					AudioControll.Instance.SoundPlay (5);
					gamePlay = true;
					gameOn = false;
					Enemy.Instance.StartCoroutine("FerstShoot");
					timeImage.sprite = timeSkins[0];
				}else{
					// Requiring timeScale 1 means clicks made while the tutorial has frozen time
					// do not count as a false start.
					if (Input.GetMouseButtonDown (0) && Time.timeScale == 1) {
						Falstart();
					}
				}
			}
		}

		// tutor[0] stays active while the next panels appear one per click. The third click hides
		// it, unfreezes time and saves FerstStart, so StartLevel skips the tutorial from then on.
		if (tutor [0].active && Input.GetMouseButtonDown (0)) {
			tr++;
			if(tr==3){
				tutor[0].SetActive(false);
				Time.timeScale = 1;
				PlayerPrefs.SetInt("FerstStart", 1);
			}else{
				tutor[tr].SetActive(true);
			}
		}
	}

	void LateUpdate(){
		if (end) {
			if(lose){
				Vector3 cr = cam.transform.position;
				// While the camera's x is above -6, it moves each frame to 8 units right of the
				// player, so it follows the falling body until it reaches that limit. The win
				// branch mirrors this toward the enemy.
				if(cr.x > -6){
					cam.transform.position = new Vector3(player.transform.position.x+8, -0.5f, -10);
				}
			}
			if(win){
				Vector3 cr = cam.transform.position;
				if(cr.x < 6){
					cam.transform.position = new Vector3(enemy.transform.position.x-8, -0.5f, -10);
				}
			}
		}
	}

	//Удаляем объекты
	public void Drop(){
		Destroy (player);
		Destroy (enemy);
		cam.transform.position = new Vector3(0, -0.5f, -10);
		end = false;
		win = false;
		lose = false;
		// FindGameObjectWithTag returns one object, so each call removes at most one tagged
		// bullet.
		GameObject b = GameObject.FindGameObjectWithTag("bullet");
		if(b != null){
			Destroy(b);
		}
	}

	//Начало игры
	public void StartLevel(){
		int intFerst = PlayerPrefs.GetInt ("FerstStart", 0);
		if (intFerst == 0) {
			Time.timeScale = 0;
			tutor[0].SetActive(true);
		}
		Destroy (GameObject.FindGameObjectWithTag ("bullet"));
		Drop ();
		// Shoot hides icons from index 5 downward, so the bullet array needs at least six entries.
		bulletInt = 5;
		timeImage.sprite = timeSkins[1];
		// Integer Random.Range gives a countdown of 3, 4 or 5 seconds.
		startTimer = Random.Range(3, 6);
		gameOn = true;
		// The player's prefab is chosen by ShopControll's number and spawns at x -9; the enemy
		// spawns at x 9.
		player = Instantiate (playerPrefs [ShopControll.Instance.number], new Vector3(-9, -3, -0.1f), playerPrefs[ShopControll.Instance.number].transform.rotation);
		int i = Random.Range (0, enemyPrefs.Length);
		enemy = Instantiate (enemyPrefs [i], new Vector3(9, -3, -0.1f), enemyPrefs[i].transform.rotation);
		for (int a = 0; a < bullet.Length; a++) {
			bullet[a].SetActive(true);
		}
	}

	//Счетчик пуль
	public void Shoot(){
		bullet [bulletInt].SetActive (false);
		bulletInt--;
	}

	//Досрочное заканчивание обоймы
	public void Osechka(){
		for (int i = 0; i < bullet.Length; i++) {
			bullet[i].SetActive (false);
		}
	}

	//класивый вылет камеры к игроку
	public void CamEnd(int i){
		end = true;
		if (i == 0) {
			lose = true;
		}else{
			win = true;
		}
	}

	//Проигрыш
	public void Lose(){
		if (gamePlay) {
			if (ShopControll.Instance.duel){
				// Duel rewards scale with the duel index: at curDuel 1, a loss passes 10 and a win
				// passes 40.
				ShopControll.Instance.LoseDuel(5*(ShopControll.Instance.curDuel+1));
			}else{
				ShopControll.Instance.LoseQuest( finalScoreQuest );
				curDuelQuest = 1;
				finalScoreQuest = 0;
			}
			LANRIDORFlurry.Instance.pSetEventStr ("Lose");
			gamePlay = false;
		}
	}

	//Победа
	public void Win(){
		if (gamePlay) {
			if (ShopControll.Instance.duel){
				ShopControll.Instance.WinDuel(20*(ShopControll.Instance.curDuel+1));
			}else{
				// Each quest win adds 20 times the current step to the running score. Starting
				// from step 1, two wins give 20 and then 60, and Lose resets the step to 1 and the
				// score to 0.
				finalScoreQuest += 20*curDuelQuest;
				curDuelQuest++;
				ShopControll.Instance.WinQuest(finalScoreQuest);
			}
			LANRIDORFlurry.Instance.pSetEventStr ("Win");
			gamePlay = false;
		}
	}

	//Ничья
	public IEnumerator NoWins(){
		// The 3-second wait lets a bullet still in flight end the round. A draw is declared only
		// when both sides are out of ammo and neither side has won or lost.
		yield return new WaitForSeconds(3f);
		if (Player.Instance.bullCount <= 0 && Enemy.Instance.ammo <= 0 && !win && !lose) {
			ShopControll.Instance.Drow();
		}
	}

	//Фальстарт
	void Falstart(){
		// A false start zeroes the icon index, hides every icon and makes Player empty its ammo.
		bulletInt = 0;
		for (int i = 0; i < bullet.Length; i++) {
			bullet[i].SetActive (false);
		}
		Player.Instance.Falstart ();
	}
}
