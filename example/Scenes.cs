// The host's part: the game's scenes built in code (objects, components, inspector values and
// blank placeholder art), registered for Application.LoadLevel.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static string scoreUrl = "http://127.0.0.1:8080/score/score.php";
    public static int secret;
    public static bool square;

    static TextAsset data(string file) { return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file))); }

    public static void Register()
    {
        EngineHost.DefineLayer(8, "cars");
        EngineHost.DefineLayer(9, "ground");
        EngineHost.RegisterLevel("LanguageMenu", LanguageMenuScene);
        EngineHost.RegisterLevel("MainMenu", MainMenuScene);
        EngineHost.RegisterLevel("CarSelection", CarSelectionScene);
        EngineHost.RegisterLevel("GameScene", GameScene);
        EngineHost.RegisterLevel("GameSceneBB2", GameScene);
        EngineHost.RegisterLevel("Playground", PlaygroundScene);
    }

    // ---------------- helpers ----------------
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }
    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
    static EventDelegate Call(MonoBehaviour target, string method) { return new EventDelegate(target, method); }
    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel l = Add<UILabel>(Obj(name, parent));
        l.text = text;
        return l;
    }
    static UIButton Button(string name, GameObject parent, params EventDelegate[] onClick)
    {
        GameObject go = Obj(name, parent);
        Add<BoxCollider>(go).isTrigger = true;
        UIButton b = Add<UIButton>(go);
        b.onClick.AddRange(onClick);
        return b;
    }
    static UIButtonKeyControl Keys(UIButton b, InControl.InputControlType input, UIButtonKeyControl.DirectionInput dir = UIButtonKeyControl.DirectionInput.None)
    {
        UIButtonKeyControl k = Add<UIButtonKeyControl>(b.gameObject);
        k.inputType = input;
        k.direction = dir;
        return k;
    }
    static UIToggle Toggle(string name, GameObject parent, int group, EventDelegate onChange)
    {
        UIToggle t = Add<UIToggle>(Obj(name, parent));
        t.group = group;
        t.onChange.Add(onChange);
        return t;
    }
    static ActivateObject Panel(string name, GameObject parent, bool active)
    {
        GameObject go = Obj(name, parent);
        Add<UIWidget>(go).alpha = active ? 1f : 0f;
        Add<TweenAlpha>(go).enabled = false;
        ActivateObject a = Add<ActivateObject>(go);
        go.SetActive(active);
        return a;
    }
    static AudioSource Sound(GameObject go) { AudioSource a = Add<AudioSource>(go); a.clip = new AudioClip { name = go.name }; return a; }
    static UIInput Input(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        UIInput inp = Add<UIInput>(go);
        inp.label = Label(name + "Label", go);
        return inp;
    }

    // ---------------- LanguageMenu (level 0) ----------------
    public static void LanguageMenuScene()
    {
        LanguageSelector sel = Add<LanguageSelector>(Obj("LanguageSelector"));
        sel.forcedLoad = true;
        sel.forcedLoc = data("localization.csv");
        GameObject menu = Obj("LanguageMenu");
        Add<UIWidget>(menu);
        LanguageMenu lm = Add<LanguageMenu>(menu);
        lm.selectSound = Sound(Obj("SelectSound", menu));
        Add<OnClickAction>(Button("Arabic", menu).gameObject).actions = new[] { Call(sel, "setToArabic"), Call(lm, "onDoneSelecting") };
        Add<OnClickAction>(Button("English", menu).gameObject).actions = new[] { Call(sel, "setToEnglish"), Call(lm, "onDoneSelecting") };
        Add<ArabicText>(Obj("TitleArabic", menu)).text = "اختر اللغة";
        GameObject forced = Obj("TitleForced", menu);
        Add<Text>(forced);
        ArabicTextForcer forcer = Add<ArabicTextForcer>(forced);
        forcer.text = "العربية";
        forcer.setText(); // the inspector's "Force" button, pressed when the scene was made
    }

    // ---------------- MainMenu (level 1) ----------------
    public static void MainMenuScene()
    {
        GameObject go = Obj("MainMenu");
        MainMenu mm = Add<MainMenu>(go);
        mm.fadedWidget = Label("Title", go, "Press any key");
        mm.bgm = Sound(Obj("MenuMusic", go));
        mm.bgm.Play();
        mm.clickSound = Sound(Obj("ClickSound", go));
        Add<CustomCursor>(Obj("CustomCursor")).cursor = new Texture2D();
        Loading(Obj("Loading"));
    }
    static void Loading(GameObject go)
    {
        Add<UIWidget>(go);
        LoadingAnim la = Add<LoadingAnim>(go);
        la.loading_in = Add<UISprite>(Obj("LoadingIn", go));
        la.loading_out = Add<UISprite>(Obj("LoadingOut", go));
    }

    // ---------------- the cars ----------------
    static List<GameObject> _cars;
    public static List<GameObject> CarPrefabs()
    {
        if (_cars != null) return _cars;
        _cars = new List<GameObject>();
        foreach (string n in new[] { "Sedan", "Pickup", "Coupe" }) _cars.Add(EngineHost.MakePrefab(Car(n)));
        return _cars;
    }
    static GameObject Car(string name)
    {
        GameObject car = Obj(name);
        Rigidbody rb = Add<Rigidbody>(car);
        rb.mass = 70f;
        BoxCollider body = Add<BoxCollider>(car);
        body.size = new Vector3(2f, 1.2f, 4.5f);
        body.center = new Vector3(0f, 0.8f, 0f);
        CarController cc = Add<CarController>(car);
        cc.desiredSpeed = 25f;
        cc.accidentSound = Sound(Obj("AccidentSound", car));
        Transform[] wheels = new Transform[4];
        WheelCollider[] colliders = new WheelCollider[4];
        string[] names = { "FR", "FL", "BR", "BL" };
        for (int i = 0; i < 4; i++)
        {
            float x = i % 2 == 0 ? 0.9f : -0.9f, z = i < 2 ? 1.3f : -1.3f;
            wheels[i] = Obj("Wheel_" + names[i], car, x, 0.4f, z).transform;
            colliders[i] = Add<WheelCollider>(Obj("WC_" + names[i], car, x, 0.4f, z));
        }
        cc.Wheel_FR = wheels[0]; cc.Wheel_FL = wheels[1]; cc.Wheel_BR = wheels[2]; cc.Wheel_BL = wheels[3];
        cc.ww_FR = colliders[0]; cc.ww_FL = colliders[1]; cc.ww_BR = colliders[2]; cc.ww_BL = colliders[3];
        WheelVeloRotate wv = Add<WheelVeloRotate>(car);
        wv.wheels = wheels;

        BackDecals bd = Add<BackDecals>(car);
        bd.textDecals = Label("BackText", car);
        bd.sticker = Add<UISprite>(Obj("Sticker", car));
        GameObject plate = Obj("Plate", car, 0, 0.5f, -2.3f);
        Add<MeshRenderer>(plate).sharedMaterial = new Material();
        Add<PlateController>(plate).carId = name;

        GameObject snd = Obj("CarSound", car);
        CarSound cs = Add<CarSound>(snd);
        cs.targetCar = car;
        cs.sndMainEngine = new AudioClip { name = "engine" };
        cs.sndStopping = new AudioClip { name = "stopping" };

        GameObject tire = Obj("tire-ground-hit", car, 0, 0.05f, 0);
        BoxCollider tc = Add<BoxCollider>(tire);
        tc.isTrigger = true; tc.size = new Vector3(2f, 0.2f, 3f);
        TireGroundSound tgs = Add<TireGroundSound>(tire);
        tgs.playerCar = cc; tgs.source = Sound(tire); tgs.dustParticles = Add<ParticleSystem>(tire);

        GameObject roof = Obj("GroundHitDetect", car, 0, 1.6f, 0);
        BoxCollider rc = Add<BoxCollider>(roof);
        rc.isTrigger = true; rc.size = new Vector3(1.5f, 0.1f, 2f);
        Add<GroundTouchDetect>(roof).playerCar = cc;

        GameObject flasher = Obj("CarFlasher", car);
        Add<FlasherController>(flasher).flashers = new[] { Obj("LightL", flasher), Obj("LightR", flasher) };

        GameObject fps = Obj("FPSCam", car, 0, 1.2f, 0.3f);
        Add<Camera>(fps);
        Add<CameraZRotation>(fps).target = car.transform;
        fps.SetActive(false);

        GameObject speed = Obj("SpeedLabel", car);
        Add<UILabel>(speed);
        Add<CarSpeedOnLabel>(speed).targetCar = cc;
        return car;
    }

    // ---------------- CarSelection (level 2) ----------------
    public static void CarSelectionScene()
    {
        GameObject cam = Obj("SelectionCamera", null, 0, 1.5f, -0.99f);
        Add<Camera>(cam); cam.tag = "MainCamera";
        Add<AnalaticsController>(Obj("Analytics"));

        PlateManager pm = Add<PlateManager>(Obj("PlateManager"));
        pm.plateDatas = new[] { Plate("plate_riyadh"), Plate("plate_jeddah"), Plate("plate_vip") };
        pm.plateDatas[2].vip = true;

        SelScreenCont sel = Add<SelScreenCont>(Obj("SelScreenCont"));
        sel.camera = cam.transform;
        sel.camBackZ = -6f;
        sel.camBackRot = new Vector3(0, 180, 0);
        sel.squareMode = square;
        GameCars gc = Add<GameCars>(Obj("GameCars"));
        gc.selectionContoller = sel;
        foreach (GameObject p in CarPrefabs()) gc.gameCars.Add(new GameCarData { prefab = p, carName = p.name });
        EngineHost.Call(gc, "generateSelectionCars"); // the inspector's "Generate Selections" button
        foreach (GameObject shown in gc.selectionCars) UnityEngine.Object.DestroyImmediate(shown.GetComponent<WheelVeloRotate>()); // stripped copies keep no wheel spinner

        GameObject ui = Obj("UI");
        Keys(Button("NextCar", ui, Call(sel, "nextCar")), InControl.InputControlType.None, UIButtonKeyControl.DirectionInput.Right);
        Keys(Button("PrevCar", ui, Call(sel, "prevCar")), InControl.InputControlType.None, UIButtonKeyControl.DirectionInput.Left);
        Button("BackView", ui, Call(sel, "toBackView"));
        Button("FrontView", ui, Call(sel, "toFrontView"));
        Keys(Button("StartGame", ui, Call(sel, "startGame")), InControl.InputControlType.Action1);

        ActivateObject stickers = Panel("StickerPanel", ui, false);
        Button("Stickers", ui, Call(stickers, "Activate"));
        Button("CloseStickers", stickers.gameObject, Call(stickers, "Deactivate"));
        StickerSel ss = Add<StickerSel>(stickers.gameObject);
        ss.stickerAtlas = Add<UIAtlas>(Obj("StickerAtlas", stickers.gameObject));
        foreach (string n in new[] { "no-sticker", "tarfee3", "falcon", "palm" }) ss.stickerAtlas.spriteList.Add(new UISpriteData { name = n });
        ss.scrollView = Add<UIScrollView>(Obj("StickerScroll", stickers.gameObject));
        ss.highlighter = Add<UISprite>(Obj("Highlighter", stickers.gameObject));
        GameObject item = Obj("StickerItem");
        StickerItem si = Add<StickerItem>(item);
        si.spr = Add<UISprite>(item);
        si.dragger = Add<UIDragScrollView>(item);
        ss.stickerItemPrefab = EngineHost.MakePrefab(item);

        GameObject decals = Obj("EditDecals", ui);
        EditDecalsPanel edp = Add<EditDecalsPanel>(decals);
        edp.textEdit = Input("BackTextInput", decals);
        edp.textEdit.onChange.Add(Call(edp, "onUpdateText"));

        ActivateObject plates = Panel("PlatePanel", ui, false);
        Button("Plates", ui, Call(plates, "tweenActivate"));
        PlateSelectorController psc = Add<PlateSelectorController>(plates.gameObject);
        psc._grid = Add<UIGrid>(plates.gameObject);
        psc._container = Add<UISprite>(Obj("PlateContainer", plates.gameObject));
        GameObject plateItem = Obj("PlateItem");
        Add<BoxCollider>(plateItem).isTrigger = true;
        Add<UITexture>(plateItem);
        Add<PlateSelectorItem>(plateItem);
        psc.itemPrefab = EngineHost.MakePrefab(plateItem);
    }
    static PlateData Plate(string id) { return new PlateData { id = id, texture = new Texture2D { name = id } }; }

    // ---------------- GameScene and GameSceneBB2 ----------------
    public static void GameScene()
    {
        GameObject hudRoot = Obj("HUDRoot");
        Add<HUDRoot>(hudRoot);
        Add<HUDText>(Obj("HUDText", hudRoot));
        GameObject cam = Obj("FollowCam", null, 0, 5, -10);
        Add<Camera>(cam); cam.tag = "MainCamera";
        Add<SmoothFollowCS>(cam);
        GameObject topCam = Obj("TopCam", null, 0, 30, 0);
        Add<Camera>(topCam);
        topCam.SetActive(false);
        Add<CameraManagerX>(Obj("CameraManager")).cameras = new[] { cam.GetComponent<Camera>(), topCam.GetComponent<Camera>() };

        ScoreSystem ss = Add<ScoreSystem>(Obj("ScoreSystem"));
        ss.score_php = scoreUrl;
        ss.server_secret = secret;
        ss.serverTimeout = 5f;

        GameObject ui = Obj("UI");
        GameObject env = Obj("Enviroment");
        ScoreHandler sh = Add<ScoreHandler>(env);
        sh.actionBarMultiplier = 0.0003f;
        sh.actionBarUi = Add<UIProgressBar>(Obj("ActionBar", ui));
        sh.scoreUi = Label("Score", ui, "0");
        EnviromentController ec = Add<EnviromentController>(env);
        ec.gap = 100f; ec.saherAfter = 1; ec.saherFreq = 1;
        ec.chatTextSource = data("chat.txt");
        ec.envObject = Segment();
        ec.saherPrefab = Saher();
        NPCSpawner npc = Add<NPCSpawner>(env);
        npc.spawnFrequency = 2f; npc.spawnFrequencyRand = 2f; npc.freq1 = 1f;
        npc.spawnObjects = new[] { Npc() };
        npc.spawnPoints = new[] { Obj("SpawnA", env, 0, 0, 60).transform, Obj("SpawnB", env, -3, 0, 80).transform };

        GameObject coinGo = Obj("CoinSpawner", null, 0, 0.5f, 30);
        CoinSpawner cs = Add<CoinSpawner>(coinGo);
        ec.coinSpawner = cs;
        GameObject coin = Obj("Coin");
        coin.tag = "coins";
        Add<SphereCollider>(coin).isTrigger = true;
        Add<Coin>(coin).sfx = new AudioClip { name = "coin" };
        cs.cointPrefab = EngineHost.MakePrefab(coin);

        // the end panel, with the leaderboard it opens
        ActivateObject end = Panel("EndPanel", ui, false);
        end.GetComponent<TweenAlpha>().duration = 0.5f;
        end.autoDeactivate = true;
        ActivateObject high = Panel("HighscorePanel", ui, false);
        EndPanel ep = Add<EndPanel>(end.gameObject);
        ep.scoreLabel = Label("EndScore", end.gameObject);
        ep.maxScoreLabel = Label("BestScore", end.gameObject);
        ep.highscorePanel = high.gameObject;
        ep.restartButton = Button("Restart", end.gameObject, Call(end, "Deactivate"), Call(ec, "resetGame"), Call(ec, "unpauseGame"));
        Button("ShowScores", end.gameObject, Call(ep, "showScores"));
        Button("CloseScores", high.gameObject, Call(high, "Deactivate"), Call(end, "tweenActivate"));
        Leaderboard(high.gameObject, ss);
        UIInput nameInput = Input("NameInput", high.gameObject);
        NameEdit ne = Add<NameEdit>(nameInput.gameObject);
        ne.scoreHandler = sh;
        ne.nameLabel = nameInput.label;
        nameInput.onSubmit.Add(Call(ne, "OnSubmit"));
        nameInput.onChange.Add(Call(ne, "OnChange"));
        Button("EditName", high.gameObject, Call(ne, "StartEditting"));

        GameObject selector = Obj("CarSelector", null);
        CarSelector csel = Add<CarSelector>(selector);
        csel.cars = CarPrefabs().ToArray();
        csel.spawnPosition = Obj("SpawnPosition", selector).transform;
        csel.endPanel = end.GetComponent<UIWidget>();

        // pause
        ActivateObject pause = Panel("PausePanel", ui, false);
        Add<UIPauser>(pause.gameObject);
        PausePanel pp = Add<PausePanel>(pause.gameObject);
        pp.touchControlToggle = Toggle("TouchToggle", pause.gameObject, 1, Call(pp, "onControlTypeChange"));
        pp.tiltControlToggle = Toggle("TiltToggle", pause.gameObject, 1, Call(pp, "onControlTypeChange"));
        pp.descriptionLabel = Label("ControlDescription", pause.gameObject);
        Button("Resume", pause.gameObject, Call(pause, "Deactivate"));
        Button("ChangeCar", pause.gameObject, Call(pp, "changeCar"));
        GameObject anim = Obj("PauseAnimation", pause.gameObject);
        Add<Animator>(anim);
        Add<AnimatorUnPauser>(anim);
        UIButton pauseButton = Button("PauseButton", ui, Call(pause, "Activate"));
        Keys(pauseButton, InControl.InputControlType.Action2);
        Add<UIPauseStater>(pauseButton.gameObject).action = PauseStateAction.DisableButton;
        Add<ButtonTouchInpDisabler>(pauseButton.gameObject);

        // music
        GameObject music = Obj("Music");
        Add<AudioSource>(music);
        BgmList bgm = Add<BgmList>(music);
        bgm.songs = new[] { new BgmData { name = "song_1", audio = new AudioClip() }, new BgmData { name = "song_2", audio = new AudioClip() } };
        bgm.current = 0;
        Add<BGMPauseVolume>(music);
        UIToggle mt = Toggle("MusicToggle", ui, 0, null);
        MusicToggler mtg = Add<MusicToggler>(mt.gameObject);
        mtg.bgm = bgm;
        mt.onChange[0] = Call(mtg, "onChange");
        GameObject player = Obj("MusicPlayer", ui);
        MusicPlayerController mpc = Add<MusicPlayerController>(player);
        mpc.onIndicator = Add<UIWidget>(Obj("OnIndicator", player));
        mpc.screen = Label("SongName", player);
        GameObject ambience = Obj("Ambience");
        Sound(ambience).Play();
        Add<MuteSoundOnPause>(ambience);
    }

    static void Leaderboard(GameObject high, ScoreSystem ss)
    {
        GUI_ScoreView view = Add<GUI_ScoreView>(high);
        view.scoreSystem = ss;
        view.scrollView = Add<UIScrollView>(Obj("ScoreScroll", high));
        view.container = Add<UIWidget>(Obj("ScoreContainer", high));
        view.networkErrorLabel = Label("NetworkError", high, "No connection to the score server");
        GameObject loading = Obj("LoadingScores", high);
        Loading(loading);
        view.loadingAnim = loading.GetComponent<UIWidget>();
        GameObject item = Obj("ScoreItem");
        GUI_ScoreEntry entry = Add<GUI_ScoreEntry>(item);
        entry.uiSprite = Add<UISprite>(item);
        entry.uiSprite.height = 40;
        entry.lblName = Label("Name", item);
        entry.lblScore = Label("Score", item);
        entry.lblPosition = Label("Position", item);
        entry.sprFlag = Add<UISprite>(Obj("Flag", item));
        entry.sprFlag.atlas = Add<UIAtlas>(Obj("Flags", item));
        foreach (string n in new[] { "sa", "ae", "unknown" }) entry.sprFlag.atlas.spriteList.Add(new UISpriteData { name = n });
        Add<UIDragScrollView>(item);
        view.pfScoreItem = EngineHost.MakePrefab(item);

        GUI_SpanSel span = Add<GUI_SpanSel>(high);
        span.scoreView = view;
        EventDelegate change = Call(span, "onValueChange");
        span.span_day = Toggle("SpanDay", high, 2, change);
        span.span_week = Toggle("SpanWeek", high, 2, change);
        span.span_month = Toggle("SpanMonth", high, 2, change);
        span.span_all = Toggle("SpanAll", high, 2, change);
    }

    static GameObject Segment()
    {
        GameObject seg = Obj("RoadSegment");
        seg.tag = "enviroment";
        seg.layer = 9;
        BoxCollider ground = Add<BoxCollider>(seg);
        ground.size = new Vector3(30f, 1f, 100f);
        ground.center = new Vector3(0f, -0.5f, 0f);
        TerrainObj to = Add<TerrainObj>(seg);
        to.saherPoints = new[] { Obj("SaherPointA", seg, 0, 0, 20).transform, Obj("SaherPointB", seg, 0, 0, 60).transform };
        to.chatPanels = new ChatPanelManager[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject panel = Obj("ChatPanel" + i, seg, i * 6 - 3, 3, 0);
            to.chatPanels[i] = Add<ChatPanelManager>(panel);
            to.chatPanels[i].targetLabel = Add<UILabel>(panel);
        }
        GameObject road = Obj("RoadSpline", seg);
        CurvySpline spline = Add<CurvySpline>(road);
        Add<AutoRoader>(road).removeLastPointAfter = 0.1f;
        for (int i = 0; i < 3; i++) spline.ControlPoints.Add(Add<CurvySplineSegment>(Obj("CP" + i, road, 0, 0, i * 50)));
        return seg;
    }

    static GameObject Saher()
    {
        GameObject box = Obj("SaherBox");
        box.tag = "saher";
        GameObject cam = Obj("Saher", box, 0, 1f, 0);
        Add<Rigidbody>(cam);
        Add<BoxCollider>(cam).size = new Vector3(1f, 2f, 1f);
        Saher s = Add<Saher>(cam);
        s.container = box;
        s.flashObj = Obj("Flash", cam);
        s.flashObj.SetActive(false);
        return EngineHost.MakePrefab(box);
    }

    static GameObject Npc()
    {
        GameObject car = Obj("TrafficCar");
        Rigidbody rb = Add<Rigidbody>(car);
        rb.mass = 100f;
        BoxCollider body = Add<BoxCollider>(car);
        body.size = new Vector3(2f, 1.2f, 4.5f);
        body.center = new Vector3(0f, 0.8f, 0f);
        Sound(car);
        NPCCar n = Add<NPCCar>(car);
        n.maxSpeed = 5f;
        n.ww_FR = Add<WheelCollider>(Obj("WC_FR", car, 0.9f, 0.4f, 1.3f));
        n.ww_FL = Add<WheelCollider>(Obj("WC_FL", car, -0.9f, 0.4f, 1.3f));
        n.ww_BR = Add<WheelCollider>(Obj("WC_BR", car, 0.9f, 0.4f, -1.3f));
        n.ww_BL = Add<WheelCollider>(Obj("WC_BL", car, -0.9f, 0.4f, -1.3f));
        return EngineHost.MakePrefab(car);
    }

    // ---------------- Playground ----------------
    public static void PlaygroundScene()
    {
        Add<CoCo>(Obj("CoCo"));
        CourotinrPlayGround cp = Add<CourotinrPlayGround>(Obj("CoroutinePlayground"));
        cp.targetWidet = Add<UIWidget>(Obj("Target"));
        Add<TestClickBlock>(Obj("ClickBlock"));
        GameObject cube = Obj("ColorCube");
        Add<MeshRenderer>(cube).sharedMaterial = new Material();
        Add<TestColorChange>(cube);
        Add<TestUniqueId>(Obj("UniqueIdTest"));
    }
}
