/*
 * Builds both scenes in code, one method each, which Game registers with the engine as scene 0 and
 * scene 1. Each method creates objects under a camera and a canvas, fills the public fields of the
 * game's scripts, and wires buttons to their handlers, so a button's object name is the name
 * Game's click command matches. Objects made with Prefab are taken out of the running scene; the
 * fighters, bullets, effects and music exist only as templates for the scripts to clone later. The
 * panels arrays carry meaning by index, and the scripts reach each panel through those fixed
 * slots.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scenes and their prefabs, laid in code as the scene files would lay them: objects,
/// hierarchy, components and the inspector's values (see shared/scenes.md). Art and sound are blank
/// placeholders that carry a name.
/// </summary>
public static class Scenes
{
    // Fighter parts in ragdollObjects order: position from the root, and collider size.
    static readonly string[] parts = { "Pelvis", "Spine", "LeftLeg", "RightLeg", "Head", "LeftArm", "RightArm", "LeftHand", "RightHand" };
    /// <summary>
    /// These four arrays are parallel to parts: index 4 is the Head, which gets the "head" tag, and
    /// index 8 is the RightHand, which holds the gun.
    /// </summary>
    static readonly float[] partX = { 0, 0, -0.15f, 0.15f, 0, -0.4f, 0.55f, -0.4f, 0.95f };
    static readonly float[] partY = { 0, 0.8f, -0.9f, -0.9f, 1.75f, 0.7f, 0.9f, 0.2f, 0.9f };
    static readonly float[] partW = { 0.6f, 0.6f, 0.3f, 0.3f, 0.7f, 0.25f, 0.7f, 0.25f, 0.25f };
    static readonly float[] partH = { 0.5f, 1.1f, 1.3f, 1.3f, 0.8f, 0.9f, 0.25f, 0.25f, 0.25f };

    public static void MenuScene()
    {
        MainCamera();
        var canvas = Ui();
        var menu = Go("Menu").AddComponent<Menu>();
        menu.buttonClick = menu.gameObject.AddComponent<AudioSource>();
        menu.click = Clip("click");
        // Slots: 0 is the main panel, 1 the license panel, 2 to 6 empty hidden panels, and 7 the
        // loading panel.
        var p = menu.panels = new GameObject[8];
        p[0] = Go("MainPanel", canvas);
        // PlayLevel on the main panel is the first active button with that name, so "click
        // PlayLevel" in the menu presses this one.
        var pulse = Btn(p[0], "PlayLevel", menu.PlayLevel).AddComponent<Scale>();
        pulse.ScaleValue = 0.2f;
        pulse.time = 0.5f;
        Btn(p[0], "License", menu.License);
        var title = Go("Title", p[0]);
        title.AddComponent<Image>();
        // uiImage receives both title sprites in this order, Russian first.
        title.AddComponent<uiImage>().sprite = new[] { Art("title_ru"), Art("title_en") };
        var hat = Go("Hat", p[0]);
        hat.AddComponent<Image>().sprite = Art("hat");
        var swing = hat.AddComponent<Rotate>();
        swing.speed = 20;
        swing.time = 1;
        // The license panel starts hidden, so only the main panel's License button can be clicked
        // until the panel is shown.
        p[1] = Go("LicensePanel", canvas, false);
        Btn(p[1], "License", menu.License);
        for (int i = 2; i < 7; i++)
        {
            p[i] = Go("Panel" + i, canvas, false);
        }
        // The loading panel is created active, unlike the other panels after slot 1.
        p[7] = Go("LoadingPanel", canvas);
        // Called in both scenes, so each scene build adds a fresh MP holding its own Music
        // template.
        MusicPlayer();
    }

    public static void GameScene()
    {
        MainCamera();
        // The box is 1.6 tall at y -5.5, so its top lies at y -4.7.
        var ground = At(Go("Ground"), 0, -5.5f);
        ground.tag = "ground";
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1.6f);
        var sign = At(Go("TimeSign"), 0, 3);
        var signImage = sign.AddComponent<SpriteRenderer>();
        // ColorA with thisGameObject set acts on the sign itself, which Look would show as a
        // changing alpha.
        var blink = sign.AddComponent<ColorA>();
        blink.speed = 3;
        blink.thisGameObject = true;
        MusicPlayer();

        var audio = Go("AudioControll").AddComponent<AudioControll>();
        // Six sources on one object, one per entry of soundClip as the clip list is laid out
        // below.
        audio.source = new AudioSource[6];
        for (int i = 0; i < 6; i++)
        {
            audio.source[i] = audio.gameObject.AddComponent<AudioSource>();
        }
        // The order of these names is the index order the AudioControll script uses for soundClip.
        audio.soundClip = Clips("coin", "ground", "hat", "misfire", "metal", "fire");
        audio.loseWin = Clips("lose", "win");
        audio.bodyHit = Clips("hit");
        audio.shoot = Clips("shot");

        var canvas = Ui();
        var gm = Go("GMenu").AddComponent<GMenu>();
        gm.buttonClick = gm.gameObject.AddComponent<AudioSource>();
        gm.click = Clip("click");
        var shop = Go("ShopControll").AddComponent<ShopControll>();
        var game = Go("GameControll").AddComponent<GameControll>();

        // The shop: fighter, mode and duel panels inside the menu canvas (panel 3).
        shop.Money = Label(canvas, "Money");
        // Twelve slots filled out of order: 3 menu, 0 fighter, 1 mode, 2 duel list, 5 chosen duel,
        // 4 HUD, 6 the lose panel's duel-only part, 7 lose, 8 win, 9 spare, 10 story complete, 11
        // draw.
        var p = shop.panels = new GameObject[12];
        p[3] = Go("MenuPanel", canvas);
        // The fighter, mode and duel panels sit under MenuPanel, so hiding slot 3 hides all three.
        p[0] = Go("FighterPanel", p[3]);
        shop.playerImage = Go("Fighter", p[0]).AddComponent<Image>();
        shop.charSprits = new Sprite[6];
        for (int i = 0; i < 6; i++)
        {
            shop.charSprits[i] = Art("fighter" + i);
        }
        // The order here fixes the indices the shop script uses: Left, Right, then BuyCharacter.
        shop.buttons = new[] { Btn(p[0], "Left", shop.Left), Btn(p[0], "Right", shop.Right), Btn(p[0], "BuyCharacter", shop.BuyCharacter) };
        shop.statsInt = new int[5];
        shop.statSlider = new Slider[5];
        shop.cenaStats = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            // The copy matters: a C# for loop shares one variable i, so lambdas capturing i would
            // all see 5 after the loop and call BuyElement(5); stat gives each lambda its own
            // value 0 to 4.
            int stat = i;
            shop.statSlider[i] = Go("Stat" + i, p[0]).AddComponent<Slider>();
            var box = Go("Price" + i, p[0]);
            shop.cenaStats[i] = Label(box, "Cena" + i);
            // Each price box holds its label and its buy button, so showing or hiding the box
            // affects both.
            Btn(box, "BuyElement" + i, () => shop.BuyElement(stat));
        }
        var item = Go("ShopItem", p[0]).AddComponent<bayElement>();
        item.name = "bay";
        item.cena = 500;
        item.Cena = Label(item.gameObject, "Cena");
        item.obj = Go("Lock", item.gameObject);
        Btn(item.obj, "Bay", item.Bay);
        Btn(p[0], "PlayLevel", shop.PlayLevel);
        // GetMOney and Cleare belong to GMenu but are placed on the fighter panel, so they are
        // clickable from the shop.
        Btn(p[0], "GetMOney", gm.GetMOney);
        Btn(p[0], "Cleare", gm.Cleare);

        // The mode and duel panels start hidden beneath the menu panel and become reachable only
        // after the shop shows them.
        p[1] = Go("ModePanel", p[3], false);
        Btn(p[1], "PlayDuelChange", shop.PlayDuelChange);
        Btn(p[1], "PlayQuest", shop.PlayQuest);
        Btn(p[1], "BackToPlayer", shop.BackToPlayer);
        p[2] = Go("DuelPanel", p[3], false);
        shop.buttonDuel = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Same per-iteration copy as stat above, so button k calls ChangeLevel(k).
            int level = i;
            shop.buttonDuel[i] = Btn(p[2], "ChangeLevel" + i, () => shop.ChangeLevel(level));
            // All ten duels start locked and grey (128 of 255); Game's click refuses them and look
            // prints "locked" until a script enables them.
            shop.buttonDuel[i].GetComponent<Button>().enabled = false;
            shop.buttonDuel[i].GetComponent<Image>().color = new Color32(128, 128, 128, 255);
        }
        Btn(p[2], "BackToChangeLevel", shop.BackToChangeLevel);
        p[5] = Go("ChosenDuel", p[2], false);
        Btn(p[5], "PlayDuel", shop.PlayDuel);

        // The round HUD (panel 4) with its bullet icons, duel texts and tutorial.
        p[4] = Go("HUD", canvas, false);
        Btn(p[4], "Pause", gm.Pause);
        game.bullet = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            game.bullet[i] = Go("Bullet" + i, p[4]);
            game.bullet[i].AddComponent<Image>().sprite = Art("bullet");
        }
        // Both quest counters start at 1, not 0.
        shop.curQuest = 1;
        shop.curQuestDuel = Label(p[4], "DuelNumber");
        shop.TextUP = Label(p[4], "TextUP");
        // texUP is added before the label is hidden, so the component exists but stays asleep
        // until the label is activated.
        var popup = shop.TextUP.gameObject.AddComponent<texUP>();
        popup.empty = true;
        popup.speed = 30;
        shop.TextUP.gameObject.SetActive(false);
        // tutor[0] is the tutorial root; pages 2 and 3 are its children, so they show only while
        // it is active.
        game.tutor = new GameObject[3];
        game.tutor[0] = Go("Tutorial", p[4], false);
        game.tutor[1] = Go("Page2", game.tutor[0], false);
        game.tutor[2] = Go("Page3", game.tutor[0], false);
        var arrow = Go("Arrow", game.tutor[1]);
        arrow.AddComponent<Image>().sprite = Art("arrow");
        var point = arrow.AddComponent<Strelka>();
        // Strelka receives 20 in its yy field and moves at 40, in half-second steps.
        point.yy = 20;
        point.speed = 40;
        point.time = 0.5f;

        // Results: lose (7, with its duel-only part 6), duel win (8), story complete (10), draw (11).
        shop.FinalScore = new Text[3];
        shop.allGold = new Text[3];
        // Index i maps to a slot: 0 to 7 (LosePanel), 1 to 8 (WinPanel), 2 to 10
        // (StoryCompletePanel); FinalScore[i] and allGold[i] follow the same order.
        int[] results = { 7, 8, 10 };
        string[] resultNames = { "LosePanel", "WinPanel", "StoryCompletePanel" };
        for (int i = 0; i < 3; i++)
        {
            // panel is declared inside the loop body, so each pair of lambdas captures its own
            // panel.
            var panel = p[results[i]] = Go(resultNames[i], canvas, false);
            shop.FinalScore[i] = Label(panel, "FinalScore");
            shop.allGold[i] = Label(panel, "AllGold");
            Btn(panel, "ReplayLose", () => shop.ReplayLose(panel));
            // Only for the lose panel, the ChangeDuelGame button goes into a DuelOnly child stored
            // as slot 6, so it can be hidden apart from the rest of the panel.
            Btn(i == 0 ? p[6] = Go("DuelOnly", panel) : panel, "ChangeDuelGame", () => shop.ChangeDuelGame(panel));
        }
        p[9] = Go("Panel9", canvas, false);
        p[11] = Go("DrawPanel", canvas, false);
        Btn(p[11], "ReplayDraw", shop.ReplayDraw);
        // The pause panel lives outside the panels array and is reached through gm.pausePanel.
        gm.pausePanel = Go("PausePanel", canvas, false);
        Btn(gm.pausePanel, "PauseOff", gm.PauseOff);
        Btn(gm.pausePanel, "Replay", gm.Replay);
        Btn(gm.pausePanel, "GoToMenu", gm.GoToMenu);
        // GMenu sees the HUD, lose, win and draw panels in that order.
        gm.panel = new[] { p[4], p[7], p[8], p[11] };

        // The round: countdown sign, fighters and their bullets.
        game.timeImage = signImage;
        // Index 0 is the "fire" sprite and index 1 is "wait".
        game.timeSkins = new[] { Art("fire"), Art("wait") };
        game.curDuelQuest = 1;
        // Templates only: Prefab removes them from the running world, so they neither update nor
        // appear in look until cloned.
        var flash = Prefab("MuzzleFlash");
        var effects = new[] { Prefab("BodyBang"), Prefab("HeadBang"), Prefab("Dust"), Prefab("Sparks") };
        var mark = Prefab("Hole");
        mark.AddComponent<SpriteRenderer>().sprite = Art("hole");
        // One bullet template is shared by all six player fighters; the rival gets its own,
        // flagged as an enemy bullet.
        var shot = Bullet("PlayerBullet", false, mark, effects);
        game.playerPrefs = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Six player templates, one per character sprite in charSprits, all built the same
            // way.
            game.playerPrefs[i] = Fighter("Fighter" + i, false, shot, flash);
        }
        // A single rival template; every duel uses this one enemy.
        game.enemyPrefs = new[] { Fighter("Rival", true, Bullet("RivalBullet", true, mark, effects), flash) };
    }

    // A fighter facing right, or the rival mirrored facing left: nine ragdoll parts, a hat on the
    // head and a gun in the shooting hand whose muzzle lies clear of the fighter's own colliders.
    static GameObject Fighter(string name, bool rival, GameObject bulletPref, GameObject flash)
    {
        // side mirrors each x offset, so the rival's RightArm sits at -0.55 where the player's
        // sits at 0.55.
        float side = rival ? -1 : 1;
        var root = Prefab(name);
        // The root is kinematic, and each part below gets its own kinematic body, so a part's
        // collider resolves to its own body rather than the root's.
        root.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var ragdoll = new GameObject[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            var part = ragdoll[i] = At(Go(parts[i], root), side * partX[i], partY[i]);
            // Only the head is tagged "head"; the other eight parts are "body".
            part.tag = i == 4 ? "head" : "body";
            // Sprite names are the part names lowercased, such as "leftleg".
            part.AddComponent<SpriteRenderer>().sprite = Art(parts[i].ToLowerInvariant());
            var shape = part.AddComponent<CapsuleCollider2D>();
            shape.size = new Vector2(partW[i], partH[i]);
            // Parts are triggers, so in the engine a bullet's solid box touching one produces
            // OnTriggerEnter2D on both sides rather than a collision.
            shape.isTrigger = true;
            part.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        }
        // The hat sits 0.5 above the head's centre and is a solid box tagged "hat", separate from
        // the ragdoll parts.
        var hat = Solid(At(Go("Hat", ragdoll[4]), 0, 0.5f), "hat", 0.8f, 0.25f);
        var hand = Go("HendWeapon", ragdoll[8]);
        // A rotation of -90 degrees turns the hand's local up axis toward +x for the player, while
        // +90 turns it toward -x for the rival, so the local y offsets below point along the
        // firing direction.
        hand.transform.localRotation = Quaternion.AngleAxis(-90 * side, Vector3.forward);
        var weapon = Solid(At(Go("Weapon", hand), 0, 0.35f), "weapon", 0.2f, 0.6f);
        weapon.AddComponent<SpriteRenderer>().sprite = Art("revolver");
        // At 0.9 along the hand's axis from a hand at x 0.95, the muzzle lands at x 1.85 from the
        // root (-1.85 for the rival), past the hand's edge at 1.075.
        var muzzle = At(Go("BulletSpwan", hand), 0, 0.9f);
        if (rival)
        {
            var enemy = root.AddComponent<Enemy>();
            enemy.stats = new int[5];
            enemy.ragdollObjects = ragdoll;
            // The rival's ammo and the player's bullCount both start at six, matching the six HUD
            // bullet icons.
            enemy.ammo = 6;
            enemy.bulletSpwan = muzzle;
            enemy.bulletPref = bulletPref;
            enemy.hendWeapon = hand;
            enemy.hat = hat;
            enemy.weapon = weapon;
            enemy.effect = flash;
        }
        else
        {
            var player = root.AddComponent<Player>();
            player.stats = new int[5];
            player.ragdollObjects = ragdoll;
            player.bullCount = 6;
            player.bulletSpwan = muzzle;
            player.bulletPref = bulletPref;
            player.hendWeapon = hand;
            player.hat = hat;
            player.weapon = weapon;
            player.effect = flash;
        }
        return root;
    }

    // Fast enough to cross the field in well under a second, slow enough not to step over a head.
    static GameObject Bullet(string name, bool rival, GameObject mark, GameObject[] effects)
    {
        // A solid, non-trigger box tagged "bullet", so its contacts with the trigger body parts
        // arrive as trigger messages.
        var shot = Solid(Prefab(name), "bullet", 0.1f, 0.3f).AddComponent<bullet>();
        shot.enemyBullet = rival;
        shot.speed = 25;
        shot.hit = mark;
        shot.effect = effects;
        return shot.gameObject;
    }

    static void MainCamera()
    {
        var cam = Go("Main Camera");
        // At z -10 the camera sits in front of the objects, which all lie at z 0.
        cam.transform.localPosition = new Vector3(0, -0.5f, -10);
        cam.tag = "MainCamera";
        // A half-height of 7 at y -0.5 shows y from -7.5 to 6.5; at 1280 by 720 the half-width is
        // about 12.4, so the 40-wide ground runs past both edges.
        cam.AddComponent<Camera>().orthographicSize = 7;
    }

    static void MusicPlayer()
    {
        var music = Prefab("Music");
        music.tag = "sound";
        music.AddComponent<AudioSource>().clip = Clip("music");
        music.AddComponent<Music>();
        // MP receives the music template rather than a live object.
        Go("MP").AddComponent<MP>().pref = new[] { music };
    }

    static GameObject Ui()
    {
        var canvas = Go("Canvas");
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            // false keeps the local position, rotation and scale as set, rather than preserving
            // the world position.
            go.transform.SetParent(parent.transform, false);
        }
        // A panel created inactive hides its whole subtree: World and Click skip it, and Load does
        // not wake its scripts until it is shown.
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name)
    {
        var go = Go(name);
        // The object is already built and then pulled out of the scene, so components added to it
        // afterwards belong to the template too.
        Engine.Prefab(go);
        return go;
    }

    static GameObject At(GameObject go, float x, float y)
    {
        // Offsets are local, relative to the parent set in Go.
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    // A non-trigger box on a Kinematic body.
    static GameObject Solid(GameObject go, string tag, float width, float height)
    {
        go.tag = tag;
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        return go;
    }

    static GameObject Btn(GameObject parent, string handler, Action call)
    {
        var go = Go(handler, parent);
        go.AddComponent<Image>();
        // The object is named after the handler, which is the name Game's click command searches
        // for; the Image gives Look something to print and gives the duel buttons a colour to grey
        // out.
        go.AddComponent<Button>().onClick.AddListener(call);
        return go;
    }

    static Text Label(GameObject parent, string name)
    {
        return Go(name, parent).AddComponent<Text>();
    }

    static Sprite Art(string name)
    {
        // Art and sound are names only; look prints the name in brackets.
        return new Sprite { name = name };
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static AudioClip[] Clips(params string[] names)
    {
        // Clips follow the order of the given names, so index positions match the arguments.
        return Array.ConvertAll(names, Clip);
    }
}
