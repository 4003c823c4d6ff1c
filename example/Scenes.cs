// The host's part of the game: sets each scene up in code, as Unity's scene files would, with the
// objects that the scripts' fields name and the buttons wired to the pages' methods, and plays a
// player's commands (tap, press, drag, release, wait, show) on the engine stand-in.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds no game state of its own beyond the constants: the set-up methods only build objects and
/// hand their references to the scripts' fields, and Run and Wait drive the engine one frame at a
/// time.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One simulated frame of 1/30 s. Each stepping command advances the engine by one frame, and a
    /// 1-second wait by about 30, since float rounding in Wait's sum can add one.
    /// </summary>
    public const float FrameTime = 1 / 30f;
    /// <summary>
    /// All five names are registered to the same Game set-up, so any of them builds the same
    /// fifteen levels.
    /// </summary>
    public static readonly string[] Themes = { "AC1_Green", "AC2_Snow", "AC3_Sky", "AC4_indoor", "AC5_dessert" };

    /// <summary>Registers the set-ups, makes the ad kit once and opens the menu.</summary>
    public static void Start()
    {
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["Loading"] = Loading;
        // The theme chooses only the scene's name, not its contents.
        foreach (string theme in Themes) Engine.Scenes[theme] = Game;
        // Built once, outside any scene set-up; AdManager's Awake keeps its object across scene
        // loads, so the kit outlives scene changes.
        Engine.Build(AdKit);
        SceneManager.LoadSceneAsync("Menu");
        // About 15 frames, so the load asked for above can run before the first command is read.
        Wait(0.5f);
    }

    /// <summary>Plays one command line; false for quit.</summary>
    public static bool Run(string line)
    {
        // RemoveEmptyEntries turns a blank or all-space line into an empty array, which
        // FirstOrDefault maps to null.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture means "0.5" parses the same under any locale. A missing or non-numeric
        // argument makes the parse or index throw out of Run.
        float Arg(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w.FirstOrDefault())
        {
            // Blank lines, quit, wait, show and unknown words return before the single frame step
            // at the end, so only tap, press, drag and release advance time by one frame.
            case null: return true;
            case "quit": return false;
            case "wait": Wait(Arg(1)); return true;
            case "show": Show(); return true;
            case "tap":
                // A bare "tap" with no name, an unknown name, or an object without a Button all
                // give null here.
                Button button = w.Length > 1 ? GameObject.Find(w[1])?.GetComponent<Button>() : null;
                // A button that is not interactable is refused like a missing one, for example a
                // locked level, which LevelButtonHandler disables.
                if (button == null || !button.interactable) Console.WriteLine("can't tap " + w.ElementAtOrDefault(1));
                else button.onClick.Invoke();
                break;
            case "press":
                // Each press starts from the fixed point (400, 240). The pointer is placed before
                // the button goes down, so CamController records this point as the drag's start.
                Input.mousePosition = new Vector3(400, 240);
                Input.SetMouseButton(true);
                break;
            // Moves the pointer by an offset. For example, "drag 100 0" moves it 100 pixels right,
            // and the next step lets CamController turn the aim by that difference.
            case "drag": Input.mousePosition += new Vector3(Arg(1), Arg(2)); break;
            case "release": Input.SetMouseButton(false); break;
            default: Console.WriteLine("commands: tap NAME, press, drag DX DY, release, wait SECONDS, show, quit"); return true;
        }
        // This one frame lets Update see what the command changed, such as the button going down
        // or the effects of a tap.
        Engine.Step(FrameTime);
        return true;
    }

    public static void Wait(float seconds)
    {
        // Loops while t < seconds, so a zero or negative wait steps nothing.
        for (float t = 0; t < seconds; t += FrameTime) Engine.Step(FrameTime);
    }

    static void Show()
    {
        // Prints the active scene, then the text of each Text found with line breaks flattened,
        // and then each Image.
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine(t.name + ": " + t.text.Replace("\n", " "));
        foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
            Console.WriteLine(i.name + ": " + (i.sprite ? i.sprite.name : "fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)));
        Console.WriteLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.interactable).Select(b => b.name)));
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // Unity's bool conversion skips a null or destroyed parent and leaves the object at the
        // root.
        if (parent) g.transform.parent = parent.transform;
        // A child made active still stays hidden while its parent is inactive, which is how
        // everything built under a hidden page stays out of sight.
        g.SetActive(active);
        return g;
    }

    static GameObject Page(string name, string title, GameObject parent = null)
    {
        // Pages start inactive and carry a Title label; the scripts wired to them show and hide
        // them.
        GameObject page = Obj(name, parent, false);
        Label(page, "Title", title);
        return page;
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(GameObject parent, string name, string sprite = null, float fill = 1, bool active = true)
    {
        var i = Obj(name, parent, active).AddComponent<Image>();
        // A sprite is only named. A null sprite marks a bar whose fill starts at fill, for example
        // 0 for an empty progress bar.
        i.sprite = sprite == null ? null : new Sprite { name = sprite };
        i.fillAmount = fill;
        return i;
    }

    // As in the scenes, every button also plays the button sound.
    static Button Btn(GameObject parent, string name, UnityAction onClick, bool active = true)
    {
        var b = Obj(name, parent, active).AddComponent<Button>();
        b.onClick.AddListener(onClick);
        // Added after onClick, so the sound plays after the page's method. Soundmanger.mee is read
        // at click time, so the Sound set-up must have run by then.
        b.onClick.AddListener(() => Soundmanger.mee.ButtonSound());
        return b;
    }

    /// <summary>
    /// Three hidden stars, Star1 to Star3, for the scripts to reveal.
    /// </summary>
    static GameObject[] Stars(GameObject parent) =>
        Enumerable.Range(1, 3).Select(s => Img(parent, "Star" + s, "star", 1, false).gameObject).ToArray();

    /// <summary>
    /// One shared empty array for the objectsType groups a page has nothing in, so those fields are
    /// never null.
    /// </summary>
    static readonly GameObject[] None = new GameObject[0];

    static void AdKit()
    {
        // Everything sits on one object, and the popup page is the kit's child, so it lasts as
        // long as the kit does.
        GameObject kit = Obj("AdKit");
        kit.AddComponent<AdManager>();
        kit.AddComponent<InAppController>();
        kit.AddComponent<CallbacksController>();
        var popup = kit.AddComponent<CoinsAddedPopUp>();
        popup.Page = Page("CoinsPopup", "Coins added", kit);
        popup.CoinsTxt = Label(popup.Page, "AddedCoins");
        // Ok only hides the page; CoinsAddedPopUp.Open shows it again with new text.
        Btn(popup.Page, "Ok", () => popup.Page.SetActive(false));
    }

    static void Sound()
    {
        // Run by both Menu and Game, so each of those scenes gets its own manager with three
        // separate audio sources.
        var sound = Obj("Sound").AddComponent<Soundmanger>();
        sound.OneShotAudio = sound.gameObject.AddComponent<AudioSource>();
        sound.OneShotEffectAudio = sound.gameObject.AddComponent<AudioSource>();
        sound.VocalAudio = sound.gameObject.AddComponent<AudioSource>();
        string[] clips = { "click", "swipe", "buy", "hit", "miss", "fail", "wind", "bow", "arrow", "star", "start", "win" };
        sound.soundClip = clips.Select(c => new AudioClip { name = c }).ToArray();
        sound.VocalsoundClip = new[] { new AudioClip { name = "cheer" } };
    }

    static void Loading()
    {
        var loading = Obj("LoadingScreen").AddComponent<LoadingScreen>();
        // The page is a child of the LoadingScreen object, which keeps itself across loads; the
        // bar starts empty.
        loading.LoadingPage = Page("LoadingPage", "Loading", loading.gameObject);
        loading.ProgressBar = Img(loading.LoadingPage, "Progress", null, 0);
    }

    static void Menu()
    {
        // Builds the menu camera, a scrolling background and five hidden pages. MenuManger,
        // UpgradeHandler and LevelSelectionHandler get the pages they switch between, and the
        // buttons call into them.
        Sound();
        GameObject camera = Obj("MenuCamera");
        camera.AddComponent<Camera>();
        var background = Img(null, "Background", "clouds");
        var scroll = background.gameObject.AddComponent<ScrollBehaviour>();
        scroll.MyMat = background;
        scroll.uvAnimationRate = new Vector2(0.02f, 0);
        var scene = Obj("MenuScene").AddComponent<MenuScenePage>();
        scene.WeaponObj = Obj("MenuBow");

        GameObject menu = scene.MenuPage = Page("MenuPage", "Main Menu");
        GameObject settings = Page("SettingsPage", "Settings");
        GameObject upgrade = scene.UpgradePage = Page("UpgradePage", "Bow Shop");
        GameObject levels = Page("LevelSelectionPage", "Select Level");
        GameObject store = Page("StorePage", "Store");

        var mm = menu.AddComponent<MenuManger>();
        mm.SettingPage = settings;
        mm.Upgradepage = upgrade;
        // The store hides and reopens the shop through it.
        mm.UpgradeWeapons = upgrade;
        mm.LevelSelectionpage = levels;
        mm.Storepage = store;
        // The lambdas pass each method a page object, here the menu that Play sits on.
        Button play = Btn(menu, "Play", () => mm.OpenUpgrade(menu));
        play.gameObject.AddComponent<ScaleObj>();
        mm.objectsType1 = new[] { play.gameObject };
        mm.objectsType2 = new[] { Btn(menu, "Settings", mm.Sett_btn).gameObject, Btn(menu, "Store", () => mm.OpenStore(menu)).gameObject };
        mm.objectsType3 = new[] { Btn(menu, "MoreGames", mm.moregamesfun).gameObject, Btn(menu, "Leaderboards", mm.ShowLeaderfun).gameObject,
            Btn(menu, "Achievements", mm.ShowAchivmentfun).gameObject };

        Button soundBtn = Btn(settings, "SoundButton", () => Soundmanger.mee.ChangeSoundState());
        // The Image goes on the sound button itself; the sprites are given in order, on first,
        // then off.
        mm._SoundBtn = soundBtn.gameObject.AddComponent<Image>();
        mm._SoundSpr = new[] { new Sprite { name = "sound_on" }, new Sprite { name = "sound_off" } };
        Btn(settings, "Close", mm.Close_Sett_btn);

        var shop = upgrade.AddComponent<UpgradeHandler>();
        shop.MM = mm;
        shop.CamObject = camera;
        shop.UpgardeWeapons = Obj("ShopBows", null, false);
        shop.UpgardeWeaponsChild = Obj("BowRow", shop.UpgardeWeapons);
        // Nineteen shop bows, 3 units apart along x under one row object, for example ShopBow4 at
        // x 9. The count matches the price, strength and range arrays and Game's 19 bows.
        for (int b = 0; b < 19; b++) Obj("ShopBow" + (b + 1), shop.UpgardeWeaponsChild).transform.localPosition = new Vector3(b * 3, 0);
        shop.CoinsTxt = Label(upgrade, "Coins");
        shop.PriceTxt = Label(upgrade, "Price");
        shop.strengthTxt = Label(upgrade, "Strength");
        shop.rangeTxt = Label(upgrade, "Range");
        shop.Prevbtn = Btn(upgrade, "Prev", shop.PrevFun);
        shop.NextBtn = Btn(upgrade, "Next", shop.NextFun);
        shop.BuyBtn = Btn(upgrade, "Buy", shop.BuyWeapon);
        shop.objectsType1 = new[] { shop.Prevbtn.gameObject, shop.NextBtn.gameObject };
        shop.objectsType2 = new[] { Btn(upgrade, "Continue", shop.Continue).gameObject };
        shop.objectsType3 = new[] { Btn(upgrade, "Back", () => shop.BackUpgrade(menu)).gameObject, Btn(upgrade, "Store", () => mm.OpenStore(upgrade)).gameObject };
        shop.objectsType4 = None;
        // Bow b costs 1000 (b - 1) coins; strength and range grow with it.
        shop.BowPrices = Enumerable.Range(0, 19).Select(b => 1000 * b).ToArray();
        // With b from 0: the first bow has strength 20 and range 30, and the last (b 18) has 92
        // and 84.
        shop.StrengthVal = Enumerable.Range(0, 19).Select(b => 20 + 4 * b).ToArray();
        shop.Rangeval = Enumerable.Range(0, 19).Select(b => 30 + 3 * b).ToArray();

        var selection = levels.AddComponent<LevelSelectionHandler>();
        selection.CoinsTxt = Label(levels, "Coins");
        selection.StarTxt = Label(levels, "Stars");
        selection.ScrollObject = Obj("LevelList", levels);
        // Fifteen level buttons, matching Game's fifteen levels, 400 units apart in the list, for
        // example Level3 at x 800.
        for (int l = 1; l <= 15; l++)
        {
            // Made with a null action and given PlayLevel on the next line, because the handler
            // that owns PlayLevel exists only once AddComponent has run on the button's object.
            var levelBtn = Btn(selection.ScrollObject, "Level" + l, null).gameObject.AddComponent<LevelButtonHandler>();
            levelBtn.GetComponent<Button>().onClick.AddListener(levelBtn.PlayLevel);
            levelBtn.transform.localPosition = new Vector3(400 * (l - 1), 0);
            // Numbers start at 1; LevelButtonHandler reads StarData_pref[Level - 1], so level 1
            // uses the first character.
            levelBtn.Level = l;
            levelBtn.LockObj = Img(levelBtn.gameObject, "Locked" + l, "lock").gameObject;
            levelBtn.StarsTxt = Label(levelBtn.gameObject, "Level" + l + "Stars");
        }
        selection.objectsType1 = new[] { Btn(levels, "Back", () => mm.CloseLevelselection(upgrade)).gameObject };
        selection.objectsType2 = new[] { Btn(levels, "Store", () => mm.OpenStore(levels)).gameObject };
        // The chained assignment gives both groups the shared empty array.
        selection.objectsType3 = selection.objectsType4 = None;

        // Sets the Coins reward type, and the ad kit reports the video as watched at once.
        Btn(store, "FreeCoins", () => AdManager.instance.ShowRewardedVideo(AdManager.RewardType.Coins));
        // Asks the ad kit to buy PACK_4 as a consumable.
        Btn(store, "BuyCoins", () => AdManager.instance.BuyItem(IAPProduct.itemId.PACK_4, true));
        Btn(store, "Back", () => mm.CloseStore(store));
    }

    static void Game()
    {
        // Builds the play scene: the manager with the bow and input scripts, two cameras, the HUD
        // and six hidden pages, then 19 bows and 15 levels, all inactive, for GameManager to pick
        // from.
        Sound();
        GameObject manager = Obj("GameManager");
        var gm = manager.AddComponent<GameManager>();
        manager.AddComponent<BowController>();
        manager.AddComponent<CamController>();
        gm.MyCam1 = Obj("AimCamera").AddComponent<Camera>();
        // Starts inactive; BowController turns it on, and the aim camera off, for each shot,
        // copying the aim camera's position and rotation.
        gm.Cam2 = Obj("FollowCamera", null, false).AddComponent<TargetFollower>();

        GameObject hud = Obj("Hud");
        gm.ScoreCard_txt = Label(hud, "Score");
        gm.ArrowsCount_txt = Label(hud, "Arrows");
        gm.StarFillObj = Img(hud, "StarBar", null, 0);
        gm.StarImgObj = Stars(hud);
        gm.AimPoint = Img(hud, "AimPoint", "crosshair", 1, false).gameObject;
        // Starts hidden; CamController shows it, with the aim point, when a press begins aiming.
        gm.CancelShoot_Obj = Btn(hud, "Cancel", gm.CancelShoot, false).gameObject;
        Btn(hud, "Pause", gm.OpenPause);
        gm.ScoreCard = Img(hud, "ScoreCard", null, 0);
        gm.currentScoreHittedTxt = Label(gm.ScoreCard.gameObject, "Points");
        gm.MissCard_obj = Img(hud, "MissCard", null, 0);
        // Starts hidden, with the arrow and the speed label under it.
        gm.WindObj = Obj("Wind", hud, false);
        gm.windDirectionObj = Img(gm.WindObj, "WindArrow", "arrow").gameObject;
        gm.WindSpeedTxt = Label(gm.WindObj, "WindSpeed");
        gm.windempPosObj = Obj("WindCorner", hud);

        GameObject target = gm.PreLeveltargetPage = Page("TargetPage", "Target");
        gm.Star1Txt = Label(target, "OneStar");
        gm.Star2Txt = Label(target, "TwoStars");
        gm.Star3Txt = Label(target, "ThreeStars");
        gm.MinimumScoreTxt = Label(target, "Minimum");
        Btn(target, "Start", gm.ClosePreTargetPage);

        gm.RewardPop = Page("RewardPopup", "3 more arrows?");
        Btn(gm.RewardPop, "WatchVideo", () => gm.Closerewrdpop(true));
        Btn(gm.RewardPop, "NoThanks", () => gm.Closerewrdpop(false));

        gm.PausePage = Page("PausePage", "Paused");
        Btn(gm.PausePage, "Resume", gm.ClosePause);
        Btn(gm.PausePage, "Retry", gm.RetryLevel);
        Btn(gm.PausePage, "Menu", gm.GoMenu);

        gm.LevelCompleteObj = Page("LevelCompletePage", "Level Complete");
        var complete = gm.LevelCompleteObj.AddComponent<LevelCompletePage>();
        complete.Cointxt = Label(gm.LevelCompleteObj, "Coins");
        complete.Rewardtxt = Label(gm.LevelCompleteObj, "Reward");
        complete.Scoretxt = Label(gm.LevelCompleteObj, "FinalScore");
        complete.StarObject = Stars(gm.LevelCompleteObj);
        complete.objectsType1 = new[] { Btn(gm.LevelCompleteObj, "Next", complete.NextPage).gameObject, Btn(gm.LevelCompleteObj, "Home", complete.Home).gameObject };
        complete.objectsType2 = complete.objectsType3 = None;

        gm.PreFailPage = Page("PreFailPage", "Out of arrows: 3 more for a video?");
        // Goes through the ad kit with a Resume reward rather than calling GameManager directly.
        Btn(gm.PreFailPage, "Watch", () => AdManager.instance.ShowRewardedVideo(AdManager.RewardType.Resume));
        Btn(gm.PreFailPage, "GiveUp", gm.FailFun);

        gm.LevelFailObj = Page("LevelFailPage", "Level Failed");
        Btn(gm.LevelFailObj, "Retry", gm.RetryLevel);
        Btn(gm.LevelFailObj, "Menu", gm.GoMenu);

        gm.AllBows = Enumerable.Range(1, 19).Select(b => Obj("Bow" + b, null, false)).ToArray();
        foreach (GameObject bow in gm.AllBows) bow.AddComponent<Animator>();
        // Select passes the numbers 1 to 15, so AllLevels[i] holds level i + 1.
        gm.AllLevels = Enumerable.Range(1, 15).Select(Level).ToArray();
    }

    /// <summary>
    /// Level l: a ring board straight ahead, 10 + 2 l away; 3 + l / 3 arrows for 8 points each.
    /// Wind every fourth level, hard every fifth, three boards to destroy every seventh, a board on
    /// a hoMove path on odd multiples of 3 and on an ObjectMover on multiples of 6, and a swinging
    /// gate on level 11. A post stands off to the left as an obstacle.
    /// </summary>
    static GameObject Level(int l)
    {
        GameObject level = Obj("Level" + l, null, false);
        var lm = level.AddComponent<LevelManager>();
        lm.PlayerPos = Obj("PlayerPos", level).transform;
        // Integer division: levels 1 and 2 get 3 arrows, 3 to 5 get 4, and 15 gets 8. The target
        // is 8 per arrow, for example 32 on level 4.
        lm.TotalArrows = 3 + l / 3;
        lm.TargetScore = 8 * lm.TotalArrows;
        // Wind on levels 4, 8 and 12.
        lm.NeedWindZone = l % 4 == 0;
        lm.windSpeedRange = new Vector2(1, 3);
        lm.windDirectionRange = new Vector2(0, 6);
        // Hard on levels 5, 10 and 15.
        lm.Ishard = l % 5 == 0;
        // For example, level 1's board is 12 away and level 15's is 40.
        float distance = 10 + 2 * l;
        // Three boards on levels 7 and 14, one on all the others.
        int boards = l % 7 == 0 ? 3 : 1;
        GameObject board = null;
        for (int b = 0; b < boards; b++)
        {
            // With three boards, boards / 2 is 1, so they sit at x offsets -3, 0 and 3; a single
            // board sits at offset 0.
            board = Obj("Board" + (b + 1), level);
            // In line with the aim camera, which sits at (-0.2875, 1.05, -1) from the player.
            board.transform.position = new Vector3(-0.2875f + 3 * (b - boards / 2), 1.05f, distance);
            board.AddComponent<BoxCollider>().size = new Vector3(2.4f, 2.4f, 0.2f);
            var handler = board.AddComponent<TargetBoardhandler>();
            // Only on the three-board levels does the handler get an object to destroy; on the
            // others DestroyObject is left unset.
            if (boards > 1) handler.DestroyObject = board;
        }
        GameObject post = Obj("Post", level);
        post.transform.position = new Vector3(-2.5f, 1.5f, distance / 2);
        post.AddComponent<BoxCollider>().size = new Vector3(0.3f, 3, 0.3f);

        // Empty arrays on levels without a moving board, so these fields are never null.
        lm.level_hoObjects = new hoMove[0];
        lm.level_MoverObjects = new ObjectMover[0];
        // Two units right of the last board built, which is the only board on every level that
        // gets a mover: 3, 9 and 15 (path) and 6 and 12 (mover).
        Vector3 side = board.transform.position + new Vector3(2, 0);
        if (l % 6 == 3)
        {
            var path = board.AddComponent<hoMove>();
            // The path goes to the side point, then back to the board's own spot, and repeats.
            path.waypoints = new[] { side, board.transform.position };
            lm.level_hoObjects = new[] { path };
        }
        else if (l % 6 == 0)
        {
            var mover = board.AddComponent<ObjectMover>();
            // The mover goes back and forth between side and the position the board has when its
            // Start runs.
            mover.EndPos = side;
            lm.level_MoverObjects = new[] { mover };
        }
        if (l == 11)
        {
            var swing = Obj("Swing", level).AddComponent<AlternateSwing>();
            swing.AnimObj = Obj("Gate", swing.gameObject).transform;
            // Both ends are the swing's own transform.
            swing.pos1 = swing.pos2 = swing.transform;
            lm.AnimateTempObject = swing.gameObject;
        }
        return level;
    }
}
