/*
 * Runs the in-game menu as the GMenu.Instance singleton. It fits the camera to the screen aspect
 * on start, pauses by freezing Time.timeScale, shows the lose and win panels, and loads scenes for
 * the menu, replay and reset. Button handlers play the click sound and pass an event name to
 * LANRIDORFlurry.
 */
using UnityEngine;
using UnityEngine.UI;
public class GMenu : MonoBehaviour
{
    public static GMenu Instance;
    public GameObject[] panel;
    public AudioSource buttonClick;
    public AudioClip click;

    // decstop
    public bool pause;
    public GameObject pausePanel;
    public int pauseCount;
    public int lvl;
    private int stage;
    // update time
    public float rekTime;
    float money;

    public bool gameOff; // dont work pause touchs

    // changer baner
    private Camera cam;

    public float screenAspect;
    public float width;
    public float heigth;

    public GameObject ball;
    void Awake()
    {
        // ShopControll's button handlers reach the click sound through this instance.
        Instance = this;
        panel[3].SetActive(false);
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        width = Screen.width;
        heigth = Screen.height;
        // Taller screens get a larger view: 1024x768 gives 1.33 and size 9, while 1920x1080 gives
        // 1.78 and size 7.
        screenAspect = width / heigth;
        if (screenAspect < 1.4)
        {
            cam.orthographicSize = 9;
        }
        else
        {
            cam.orthographicSize = 7;
        }
    }

    void Update()
    {

    }

    public void BClick()
    {
        buttonClick.PlayOneShot(click);
    }

    public void GoToMenu()
    {
        // timeScale stays at 0 after a pause, even across scene loads, so it is reset before
        // leaving.
        Time.timeScale = 1;
        BClick();
        Application.LoadLevel(0);
        LANRIDORFlurry.Instance.pSetEventStr("Tap Main Menu PW");
    }

    public void Pause()
    {
        if (!gameOff)
        {
            pause = true;
            BClick();
            Time.timeScale = 0;
            pausePanel.SetActive(true);
            GBNHZshow.Instance.Show("pause");
            LANRIDORFlurry.Instance.pSetEventStr("Tap Pause Button");
        }
    }

    public void PauseOff()
    {
        BClick();
        pause = false;
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        LANRIDORFlurry.Instance.pSetEventStr("Tap Resume PW");
    }

    public void Replay()
    {
        Time.timeScale = 1;
        BClick();
        Application.LoadLevel(1);
        LANRIDORFlurry.Instance.pSetEventStr("Tap Replay PW");
    }

    // mobile
    public void Lose()
    {
        AudioControll.Instance.LoseWin(0);
        panel[1].SetActive(true);
        GBNHZshow.Instance.Show("lose");
        LANRIDORFlurry.Instance.pSetEventStr("Lose");
    }

    public void Win()
    {
        AudioControll.Instance.LoseWin(1);
        panel[2].SetActive(true);
        GBNHZshow.Instance.Show("win");
        LANRIDORFlurry.Instance.pSetEventStr("Win");
    }

    public void GetMOney()
    {
        ShopControll.Instance.ChangeMoney(50000);
    }

    public void Cleare()
    {
        // Deleting all keys also clears the first-start flag "f", so ShopControll seeds the
        // starter fighter again the next time it wakes.
        PlayerPrefs.DeleteAll();
        Application.LoadLevel(1);
    }

}
