// The start. Unity's player loads scene 0 and calls the scripts; here scenes are not files, so this
// program does the host's part on the engine stand-in: it lays out scenes 0 (boot), 1 (menu) and 2
// (game) in code as the game's scenes hold them, runs frames, and plays as a player would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main runs as the player: it enters the game, then orders ammo, a cheat and a car through the
/// same public calls the game's buttons reach, printing what changed after each step.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by LayMenu when scene 1 loads; null before that, so EnterGame must run frames before
    /// tapping Play.
    /// </summary>
    public static MenuUI menu;
    /// <summary>
    /// Set by LayGame; Main enters cheats and orders cars through it, as the phone's buttons would.
    /// </summary>
    public static IDude phone;
    public static Look look;

    public static void Main()
    {
        // Returns with scenes 0 to 2 laid out; five more seconds of frames let the game run before
        // anything is printed.
        EnterGame();
        Host.Run(5f);
        AIManager ai = AIManager.Instance;
        Console.WriteLine("People spawned: " + ai.alivePeople.Count + ", active: " + ai.alivePeople.Count(p => p.gameObject.activeInHierarchy));
        Weapon gun = GameManager.Instance.shooter.CurrentGun;
        // Gun laid the pistol out at 12 loaded and 36 spare, so anything that changed them since
        // shows here.
        Console.WriteLine("Money: $" + Bank.Instance.MyMoney + ", " + gun.name + " ammo " + gun.loadedBullets + "/" + gun.ammo);
        Inventory.Instance.BuyAmmo();
        Console.WriteLine("Bought ammo: " + gun.name + " " + gun.bulletCounter.text + ", money " + UIManager.Instance.moneyText.text);
        // Typed in upper case; gm.cheatCodes lists "giants" in lower case at index 0, which
        // ActivateCheat maps to a scale of 2.
        UIManager.Instance.cheatInput.text = "GIANTS";
        phone.ProcessEnteredCheat();
        // Indexes the first person, so at least one must be alive by now or this throws.
        Console.WriteLine("Cheat GIANTS: " + UIManager.Instance.messageText.text + " People's scale: " + ai.alivePeople[0].localScale);
        phone.Click_OrderLambo();
        // Per GameManager, the order waits for the ad's callback, so no car is expected after this
        // second of frames.
        Host.Run(1f);
        Console.WriteLine("Lambo ordered, ad playing: " + (GameObject.Find("lambo(Clone)") ? "car spawned" : "no car yet"));
        phone.carvideo_CallBack();
        Host.Run(0.5f);
        // Find returns null if nothing spawned, and this line would then throw; with the player at
        // the origin facing +z, InFrontOfPlayer puts the car at (0, 0, 5).
        Console.WriteLine("After carvideo_CallBack: lambo(Clone) at " + GameObject.Find("lambo(Clone)").transform.position);
        Console.WriteLine("The activity was asked for: " + string.Join(", ", AndroidJavaObject.calls.Select(c => c.method)));
    }

    /// <summary>Boots as the player does, waits for the menu, taps Play and waits for the game.</summary>
    public static void EnterGame()
    {
        Boot();
        // menu stays null until scene 1 loads and LayMenu runs, so these frames must come before
        // Play.
        Host.Run(1.5f);
        menu.Play();
        // Frames for scene 2 to load; GameManager.Start then clears Loader.IsLoading.
        Host.Run(2f);
    }

    /// <summary>Scene 0. Scenes 1 and 2 are laid out when DDOL and the Loader load them.</summary>
    public static void Boot()
    {
        Host.Reset();
        // Registered before the boot object wakes, so no scene load is missed; build indexes other
        // than 1 and 2 lay out nothing.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex == 1) LayMenu();
            if (scene.buildIndex == 2) LayGame();
        };
        var boot = new GameObject("Boot", typeof(AudioSource));
        // Kept inactive while its fields are wired, so Loader, ProgressManager and DDOL only get
        // Awake on the closing SetActive(true), with everything set; LayMenu and LayGame follow
        // the same pattern.
        boot.SetActive(false);
        // A source with no clip counts its length as 0, so without loop isPlaying would turn false
        // at once; looping keeps it true until Stop.
        boot.GetComponent<AudioSource>().loop = true;
        Loader loader = boot.AddComponent<Loader>();
        boot.AddComponent<ProgressManager>();
        boot.AddComponent<DDOL>();
        Transform screen = Add<CanvasGroup>("LoadingScreen", boot.transform).transform;
        loader.backgrounds = new[] { Off("Background1", screen).transform, Off("Background2", screen).transform };
        loader.dudes = new[] { Off("Dude1", screen).transform, Off("Dude2", screen).transform };
        loader.loadingIcon = Make("LoadingIcon", screen).transform;
        loader.backR = new Vector3(0f, 0f, 2f);
        boot.SetActive(true);
    }

    static void LayMenu()
    {
        var root = new GameObject("Menu");
        root.SetActive(false);
        menu = Make("MenuUI", root.transform, typeof(Animator), typeof(MenuUI)).GetComponent<MenuUI>();
        Transform m = menu.transform;
        menu.shadowTGL = Add<Toggle>("Shadows", m);
        menu.fpsToggle = Add<Toggle>("FPS", m);
        menu.SMKToggle = Add<Toggle>("SlowMoKills", m);
        // Toggle raises onValueChanged only when isOn actually changes, so setting a toggle to its
        // current value calls none of these setters.
        menu.shadowTGL.onValueChanged.AddListener(on => menu.SetShadows());
        menu.fpsToggle.onValueChanged.AddListener(on => menu.SetFPS());
        menu.SMKToggle.onValueChanged.AddListener(on => menu.SetSlowMoKills());
        menu.ResSlider = Add<Slider>("Resolution", m);
        menu.senSlider = Add<Slider>("Sensitivity", m);
        menu.qualitySelecter = Add<RectTransform>("QualitySelector", m);
        menu.backs = new[] { Off("Back1", m), Off("Back2", m) };
        menu.peeps = new[] { Off("Peep1", m), Off("Peep2", m) };
        menu.CharacterScreen = Off("CharacterScreen", m);
        root.SetActive(true);
    }

    static void LayGame()
    {
        var root = new GameObject("Game");
        root.SetActive(false);
        Transform r = root.transform;
        Add<Bank>("Bank", r);
        UIManager ui = Add<UIManager>("UI", r);
        ui.moneyText = Add<Text>("Money", ui.transform);
        ui.messageText = Add<Text>("Message", ui.transform);
        ui.camSLider = Add<Slider>("Zoom", ui.transform);
        ui.cheatInput = Add<InputField>("CheatInput", ui.transform);
        ui.selfieUi = Off("SelfieUI", ui.transform);
        ui.logo = Off("Logo", ui.transform);
        ui.flash = Off("Flash", ui.transform);
        ui.rightFootMessage = Off("RightFootKill", ui.transform);
        ui.leftFootMessage = Off("LeftFootKill", ui.transform);
        AudioManager audio = Add<AudioManager>("Audio", r);
        // Gives every public AudioClip field a two-second clip named after the field, and every
        // clip array two clips, so a field x gets x1 and x2; fields of other types are left alone.
        foreach (FieldInfo f in typeof(AudioManager).GetFields())
        {
            if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, new AudioClip { name = f.Name, length = 2f });
            if (f.FieldType == typeof(AudioClip[])) f.SetValue(audio, new[] { new AudioClip { name = f.Name + "1", length = 2f }, new AudioClip { name = f.Name + "2", length = 2f } });
        }
        FxManager fx = Add<FxManager>("Fx", r);
        // GetRandomSuit picks one of these two, since the integer Random.Range excludes its upper
        // bound.
        fx.suits = new[] { new Texture { name = "Suit1" }, new Texture { name = "Suit2" } };
        fx.musicPs = Add<ParticleSystem>("MusicFx", fx.transform);

        GameManager gm = Add<GameManager>("GameManager", r);
        // Listed in the order of ActivateCheat's ids: 0 giants, 1 tiny, 2 normal.
        gm.cheatCodes = new[] { "giants", "tiny", "normal" };
        // Each name must be a public GameManager field, else GetField gives null and SetValue
        // throws; players is true, so none of these cars gets FollowAI.
        foreach (string vehicle in new[] { "quad", "kart", "lambo", "rampy", "delorean", "sanchez", "skate", "drifty", "buggati", "cycle", "chair", "formula" })
            typeof(GameManager).GetField(vehicle).SetValue(gm, Car(vehicle, true));
        gm.cash = Prefab("Cash");
        GameObject body = Make("Player", r, typeof(CapsuleCollider), typeof(Player), typeof(PlayerController), typeof(Shooter));
        body.tag = "Player";
        // With height 2 and radius 0.5, the capsule bounds span y 0 to 2, and x and z -0.5 to 0.5,
        // around the body.
        body.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        gm.player = body.GetComponent<Player>();
        gm.player.controller = body.GetComponent<PlayerController>();
        gm.player.selfieCam = Off("SelfieCam", body.transform).AddComponent<Camera>();
        GameObject eyes = Make("Camera", body.transform, typeof(Camera), typeof(PlayerGaze), typeof(Look));
        // PlayerGaze casts from here, so the ray starts inside the player's own capsule bounds,
        // which Physics.Raycast skips; the player never sees itself.
        eyes.transform.localPosition = new Vector3(0f, 1.6f, 0f);
        gm.player.gb = eyes.GetComponent<PlayerGaze>();
        look = eyes.GetComponent<Look>();
        gm.shooter = body.GetComponent<Shooter>();

        Inventory inventory = Add<Inventory>("Inventory", r);
        inventory.soldColor = new Color(1f, 0f, 0f);
        inventory.guns = new[] { ShopGun("Pistol", 200, r), ShopGun("Grenades", 300, r) };
        inventory.gunText = new[] { Add<Text>("PistolPrice", r), Add<Text>("GrenadesPrice", r) };
        inventory.RealGuns = new[] { Gun("Pistol", WeaponType.Pistol, 12, eyes.transform), Gun("Grenade", WeaponType.Grenade, 1, eyes.transform) };
        gm.shooter.CurrentGun = inventory.RealGuns[0];
        PropertyDealer dealer = Make("House", r, typeof(BoxCollider), typeof(PropertyDealer)).GetComponent<PropertyDealer>();
        dealer.transform.localPosition = new Vector3(0f, 0f, 8f);
        // With the root at the origin, the box spans z 7.5 to 8.5 and y -2 to 2, so a ray from the
        // eyes at (0, 1.6, 0) along +z reaches it at 7.5, inside PlayerGaze's range of 10.
        dealer.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
        dealer.price = 500;
        inventory.Dealers = new[] { dealer };
        inventory.garages = new[] { Off("Garage1", dealer.transform).AddComponent<Garage>(), Off("Garage2", dealer.transform).AddComponent<Garage>() };
        foreach (string field in new[] { "unLockedProperty", "lockedProperty", "garage1Text", "garage2Text", "parkingText", "priceText" })
            Set(dealer, field, Off(field, dealer.transform));
        Set(dealer, "BuygTower", Make("BuygTower", dealer.transform));
        Set(dealer, "prop", Make("prop", dealer.transform));
        GameObject sold = Make("sold", dealer.transform);
        sold.transform.localScale = Vector3.zero;
        Set(dealer, "sold", sold);
        Set(dealer, "garage1", inventory.garages[0]);
        Set(dealer, "garage2", inventory.garages[1]);
        Set(dealer, "priceUI", Add<Text>("Price", dealer.transform));

        AIManager ai = Add<AIManager>("AI", r);
        ai.man = Person("Man", false);
        ai.popo = Person("Police", true);
        ai.manTargets = new[] { Point(-20f, -20f, r), Point(20f, -20f, r), Point(0f, -40f, r), Point(30f, -30f, r) };
        ai.carTargets = new[] { Point(-30f, 30f, r), Point(30f, 30f, r) };
        GameObject taxi = Car("Taxi", false);
        // Cleared so the taxi is a live scene object, not a template like the other cars.
        taxi.isPrefab = false;
        taxi.transform.SetParent(r, false);
        // Starts on the first car target; FollowAI then steps its index 0, 1, 0 and so on, modulo
        // the two targets, each time it comes within 1 unit of one.
        taxi.transform.localPosition = ai.carTargets[0].localPosition;
        ai.aiCars.Add(taxi.transform);

        phone = Make("Phone", r, typeof(ShareImage), typeof(IDude)).GetComponent<IDude>();
        phone.carApp = Off("CarApp", phone.transform);
        phone.coinApp = Off("CoinApp", phone.transform);
        phone.cheatApp = Off("CheatApp", phone.transform);
        phone.viewPic = Off("ViewPic", phone.transform);
        root.SetActive(true);
    }

    /// <summary>A vehicle: a rigidbody with a Car-tagged body; AI cars drive with FollowAI.</summary>
    static GameObject Car(string name, bool players)
    {
        GameObject car = Prefab(name, typeof(Rigidbody));
        if (!players) car.AddComponent<FollowAI>();
        GameObject body = Make("Body", car.transform, typeof(BoxCollider));
        body.tag = "Car";
        body.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 4f);
        // The 2 by 2 by 4 box sits on the ground, spanning y 0 to 2, with its long side along z.
        body.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        return car;
    }

    /// <summary>The pedestrian and police prefabs.</summary>
    static GameObject Person(string name, bool police)
    {
        GameObject man = Prefab(name, typeof(NavMeshAgent), typeof(Animator), typeof(CapsuleCollider), typeof(AudioSource));
        // While disabled, the agent reports isOnNavMesh as false, and SetDestination logs an error
        // and returns false.
        man.GetComponent<NavMeshAgent>().enabled = false;
        man.GetComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        ManAI ai = man.AddComponent<ManAI>();
        ai.IsPolice = police;
        ai.rig = Make("Rig", man.transform, typeof(Rigidbody));
        GameObject mesh = Make("Mesh", man.transform, typeof(SkinnedMeshRenderer));
        // Assigning resets the renderer to shared materials; its first read of materials then
        // makes its own copies.
        mesh.GetComponent<SkinnedMeshRenderer>().materials = new[] { new Material("Skin"), new Material("Clothes") };
        mesh.AddComponent<Culler>().root = man.transform;
        ai.Headwear = new[] { Off("Cap", man.transform) };
        ai.Eyewear = new[] { Off("Glasses", man.transform) };
        ai.Moustaches = new[] { Off("Moustache", man.transform) };
        ai.Beards = new[] { Off("Beard", man.transform) };
        ai.hitTrigger = Off("HitTrigger", man.transform);
        ai.bat = Make("Bat", man.transform);
        ai.pistol = Off("Pistol", man.transform);
        ai.muzzle = Off("Muzzle", ai.pistol.transform);
        // PoliceTrigger's Awake reads ManAI from its parent, so the trigger must sit directly
        // under the person.
        Make("PoliceTrigger", man.transform, typeof(BoxCollider), typeof(PoliceTrigger)).GetComponent<BoxCollider>().isTrigger = true;
        return man;
    }

    static GunId ShopGun(string name, int price, Transform parent)
    {
        GunId gun = Make(name, parent, typeof(BoxCollider), typeof(GunId)).GetComponent<GunId>();
        gun.price = price;
        return gun;
    }

    static Weapon Gun(string name, WeaponType type, int magSize, Transform parent)
    {
        Weapon gun = Add<Weapon>(name, parent);
        gun.type = type;
        gun.magSize = gun.loadedBullets = magSize;
        // ammo and shopAmmo are three magazines each, so magSize 12 gives 36 and magSize 1 gives
        // 3.
        gun.ammo = gun.shopAmmo = magSize * 3;
        gun.bulletCounter = Add<Text>("Counter", gun.transform);
        gun.fakeGrenade = Off("FakeGrenade", gun.transform);
        return gun;
    }

    static Transform Point(float x, float z, Transform parent)
    {
        Transform point = Make("Target", parent).transform;
        point.localPosition = new Vector3(x, 0f, z);
        return point;
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        // Marked as a prefab, so it serves as a template for Instantiate rather than as a live
        // object.
        var prefab = new GameObject(name) { isPrefab = true };
        foreach (Type t in components) prefab.AddComponent(t);
        return prefab;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // Parented with worldPositionStays false, so any localPosition set afterwards is relative
        // to the parent; components added under an inactive root wait for it to activate before
        // Awake.
        go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static GameObject Off(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Makes a child holding just one T and returns that component.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>A private serialized field, as the scene file sets it.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
