/*
 * Drives the main menu and the first game screen through typed commands and checks what the
 * running world holds afterward. Each test starts from the fresh boot, empty progress store and
 * seeded Random set up by Play. Shown and Find look up objects by name, so a panel's presence is
 * read as the object being in the world. Some checks reboot or change the screen size partway
 * through, and the animation checks sample values once per 0.02 s step.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void MenuClosesLoadingTogglesLicenceAndOpensTheGame()
    {
        string menu = Do("look");
        Assert.Contains("Title [title_en]", menu);
        // The loading panel must already be gone at the first look, with no wait typed before it.
        Assert.DoesNotContain("LoadingPanel", menu);
        Do("click License");
        Assert.True(Shown("LicensePanel") && !Shown("MainPanel"));
        // The same License button both opens the licence panel and closes it again.
        Do("click License");
        Assert.True(Shown("MainPanel") && !Shown("LicensePanel"));
        Do("click PlayLevel");
        Assert.True(Shown("FighterPanel"));

        // The culture is swapped only around Game.Boot, so the title language is chosen at boot.
        // Restoring it right away keeps the rest of the run in the original culture.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        Game.Boot();
        CultureInfo.CurrentCulture = culture;
        Assert.Contains("Title [title_ru]", Do("look"));
    }

    [Fact]
    public void MusicStartsOnceAndCarriesOnAcrossScenes()
    {
        Do("click PlayLevel");
        Duel(0);
        // Going back to the menu and into the game again must not start the music a second time.
        // Count reads all output since the test began, so one "sound: music" line covers every
        // scene.
        Do("click Pause", "click GoToMenu", "click PlayLevel");
        Assert.Equal(1, Count(Do("look"), "Music(Clone)"));
        Assert.Equal(1, Count(Printed, "sound: music"));
    }

    [Fact]
    public void GameMenuFitsTheCameraGivesGoldAndClearsProgress()
    {
        Do("click PlayLevel");
        Assert.Equal(7, Camera.main.orthographicSize);
        // GetMOney leaves 50000 on a fresh store, and buying fighter 1 costs 1000: 50000 - 1000 =
        // 49000.
        Do("click GetMOney", "click Right", "click BuyCharacter");
        Assert.Equal(49000, PlayerPrefs.GetInt("money"));
        // The screen size is changed before Cleare, and afterward the camera size is 9 instead of
        // 7.
        Screen.width = 1024;
        Screen.height = 768;
        Do("click Cleare");
        Assert.Equal(9, Camera.main.orthographicSize);
        // Cleare zeroes the gold and fighter 1's purchase, but fighter 0 stays owned, and Left is
        // hidden as it is on the first fighter.
        Assert.Equal(0, ShopControll.Instance.money);
        Assert.Equal(0, PlayerPrefs.GetInt("buy1"));
        Assert.Equal(1, PlayerPrefs.GetInt("buy0"));
        Assert.False(Shown("Left"));
    }

    [Fact]
    public void PlayButtonPulsesHatSwingsAndSignBlinks()
    {
        Transform button = Find("PlayLevel").transform, hat = Find("Hat").transform;
        var scale = new List<float>();
        var angle = new List<float>();
        // 100 steps of 0.02 give 2 seconds, with the button scale and hat lean sampled after each
        // step.
        for (int i = 0; i < 100; i++)
        {
            Do("wait 0.02");
            scale.Add(button.localScale.x);
            // The x of the hat's turned up vector measures its lean. It must dip below -0.3 and
            // end above -0.05.
            angle.Add((hat.rotation * new Vector3(0, 1)).x);
        }
        // The pulse must shrink the button to about 0.9 and bring it back to about 1 by the end.
        Assert.InRange(scale.Min(), 0.89f, 0.91f);
        Assert.InRange(scale.Last(), 0.99f, 1.01f);
        Assert.True(angle.Min() < -0.3f && angle.Last() > -0.05f);

        Do("click PlayLevel");
        SpriteRenderer sign = Find("TimeSign").GetComponent<SpriteRenderer>();
        var alpha = new List<float>();
        // 150 steps of 0.02 give 3 seconds, in which the sign's alpha must fall to about 0.4 and
        // climb back to about 1.
        for (int i = 0; i < 150; i++)
        {
            Do("wait 0.02");
            alpha.Add(sign.color.a);
        }
        Assert.InRange(alpha.Min(), 0.36f, 0.42f);
        Assert.InRange(alpha.Max(), 0.99f, 1.03f);
    }
}
