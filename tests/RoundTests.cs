/*
 * Plays duels and story runs and checks each round's course: the tutorial, the countdown, firing
 * and reloading, what bullets hit, and the win, lose and draw panels with their gold. The
 * constructor clicks PlayLevel, so each test begins on the fighter screen. Play.Duel and Live
 * bring a round to the point where gamePlay is true. Fire and HeadShot then place bullets directly
 * rather than aiming taps, and a short wait lets them land. Rival and Shooter are read through
 * GameControll.Instance on each access, so they follow the current round.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
    public RoundTests()
    {
        Do("click PlayLevel");
    }

    static Enemy Rival => GameControll.Instance.enemy.GetComponent<Enemy>();

    static Player Shooter => GameControll.Instance.player.GetComponent<Player>();

    // A player's bullet just left of the rival's head, or a rival's one just right of the player's.
    static void HeadShot(bool rival) => Fire(rival, rival ? -8.2f : 8.2f, -1.25f, rival ? 90 : -90);

    [Fact]
    public void TutorialHoldsTheFirstRoundUntilItsThirdTap()
    {
        // Even 6 seconds after the duel opens, time is still frozen and the round hasn't begun
        // while the tutorial shows. Only the third tap closes the tutorial and restores the time
        // scale.
        Do("click PlayLevel", "click PlayDuelChange", "click ChangeLevel0", "click PlayDuel", "wait 6");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Tutorial") && !GameControll.Instance.gamePlay);
        Do("tap 1 1");
        Assert.True(Shown("Page2") && !Shown("Page3"));
        Do("tap 1 1");
        Assert.True(Shown("Page3"));
        Do("tap 1 1");
        Assert.False(Shown("Tutorial"));
        Assert.Equal(1, Time.timeScale);

        // Boot returns to the main menu, so this path needs two PlayLevel clicks. The tutorial
        // must not show again after the reboot.
        Game.Boot();
        Do("click PlayLevel", "click PlayLevel", "click PlayDuelChange", "click ChangeLevel0", "click PlayDuel");
        Assert.False(Shown("Tutorial"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CountdownEndsInTheFireSignAndATapBeforeItEmptiesTheGun()
    {
        Do("click PlayLevel", "click PlayDuelChange", "click ChangeLevel0", "click PlayDuel", "tap 1 1", "tap 1 1", "tap 1 1");
        Assert.Contains("TimeSign [wait]", Do("look"));
        // A tap at 2.9 s, before the fire sign, misfires: the round stays unstarted, the gun drops
        // to 0, and no bullet appears.
        Assert.Contains("sound: misfire", Do("wait 2.9", "tap 1 1"));
        Assert.False(GameControll.Instance.gamePlay);
        Assert.Equal(0, Shooter.bullCount);
        Assert.DoesNotContain(" [bullet]", Do("look"));
        // Another 2.1 s, 5 s in all, brings the fire sign.
        Assert.Contains("sound: fire", Do("wait 2.1"));
        Assert.Contains("TimeSign [fire]", Do("look"));
        // With an empty gun, a tap at the rival's head fires nothing.
        Do(RivalHead, "wait 1.2");
        Assert.Null(Find("PlayerBullet(Clone)"));
    }

    [Fact]
    public void TapFiresAfterTheDrawDelayAndAgainAfterTheReload()
    {
        Duel(0);
        // No shot comes within 0.58 s of the tap, but one comes by 0.60 s, so the draw delay lies
        // between the two.
        Assert.DoesNotContain("sound: shot", Do(RivalHead, "wait 0.58"));
        Assert.Contains("sound: shot", Do("wait 0.02"));
        Transform shot = Find("PlayerBullet(Clone)").transform;
        // Turned up vector pointing along +x means the bullet flies right, toward the rival.
        Assert.True((shot.rotation * new Vector3(0, 1)).x > 0.95f);
        Assert.False(Shown("Bullet5"));
        Assert.Equal(5, Shooter.bullCount);
        // A tap straight after the shot doesn't fire. One second later a tap fires again and
        // bullCount drops from 5 to 4.
        Do(RivalHead);
        Assert.Equal(5, Shooter.bullCount);
        Do("wait 1", RivalHead);
        Assert.Equal(4, Shooter.bullCount);
        Assert.False(Shown("Bullet4"));
        // The rival's ammo below 6 shows it has fired back in the meantime.
        Assert.True(Rival.ammo < 6);
    }

    [Fact]
    public void HeadShotKillsAndTheRivalFallsAsARagdoll()
    {
        Duel(0);
        HeadShot(false);
        // 0.06 s is enough for a bullet placed beside the head to reach it.
        string hit = Do("wait 0.06");
        Assert.Contains("sound: hit", hit);
        Assert.True(Rival.end);
        Assert.NotNull(Find("Hole(Clone)"));
        Assert.NotNull(Find("HeadBang(Clone)"));
        // On the kill, every ragdoll part becomes a dynamic body with a solid collider. Part 0
        // must then drop more than 1 unit in 0.5 s.
        Assert.All(Rival.ragdollObjects, part => Assert.Equal(RigidbodyType2D.Dynamic, part.GetComponent<Rigidbody2D>().bodyType));
        Assert.All(Rival.ragdollObjects, part => Assert.False(part.GetComponent<CapsuleCollider2D>().isTrigger));
        // On the rival's death the camera moves to x 1, within 2 decimals. On the player's death
        // it moves to -1 instead.
        Assert.Equal(1, Camera.main.transform.position.x, 2);
        float pelvis = Rival.ragdollObjects[0].transform.position.y;
        Do("wait 0.5");
        Assert.True(Rival.ragdollObjects[0].transform.position.y < pelvis - 1);
    }

    [Fact]
    public void BodyShotTakesPowerFromHealthUntilItKills()
    {
        Duel(0);
        int health = Rival.health;
        // Aimed at the body (8.5, -1.8), not the head, so each hit takes the shooter's power from
        // health.
        Fire(false, 8.5f, -1.8f, -90);
        Assert.Contains("sound: hit", Do("wait 0.06"));
        Assert.Equal(health - Shooter.power, Rival.health);
        Assert.False(Rival.end);
        Assert.NotNull(Find("BodyBang(Clone)"));
        Fire(false, 8.5f, -1.8f, -90);
        Do("wait 0.06");
        // The second hit kills only if health is at most twice the power. For example, with health
        // 10 and power 5, 10 <= 10, so end becomes true.
        Assert.Equal(health <= 2 * Shooter.power, Rival.end);
    }

    [Fact]
    public void BulletsKnockWeaponAndHatAwayMeetGroundAndLeaveTheField()
    {
        Duel(0);
        // A hit on the weapon at (7, -2.1) empties the rival's ammo and sets the weapon loose. A
        // hit at (8.1, -0.7) does the same to the hat.
        Fire(false, 7, -2.1f, -90);
        Assert.Contains("sound: metal", Do("wait 0.06"));
        Assert.Equal(0, Rival.ammo);
        Assert.Equal(RigidbodyType2D.Dynamic, Rival.weapon.GetComponent<Rigidbody2D>().bodyType);
        Fire(false, 8.1f, -0.7f, -90);
        Assert.Contains("sound: hat", Do("wait 0.06"));
        Assert.Equal(RigidbodyType2D.Dynamic, Rival.hat.GetComponent<Rigidbody2D>().bodyType);
        // Two bullets fired toward each other from x 0 and 0.2 meet near x 0.1 and clash with a
        // metal sound and sparks.
        Fire(false, 0, 3, -90);
        Fire(true, 0.2f, 3, 90);
        Assert.Contains("sound: metal", Do("wait 0.06"));
        Assert.NotNull(Find("Sparks(Clone)"));
        // Angle 180 points straight down into the ground.
        Fire(false, 0, -4, 180);
        Assert.Contains("sound: ground", Do("wait 0.1"));
        Assert.NotNull(Find("Dust(Clone)"));
        // A bullet at x 13 heading right must leave the field within 0.1 s, leaving no bullet of
        // either side.
        Fire(false, 13, 3, -90);
        Do("wait 0.1");
        Assert.Null(Find("PlayerBullet(Clone)"));
        Assert.Null(Find("RivalBullet(Clone)"));
    }

    [Fact]
    public void RivalsDeathPaysAndOpensTheNextLevelOnlyFromTheHighest()
    {
        Duel(0);
        HeadShot(false);
        // Three seconds after the kill, level 0 pays 20 and openLevel rises to 1.
        string won = Do("wait 3", "look");
        Assert.Contains("WinPanel", won);
        Assert.Contains("EARNED GOLD: 20", won);
        Assert.Contains("ALL GOLD: 20", won);
        Assert.Equal(1, PlayerPrefs.GetInt("openLevel"));
        // Winning level 0 again leaves openLevel at 1, so only a win on the highest open level
        // unlocks another. Level 1 then pays 40 and opens level 2.
        Do("click ChangeDuelGame", "click ChangeLevel0", "click PlayDuel");
        Live();
        HeadShot(false);
        Do("wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("openLevel"));
        Do("click ChangeDuelGame", "click ChangeLevel1", "click PlayDuel");
        Live();
        HeadShot(false);
        Assert.Contains("EARNED GOLD: 40", Do("wait 3", "look"));
        Assert.Equal(2, PlayerPrefs.GetInt("openLevel"));
        Do("click ReplayLose");
        Assert.True(!Shown("WinPanel") && Shown("Pause"));
    }

    [Fact]
    public void PlayersDeathPaysLessAndShowsTheDuelLosePanel()
    {
        Duel(0);
        HeadShot(true);
        // The player's death pays 5 and shows the DuelOnly panel. 2.1 s is waited here, against 3
        // s for a win.
        string lost = Do("wait 2.1", "look");
        Assert.Contains("DuelOnly", lost);
        Assert.Contains("EARNED GOLD: 5", lost);
        Assert.Equal(-1, Camera.main.transform.position.x, 2);
        // ReplayLose closes the lose panel and restarts the round. After a second loss,
        // ChangeDuelGame leads to the duel list instead.
        Do("click ReplayLose");
        Assert.False(Shown("LosePanel"));
        Live();
        HeadShot(true);
        Do("wait 2.1", "click ChangeDuelGame");
        Assert.True(Shown("DuelPanel") && !Shown("LosePanel"));
    }

    [Fact]
    public void BothGunsEmptyAndNobodyDeadIsADraw()
    {
        Duel(0);
        // After the weapon hit empties the rival's gun, eight taps 1.1 s apart spend the player's
        // bullets.
        Fire(false, 7, -2.1f, -90);
        for (int i = 0; i < 8; i++)
        {
            Do("tap 1279 719", "wait 1.1");
        }
        // The draw panel is absent right after the last tap but present 2 s later.
        Assert.False(Shown("DrawPanel"));
        Do("wait 2");
        Assert.True(Shown("DrawPanel"));
        Do("click ReplayDraw");
        Assert.False(Shown("DrawPanel"));
        // ReplayDraw starts the countdown again, back at the wait sign.
        Assert.Contains("TimeSign [wait]", Do("look"));
    }

    [Fact]
    public void StoryRunsTenDuelsOfStrongerRivals()
    {
        Do("click PlayLevel", "click PlayQuest");
        string first = Do("look");
        // Story mode opens at duel 1, named both by DuelNumber and TextUP. One second after the
        // tutorial taps, TextUP has risen above y 70 and is fading, and 2 s later it is gone.
        Assert.Contains("DuelNumber \"DUEL 1\"", first);
        Assert.Contains("TextUP \"DUEL 1\"", first);
        Do("tap 1 1", "tap 1 1", "tap 1 1", "wait 1");
        Assert.True(Find("TextUP").transform.localPosition.y > 70);
        Assert.Contains("TextUP \"DUEL 1\" alpha", Do("look"));
        Do("wait 2");
        Assert.False(Shown("TextUP"));
        for (int duel = 1; duel <= 10; duel++)
        {
            Live();
            // Duel n's rival has stats summing to 5·n, for example 50 in duel 10.
            Assert.Equal(5 * duel, Rival.stats.Sum());
            HeadShot(false);
            Do("wait 3");
        }
        string done = Do("look");
        Assert.Contains("StoryCompletePanel", done);
        // The total fits duel n paying 20·n: 20 × (1 + … + 10) = 1100, and 20 + 40 = 60 after two
        // duels below.
        Assert.Contains("EARNED GOLD: 1100", done);
        Assert.Equal(1100, ShopControll.Instance.money);
    }

    [Fact]
    public void StoryLossPaysThePurseAndStartsAgainAtDuelOne()
    {
        Do("click PlayLevel", "click PlayQuest", "tap 1 1", "tap 1 1", "tap 1 1");
        for (int duel = 1; duel <= 2; duel++)
        {
            Live();
            HeadShot(false);
            Do("wait 3");
        }
        // Losing duel 3 pays out the 60 purse without the DuelOnly panel. ReplayLose restarts at
        // duel 1, whose win sets the purse to 20 while the shop keeps its 60.
        Assert.Equal(60, GameControll.Instance.finalScoreQuest);
        Live();
        HeadShot(true);
        string lost = Do("wait 2.1", "look");
        Assert.Contains("EARNED GOLD: 60", lost);
        Assert.DoesNotContain("DuelOnly", lost);
        Do("click ReplayLose");
        Assert.Contains("DuelNumber \"DUEL 1\"", Do("look"));
        Live();
        HeadShot(false);
        Do("wait 3");
        Assert.Equal(20, GameControll.Instance.finalScoreQuest);
        Assert.Equal(60, ShopControll.Instance.money);
    }

    [Fact]
    public void PauseFreezesTheRoundAndLeadsToReplayOrMenu()
    {
        Do("click PlayLevel", "click PlayDuelChange", "click ChangeLevel0", "click PlayDuel", "tap 1 1", "tap 1 1", "tap 1 1");
        // Pausing during the countdown prints "ad: pause", and 6 s later time is still frozen.
        Assert.Contains("ad: pause", Do("click Pause", "wait 6"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel") && !GameControll.Instance.gamePlay);
        // After PauseOff, 5.1 s covers the 5 s countdown, so the round goes live.
        Do("click PauseOff", "wait 5.1");
        Assert.True(GameControll.Instance.gamePlay && !Shown("PausePanel"));
        // Replay and GoToMenu both set timeScale back to 1. Replay leads to the fighter screen,
        // and GoToMenu to the main menu.
        Do("click Pause", "click Replay");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("FighterPanel"));
        Do("click PlayLevel", "click PlayDuelChange", "click ChangeLevel0", "click PlayDuel", "click Pause", "click GoToMenu");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("MainPanel"));
    }
}
