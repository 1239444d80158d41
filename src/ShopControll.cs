/*
 * Runs the fighter shop and the fight flow around it, saved in PlayerPrefs. Gold is stored under
 * "money", the chosen fighter under "player", ownership under "buy"+fighter, and stat levels under
 * "stat"+stat+fighter. StatsOn redraws the shown fighter after each arrow step. Quest mode chains
 * duels through curQuest, and duel mode unlocks levels through "openLevel". Both modes start
 * fights through GameControll and receive results in the Win and Lose methods, which pay gold and
 * refresh the total labels.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopControll : MonoBehaviour
{
    private int ferstStart;
    public static ShopControll Instance; // синглтон

    public GameObject[] panels;
    public GameObject[] buttons; // left 0 right 1 kupit 2 
    /// <summary>
    /// 1 when the shown fighter is owned; gates stat upgrades and playing.
    /// </summary>
    private int buyCharacer;
    public int money;
    public Text Money;
    public int number;
    public Image playerImage;
    public Sprite[] charSprits;
    // статы 
    public int[] statsInt;
    public Slider[] statSlider;
    public Text[] cenaStats;

    // квест
    public bool duel;
    /// <summary>
    /// Highest unlocked duel index, loaded only by StartDuelChange and raised by WinDuel.
    /// </summary>
    private int openLevel;
    public int curDuel;
    public GameObject[] buttonDuel;

    /// <summary>
    /// Duel number within the current quest; reaching 11 ends the quest.
    /// </summary>
    public int curQuest;
    public Text curQuestDuel;
    public Text[] FinalScore;
    public int finalScore;
    public Text TextUP;

    public Text[] allGold; // сумма в шопах

    void Awake()
    {
        Instance = this;
        money = PlayerPrefs.GetInt("money", 0);
        Money.text = money.ToString();
        number = PlayerPrefs.GetInt("player", 0);
        if (number == 0)
        {
            buttons[0].SetActive(false);
        }
        else if (number == 5)
        {
            buttons[1].SetActive(false);
        }

        // StartParam must run before StatsOn so that, on a first start, fighter 0 is already owned
        // with its stats seeded when they are read.
        StartParam();
        StatsOn();
    }

    void Start()
    {

    }


    void Update()
    {

    }

    private void StartParam()
    {
        ferstStart = PlayerPrefs.GetInt("f", 0);
        // Runs once because "f" is set last: fighter 0 is marked owned with five stats at level 5.
        if (ferstStart == 0)
        {
            // Stat keys are "stat" + stat index + fighter index: all five stats of fighter 0.
            PlayerPrefs.SetInt("buy0", 1);
            PlayerPrefs.SetInt("stat00", 5);
            PlayerPrefs.SetInt("stat10", 5);
            PlayerPrefs.SetInt("stat20", 5);
            PlayerPrefs.SetInt("stat30", 5);
            PlayerPrefs.SetInt("stat40", 5);
            PlayerPrefs.SetInt("f", 1);
        }
    }

    public void ChangeMoney(int i)
    {
        // There is no balance check here; BuyCharacter, BuyElement and bayElement.Bay test money
        // before passing a negative amount.
        money = money + i;
        Money.text = money.ToString();
        PlayerPrefs.SetInt("money", money);
        AudioControll.Instance.SoundPlay(0);
    }


    private void StatsOn()
    {
        buyCharacer = PlayerPrefs.GetInt("buy" + number.ToString(), 0);
        if (buyCharacer == 1)
        {
            buttons[2].SetActive(false);
        }
        else
        {
            buttons[2].SetActive(true);
        }

        playerImage.sprite = charSprits[number];

        for (int i = 0; i < statsInt.Length; i++)
        {
            statsInt[i] = PlayerPrefs.GetInt("stat" + i.ToString() + number.ToString(), 0);
            // Price of the next level: level 3 costs 100 + 3*50 = 250.
            cenaStats[i].text = (100 + statsInt[i] * 50).ToString();
            // At level 10 or above the price label's parent is hidden, and below that it is shown
            // again, since the same labels serve every fighter.
            if (statsInt[i] >= 10)
            {
                cenaStats[i].gameObject.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                cenaStats[i].gameObject.transform.parent.gameObject.SetActive(true);
            }
            // The slider fills by tenths: level 5 shows 0.5.
            statSlider[i].value = statsInt[i] / 10.0f;
        }
    }

    public void BuyCharacter()
    {
        // Every fighter costs 1000 gold.
        if (money >= 1000)
        {
            GBNHZshow.Instance.Show("buyitem");
            LANRIDORFlurry.Instance.pSetEventKeyVal("Bay character", (number + 1).ToString());
            buttons[2].SetActive(false);
            buyCharacer = 1;
            PlayerPrefs.SetInt("buy" + number.ToString(), 1);
            ChangeMoney(-1000);
        }
    }

    public void BuyElement(int i) // число в массиве по нахождению статов
    {
        // The current price is charged before the level rises: from level 4 the player pays 300,
        // reaches 5, and the next price shows 350.
        if (buyCharacer == 1 && money >= 100 + (statsInt[i] * 50))
        {

            GBNHZshow.Instance.Show("upgrade");
            LANRIDORFlurry.Instance.pSetEventKeyVal("Upgrade skill", (i + 1).ToString());
            ChangeMoney((100 + statsInt[i] * 50) * -1);
            statsInt[i]++;
            statSlider[i].value = statsInt[i] / 10.0f;
            cenaStats[i].text = (100 + statsInt[i] * 50).ToString();
            PlayerPrefs.SetInt("stat" + i.ToString() + number.ToString(), statsInt[i]);
            if (statsInt[i] == 10)
            {
                cenaStats[i].gameObject.transform.parent.gameObject.SetActive(false);
            }
        }
    }


    public void Left()
    {
        GMenu.Instance.BClick();
        // Left hides itself on reaching 0 and Right on reaching 5, which keeps number inside 0..5;
        // each arrow shows the other again.
        number--;
        if (number == 0)
        {
            buttons[0].SetActive(false);
        }

        buttons[1].SetActive(true);
        StatsOn();
    }

    public void Right()
    {
        GMenu.Instance.BClick();
        number++;
        if (number == 5)
        {
            buttons[1].SetActive(false);
        }

        buttons[0].SetActive(true);
        StatsOn();
    }

    public void PlayLevel()
    {
        GMenu.Instance.BClick();
        // Only an owned fighter can play; its index is saved so the shop reopens on it next time.
        if (buyCharacer == 1)
        {
            PlayerPrefs.SetInt("player", number);
            panels[0].SetActive(false);
            panels[1].SetActive(true);
        }
    }

    public void BackToPlayer()
    {
        GMenu.Instance.BClick();
        panels[1].SetActive(false);
        panels[0].SetActive(true);
        StatsOn();
    }

    public void BackToChangeLevel()
    {
        GMenu.Instance.BClick();
        panels[2].SetActive(false);
        panels[1].SetActive(true);
    }

    public void PlayQuest()
    {
        GMenu.Instance.BClick();
        LANRIDORFlurry.Instance.pSetEventStr("Player Story");
        duel = false;
        panels[3].SetActive(false);
        panels[4].SetActive(true);
        curQuestDuel.text = "DUEL " + curQuest.ToString();
        curQuestDuel.gameObject.SetActive(true);
        TextUP.text = "DUEL " + curQuest.ToString();
        TextUP.gameObject.SetActive(true);
        GameControll.Instance.StartLevel();
    }

    public void PlayDuelChange()
    {
        GMenu.Instance.BClick();
        LANRIDORFlurry.Instance.pSetEventStr("Player Duel");
        // StartDuelChange must run here because WinDuel compares curDuel against the openLevel it
        // loads.
        StartDuelChange();
        duel = true;
        panels[1].SetActive(false);
        panels[2].SetActive(true);
        curQuestDuel.gameObject.SetActive(false);
    }

    public void StartDuelChange()
    {
        openLevel = PlayerPrefs.GetInt("openLevel", 0);
        for (int i = 0; i < buttonDuel.Length; i++)
        {
            // Only unlocked buttons are touched: with openLevel 2, buttons 0 to 2 are enabled and
            // made opaque, and the rest keep their scene state.
            if (openLevel >= i)
            {
                buttonDuel[i].GetComponent<Button>().enabled = true;
                buttonDuel[i].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            }
        }
    }

    public void ChangeLevel(int i)
    {
        GMenu.Instance.BClick();
        curDuel = i;
        PlayerPrefs.SetInt("curDuel", curDuel);
        panels[5].SetActive(true);
    }

    public void PlayDuel()
    {
        GMenu.Instance.BClick();
        panels[3].SetActive(false);
        panels[4].SetActive(true);
        GameControll.Instance.StartLevel();
    }

    public void WinQuest(int i)
    {
        DuelReklama();
        curQuest++; // количество боев
        // While the counter is below 11 the next duel starts at once with the counter updated.
        if (curQuest < 11)
        {
            curQuestDuel.text = "DUEL " + curQuest.ToString();
            TextUP.text = "DUEL " + curQuest.ToString();
            TextUP.gameObject.SetActive(true);
            GameControll.Instance.StartLevel();
        }
        else if (curQuest == 11)
        {
            // Reaching 11 finishes the quest: the counter resets to 1 and the gold i is paid once
            // here, not per duel.
            curQuest = 1;
            FinalScore[2].text = "EARNED GOLD: " + i.ToString();
            panels[10].SetActive(true);
            ChangeMoney(i);
            FinalGold();
        }
    }


    public void LoseQuest(int i) // меняемое изменение панели
    {
        DuelReklama();
        // A loss resets the quest to duel 1 and still pays i.
        curQuest = 1; // количество боев
        panels[6].SetActive(false);
        panels[7].SetActive(true);
        FinalScore[0].text = "EARNED GOLD: " + i.ToString();
        ChangeMoney(i);
        FinalGold();
    }

    public void ReplayLose(GameObject obj)
    {
        if (!duel)
        {
            obj.SetActive(false);
            GameControll.Instance.StartLevel();
            panels[9].SetActive(false);
            PlayQuest();
        }
        else
        {
            obj.SetActive(false);
            GameControll.Instance.StartLevel();
            curQuest = 1;
        }
    }

    public void ChangeDuelGame(GameObject obj)
    {
        obj.SetActive(false);
        panels[3].SetActive(true);
        panels[4].SetActive(false);
        PlayDuelChange();
    }


    public void WinDuel(int i)
    {
        DuelReklama();
        // Only winning the highest open level unlocks the next one: openLevel 2 and curDuel 2 give
        // 3, while replaying level 0 changes nothing.
        if (openLevel == curDuel)
        {
            openLevel++;
        }
        PlayerPrefs.SetInt("openLevel", openLevel);
        panels[8].SetActive(true);
        FinalScore[1].text = "EARNED GOLD: " + i.ToString();
        ChangeMoney(i);
        FinalGold();
    }

    public void LoseDuel(int i)
    {
        DuelReklama();
        panels[6].SetActive(true);
        panels[7].SetActive(true);
        FinalScore[0].text = "EARNED GOLD: " + i.ToString();
        ChangeMoney(i);
        FinalGold();
    }

    public void Drow()
    {
        panels[11].SetActive(true);
    }

    public void ReplayDraw()
    {
        DuelReklama();
        panels[11].SetActive(false);
        GameControll.Instance.StartLevel();
    }

    private void FinalGold()
    {
        for (int i = 0; i < allGold.Length; i++)
        {
            allGold[i].text = "ALL GOLD: " + money.ToString();
        }
    }

    private void DuelReklama()
    {
        // Called first in every fight result, so each win, loss and draw replay makes the same
        // Show("win") call.
        GBNHZshow.Instance.Show("win");
    }
}
