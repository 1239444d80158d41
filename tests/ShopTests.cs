/*
 * Checks the fighter shop that the constructor opens with PlayLevel: browsing the six fighters and
 * their stats, buying fighters and an item, upgrading a stat, and which levels the next screens
 * let through. From an empty store, GetMOney leaves 50000 gold, so each price shows as the drop in
 * ShopControll.Instance.money. Purchases are checked again after Game.Boot, which reuses the
 * progress store file Play set, so they must survive a restart.
 */
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
    public ShopTests()
    {
        Do("click PlayLevel");
    }

    static int Money => ShopControll.Instance.money;

    [Fact]
    public void ArrowsBrowseTheSixFightersWithTheirStats()
    {
        // Fighter 0 is owned from the start, so neither Left nor a buy button shows for it.
        Assert.Equal(1, PlayerPrefs.GetInt("buy0"));
        string first = Do("look");
        for (int i = 0; i < 5; i++)
        {
            // Each slider shows the stat level over 10, so level 5 reads 0.5. Each stat's first
            // upgrade costs 350.
            Assert.Contains("Stat" + i + " value 0.5", first);
            Assert.Contains("Cena" + i + " \"350\"", first);
        }
        Assert.False(Shown("Left") || Shown("BuyCharacter"));
        Do("click Right");
        string second = Do("look");
        Assert.Contains("Fighter [fighter1]", second);
        // The newline stops "0" from matching a longer value such as 0.5.
        Assert.Contains("Stat0 value 0\n", second);
        Assert.Contains("Cena0 \"100\"", second);
        Assert.True(Shown("Left") && Shown("BuyCharacter"));
        Do("click Right", "click Right", "click Right", "click Right");
        Assert.Contains("Fighter [fighter5]", Do("look"));
        Assert.False(Shown("Right"));
        // With Right hidden on the last fighter, a click only prints a refusal.
        Assert.Equal("can't press Right", Do("click Right").Trim());
    }

    [Fact]
    public void BuyingAFighterTakesAThousandAndIsKept()
    {
        // Without gold the purchase fails and the button stays. With 50000 it costs 1000, and
        // fighter 1 is still owned after a reboot.
        Do("click Right", "click BuyCharacter");
        Assert.True(Shown("BuyCharacter"));
        Assert.Equal(0, PlayerPrefs.GetInt("buy1"));
        Do("click GetMOney", "click BuyCharacter");
        Assert.Equal(49000, Money);
        Assert.False(Shown("BuyCharacter"));

        Game.Boot();
        Do("click PlayLevel", "click Right");
        Assert.Equal(49000, Money);
        Assert.False(Shown("BuyCharacter"));
    }

    [Fact]
    public void UpgradeCostsFiftyMoreEachLevelUpToTen()
    {
        // Without gold the upgrade is refused and the level stays at 5.
        Do("click BuyElement0");
        Assert.Equal(5, ShopControll.Instance.statsInt[0]);
        Do("click GetMOney", "click BuyElement0");
        // The first upgrade costs 350: 50000 - 350 = 49650. The next price reads 400 and the
        // slider 0.6.
        Assert.Equal(49650, Money);
        string look = Do("look");
        Assert.Contains("Stat0 value 0.6", look);
        Assert.Contains("Cena0 \"400\"", look);
        for (int i = 0; i < 4; i++)
        {
            Do("click BuyElement0");
        }
        // Four more upgrades cost 400 + 450 + 500 + 550, so 2250 in all. The stat stops at 10 and
        // its price label disappears.
        Assert.Equal(50000 - 2250, Money);
        Assert.Equal(10, PlayerPrefs.GetInt("stat00"));
        Assert.False(Shown("Price0"));
    }

    [Fact]
    public void UnboughtFighterCanNeitherBeUpgradedNorPlayed()
    {
        // On unbought fighter 1 an upgrade takes no gold and leaves its stat at 0, and PlayLevel
        // doesn't open the mode panel.
        Do("click GetMOney", "click Right", "click BuyElement0", "click PlayLevel");
        Assert.Equal(50000, Money);
        Assert.Equal(0, ShopControll.Instance.statsInt[0]);
        Assert.False(Shown("ModePanel"));
    }

    [Fact]
    public void ModeAndDuelListOpenOnlyUnlockedLevels()
    {
        Do("click PlayLevel");
        Assert.True(Shown("ModePanel") && !Shown("FighterPanel"));
        Do("click BackToPlayer");
        Assert.True(Shown("FighterPanel") && !Shown("ModePanel"));
        Do("click PlayLevel", "click PlayDuelChange");
        string list = Do("look");
        // On a fresh store only level 0 is open, and clicking locked level 1 is refused.
        Assert.DoesNotContain("ChangeLevel0 locked", list);
        Assert.Contains("ChangeLevel9 locked", list);
        Assert.Equal("can't press ChangeLevel1", Do("click ChangeLevel1").Trim());
        Do("click ChangeLevel0");
        Assert.True(Shown("ChosenDuel"));
        Do("click BackToChangeLevel");
        Assert.True(Shown("ModePanel") && !Shown("DuelPanel"));
    }

    [Fact]
    public void ShopItemIsBoughtOnlyWithEnoughGoldAndStaysBought()
    {
        // The item costs 500. It is refused with no gold, leaves 49500 when bought, and stays
        // unlocked after a reboot with its price still reading 500.
        Do("click Bay");
        Assert.True(Shown("Lock"));
        Do("click GetMOney", "click Bay");
        Assert.Equal(49500, Money);
        Assert.False(Shown("Lock"));

        Game.Boot();
        Do("click PlayLevel", "wait 0.02");
        Assert.False(Shown("Lock"));
        Assert.Contains("Cena \"500\"", Do("look"));
    }
}
