/*
 * Sells a one-time item: the key name plus the object's name records a purchase, and a bought
 * item's obj is destroyed on every later start.
 */
using UnityEngine;
using UnityEngine.UI;

public class bayElement : MonoBehaviour {


	public GameObject[] elements;
	public Text Cena;
	public int cena;
	public string name;
	public GameObject obj;

	void Start () {
		int i = PlayerPrefs.GetInt (name + gameObject.name,0);
		if (i == 1) {
			Destroy (obj);
		}
		Cena.text = cena.ToString();
	}


	public void Bay(){
		if (ShopControll.Instance.money >= cena) {
			ShopControll.Instance.ChangeMoney (-cena);
			PlayerPrefs.SetInt (name + gameObject.name, 1);
			Destroy (obj);
		}
	}
}
