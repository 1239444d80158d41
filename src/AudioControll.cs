/*
 * Plays game sounds through six AudioSource slots, one slot per kind of sound. Each method puts a
 * clip onto its own slot and restarts it, so a repeat call cuts off whatever that slot was
 * playing.
 */
using UnityEngine;

public class AudioControll : MonoBehaviour {
	public static AudioControll Instance;
	public AudioSource[] source;//0 - sound, 1 - LoseWin, 2 - ShootPlayer, 3 - ShootEnemy, 4 - Hit, 5 - HitEnemy;
	public AudioClip[] soundClip;
	public AudioClip[] loseWin;
	public AudioClip[] bodyHit;
	public AudioClip[] shoot;

	void Awake(){
		Instance = this;
	}

	public void SoundPlay(int i){
		source [0].clip = soundClip[i];
		source [0].Play ();
	}
	
	public void LoseWin(int i){
		source [1].clip = loseWin[i];
		source [1].Play ();
	}

	public void ShootPlayer(){
		// Integer Random.Range leaves out the upper bound, so any index of the array can be
		// chosen.
		source [2].clip = shoot[Random.Range (0, shoot.Length)];
		source [2].Play ();

	}

	public void ShootEnemy(){
		source [3].clip = shoot[Random.Range (0, shoot.Length)];
		source [3].Play ();
	}

	public void Hit(){
		source [4].clip = bodyHit[Random.Range (0, bodyHit.Length)];
		source [4].Play ();
	}

	public void HitEnemy(){
		source [5].clip = bodyHit[Random.Range (0, bodyHit.Length)];
		source [5].Play ();
	}
}
