/*
 * Main menu singleton: swaps the license panel with the start panel, loads scene 1 to play, and
 * hides the loading panel when GBNHZinit reports its load.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public static Menu Instance;
    public AudioSource buttonClick;
    public AudioClip click;
    public GameObject[] panels;
    public GameObject[] shopButton; // back & kupit & play

    public int money; // деньги у нас в гаме
    public Text[] Money;


    // выбор уровня left & right
    public GameObject[] Levels;
    int lvl; // выбор уровня для игры
    public GameObject[] colorOn;

    // менюшки
    public GameObject[] dopButton; // light и dark

    void Awake()
    {
        Instance = this;
        // Paired with the removal in OnDestroy so a destroyed menu is not called back.
        GBNHZinit.AddOnLoadListener(LoadOff);
    }

    private void LoadOff(bool off)
    {
        // The flag is ignored; panels[7] is hidden on every callback.
        panels[7].SetActive(false);
    }

    void OnDestroy()
    {
        GBNHZinit.RemoveOnLoadListener(LoadOff);
    }

    void Start()
    {

    }

    public void BClick()
    {
        buttonClick.PlayOneShot(click);
    }

    public void License()
    {
        BClick();
        // panels[1].active decides the direction, so each call swaps panels 0 and 1.
        if (!panels[1].active)
        {
            panels[0].SetActive(false);
            panels[1].SetActive(true);
        }
        else
        {
            panels[1].SetActive(false);
            panels[0].SetActive(true);
        }
    }

    public void PlayLevel()
    {
        Application.LoadLevel(1);
    }

}
