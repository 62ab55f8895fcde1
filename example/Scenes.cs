// The game's two scenes, built in code with the game's own components as the engine would load them:
// 0 "Menu" and "Game". The sprites and clips are blank placeholders that carry only a name.
using System.Linq;
using System.Reflection;
using RENNOTIA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Each builder constructs one scene's objects. The engine runs the pending builder with Awake held
/// back, then awakens every active root once the whole scene exists.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Registration order sets the build index: Menu is 0, which Host.Start loads first, and
        // Game is 1.
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("Game", Game);
    }

    static void Menu()
    {
        Singletons();
        MainMenu menu = Add<MainMenu>("MainMenu");
        // The order follows the SystemLanguage enum, and langSprites below follows this array
        // index by index, so languages[2], Portuguese, gets "flag_Portuguese".
        menu.languages = new[] { SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.Portuguese, SystemLanguage.German, SystemLanguage.Italian, SystemLanguage.Japanese };
        menu.langSprites = menu.languages.Select(l => new Sprite { name = "flag_" + l }).ToArray();
        menu.langImage = Add<Image>("Flag");
        menu.langImageMini = Add<Image>("FlagMini");
        menu.btnRateApp = Make("RateApp");
        menu.btnMoreGames = Make("MoreGames");
        // English, Russian, German, Portuguese, Italian, Japanese; the title has no Japanese.
        Translated("Title", "Block Survival", "Выживание в блоках", "Überleben in Blöcken", "Sobrevivência em blocos", "Sopravvivenza a blocchi", "");
        Translated("NewGame", "New game", "Новая игра", "Neues Spiel", "Novo jogo", "Nuova partita", "ニューゲーム");
        Translated("Continue", "Continue", "Продолжить", "Weiterspielen", "Continuar", "Continua", "つづける");
    }

    static void Game()
    {
        Singletons();
        // The ground is a 480 by 2 by 600 box centred at y -1, so its top is at y 0, where the
        // player and the one-unit boxes rest. It spans x from -400 to 80 and z from -400 to 200.
        Solid("Map", "Map", new Vector3(-160, -1, -100), new Vector3(480, 2, 600));
        // One inactive prototype block per type. ResourceGenerator and SaveLoad both receive this
        // same array.
        GameObject[] blocks = new[] { BlockType.WOOD, BlockType.STONE, BlockType.IRON, BlockType.COAL, BlockType.SULFUR }.Select(type =>
        {
            // Inactive objects are skipped when the scene is awoken after the build, so no Awake
            // runs on a prototype. Copies made with Instantiate are activated, and are awoken
            // then.
            GameObject block = Inactive(Solid(type.ToString(), "Block", Vector3.zero, Vector3.one));
            BlockManager manager = block.AddComponent<BlockManager>();
            manager.blockType = type;
            // The health slider is a hidden child of the block and starts full at 1. SliderControl
            // gets the same slider, and a copy of the block remaps both references to the copy's
            // own slider.
            manager.healthUI = Inactive(Make("Health", block)).AddComponent<Slider>();
            manager.healthUI.value = 1;
            block.AddComponent<SliderControl>().cubeSlider = manager.healthUI;
            return block;
        }).ToArray();
        ResourceGenerator generator = Add<ResourceGenerator>("ResourceGenerator");
        generator.count = 30;
        generator.blocks = blocks;
        // The box prototype is kept inactive like the blocks and is handed to BoxSystem.box below.
        GameObject box = Inactive(Solid("Box", "Box", Vector3.zero, Vector3.one));
        box.AddComponent<BoxScript>();
        // A placed box resting on the ground, 10 units along z from the player's start.
        Solid("HugeBox", "Box", new Vector3(0, 0.5f, 10), Vector3.one).AddComponent<BoxScript>().ishutBox = true;

        // Tagged so it can be found by tag. Its Awake clears the static inventory and block lists
        // each time this scene loads.
        LandscapeSystem land = Make("LandscapeSystem", tag: "LandscapeSystem").AddComponent<LandscapeSystem>();
        land.music = land.gameObject.AddComponent<AudioSource>();
        // Index 0 is the night clip and 1 the day clip, the order ChoiceMusic indexes.
        land.clips = new[] { new AudioClip { name = "night" }, new AudioClip { name = "day" } };

        // The player's collider spans y 0 to 2. The camera must stay its first child, since
        // Host.GoTo takes the eye with GetChild(0).
        GameObject player = Solid("Player", "Player", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        GameObject eye = Make("Camera", player);
        // This is set after parenting, so 1.8 is the world height and the local offset from the
        // player becomes 0.8.
        eye.transform.position = new Vector3(0, 1.8f, 0);
        // PlayerScript, Camera and DayNightCycle share the eye object. The attack ray therefore
        // starts at the eye and points where GoTo aims it.
        PlayerScript playerScript = eye.AddComponent<PlayerScript>();
        playerScript.mainCamera = eye.AddComponent<Camera>();
        playerScript.damage = 2;
        playerScript.health = Bar("HealthBar");
        playerScript.thirst = Bar("ThirstBar");
        DayNightCycle day = eye.AddComponent<DayNightCycle>();
        day.sun = Add<Light>("Sun");
        day.sunTransform = day.sun.transform;
        day.speed = 240;
        day.time = 30000;
        day.timeText = Add<Text>("Time");
        // The sleep button and panels start hidden. SleepText sits under an inactive parent, so it
        // is not active in the hierarchy until SleepProgress is shown.
        day.sleepButton = Inactive(Make("SleepButton"));
        day.noSleepPanel = Inactive(Make("NoSleep"));
        day.sleepMessage = Add<Text>("SleepText", Inactive(Make("SleepProgress")));

        Solid("Bed", "Bed", new Vector3(5, 0.5f, 0), Vector3.one);
        // The key is a trigger, so KeyScript gets OnTriggerEnter when another collider, such as
        // the player's, starts to overlap it.
        KeyScript key = Solid("Key", "Untagged", new Vector3(-5, 1, 0), new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<KeyScript>();
        key.GetComponent<Collider>().isTrigger = true;
        key.door = Solid("Door", "Untagged", new Vector3(-10, 1, 0), new Vector3(1, 2, 3));
        // The door's target differs from its start only in z, by 3, which is the door's own depth.
        key.doorPosition = new Vector3(-10, 1, 3);
        key.speed = 2;
        key.height = 0.25f;
        key.turnSpeed = 90;
        // Each frame Torchelight sets the torch's Light intensity from IntensityLight. TorchSlider
        // gets the torch object and a blank skin.
        GameObject torch = Make("Torch");
        torch.AddComponent<Light>();
        Torchelight torchLight = torch.AddComponent<Torchelight>();
        torchLight.IntensityLight = 1;
        torchLight.MaxLightIntensity = 3;
        TorchSlider torchSlider = Add<TorchSlider>("TorchSlider");
        torchSlider.TorcheObj = torch;
        torchSlider.SkinSlider = new GUISkin();

        CanvasManager canvas = Add<CanvasManager>("CanvasManager");
        playerScript.canvas = canvas;
        canvas.invUI = Inactive(Make("Inventory"));
        // Nine amount texts under the inventory, one per entry of the nine-entry
        // LandscapeSystem.amountBlocks.
        canvas.amountBlocksText = Enumerable.Range(0, 9).Select(i => Add<Text>("Amount" + i, canvas.invUI)).ToArray();
        canvas.pauseUI = Inactive(Make("Pause"));
        canvas.deathUI = Inactive(Make("Death"));
        canvas.buttonsUI = Make("Buttons");
        canvas._joystick = Add<Joystick>("Stick");
        // The joystick and stickUI are the same object.
        canvas.stickUI = canvas._joystick.gameObject;
        canvas.shopPanel = Inactive(Make("Shop"));
        canvas.startPackPanel = Inactive(Make("StartPack"));
        canvas.nightPackPanel = Inactive(Make("NightPack"));
        // The shop item is a child of the inventory panel, so it is hidden whenever the inventory
        // is.
        BlockItem item = Add<BlockItem>("ShopItem", canvas.invUI);
        item.shopPanel = canvas.shopPanel;
        item.invPanel = canvas.invUI;
        item.buttonsUI = canvas.buttonsUI;

        MissionManager missions = Add<MissionManager>("MissionManager");
        missions.textMission = Add<Text>("Mission");
        // Four named missions are followed by "Mission 5" to "Mission 12" from Range(5, 8), twelve
        // in all, matching the twelve counts. Index 3, "Mine wood twice", is the only one needing
        // 2.
        missions.missionDescription = new[] { "Mine wood", "Mine iron", "Craft recipe 0", "Mine wood twice" }
            .Concat(Enumerable.Range(5, 8).Select(i => "Mission " + i)).ToArray();
        missions.missionNeedCount = new[] { 1, 1, 1, 2, 1, 1, 1, 1, 1, 1, 1, 1 };
        missions.missionCompleteDescr = "Mission complete!";

        // The craft panel opens with CanvasManager.OnShop. One set of lock images: the recipes', the saved
        // weapons' and the first eight unlocks'.
        GameObject craftPanel = Inactive(Make("Craft"));
        // Ten lock objects in one array: ReceptManager and SaveLoad take all ten and UnlockWeapon
        // the first eight, so all three act on the same objects.
        GameObject[] locks = Enumerable.Range(0, 10).Select(i => Add<Image>("Lock" + i, craftPanel).gameObject).ToArray();
        ReceptManager craft = Add<ReceptManager>("ReceptManager");
        craft.lockImage = locks;
        // Recipe i is (i % 5, (i + 1) % 5, (i + 2) % 5): i = 3 gives (3, 4, 0), and i = 7 gives
        // (2, 3, 4).
        craft.recipe = Enumerable.Range(0, 10).Select(i => new Vector3(i % 5, (i + 1) % 5, (i + 2) % 5)).ToArray();
        // Integer division makes x 1 for recipes 0 to 4 and 2 for recipes 5 to 9, so recipe 7
        // gives (2, 1, 1).
        craft.numOfItems = Enumerable.Range(0, 10).Select(i => new Vector3(1 + i / 5, 1, 1)).ToArray();
        craft.buttons = Enumerable.Range(0, 10).Select(i =>
        {
            GameObject button = Make("Recipe" + i, craftPanel);
            Add<Image>("Icon" + i, button);
            // The outline starts off, and Host.Show prints "outlined" only for an enabled one.
            button.AddComponent<Outline>().enabled = false;
            return button;
        }).ToArray();
        craft.craftText = Add<Text>("CraftText", Inactive(Make("CraftProgress")));
        craft.craftButton = Add<Button>("CraftButton", craftPanel);
        craft.craftButton.interactable = false;

        BoxSystem boxes = Add<BoxSystem>("BoxSystem");
        boxes.boxPanel = Inactive(Make("BoxPanel"));
        boxes.landSystem = land;
        boxes.curBlock = Add<Text>("CurBlock");
        boxes.box = box;
        boxes.itemsImg = Enumerable.Range(0, 6).Select(i => Add<Image>("Slot" + i, boxes.boxPanel)).ToArray();
        boxes.itemsNum = Enumerable.Range(0, 6).Select(i => Add<Text>("SlotNum" + i, boxes.boxPanel)).ToArray();
        // Slot counts start at "0" rather than Text's empty default.
        foreach (Text slot in boxes.itemsNum) slot.text = "0";
        // Six sprites by index, one more than the five block types made above.
        boxes.blockSprites = new[] { "block_wood", "block_stone", "block_iron", "block_coal", "block_sulfuric", "block_diamond" }
            .Select(n => new Sprite { name = n }).ToArray();

        UnlockWeapon unlock = Add<UnlockWeapon>("UnlockWeapon");
        unlock.lockImage = locks.Take(8).ToArray();
        SaveLoad save = Add<SaveLoad>("SaveLoad");
        save.blockPrefab = blocks;
        save.lockWeapon = locks;
        save.tutorial = Make("Tutorial");
        save.saveText = Add<Text>("SaveText", Inactive(Make("SaveProgress")));
        Ads ads = Add<Ads>("Ads");
        ads._unlock = unlock;
        ads.player = playerScript;
        Add<TestScript>("TestScript").unlock = unlock;
    }

    // Localization and Advertisement stand in both scenes; the ones kept from the menu delete the duplicates.
    static void Singletons()
    {
        Add<Localization>("Localization");
        Add<Advertisement>("Advertisement").ads = ScriptableObject.CreateInstance<AdvertisementSO>();
    }

    /// <summary>
    /// The GameObject constructor registers the object with the engine at once.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        // SetParent keeps the world position, which is the origin for a new object, so the child's
        // local offset is minus the parent's position until it is moved.
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// One new object per component, so each UI part here is its own object, named after it.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The collider is a box of that size centred on the position, so a unit cube at y 0.5 spans 0
    /// to 1.
    /// </summary>
    static GameObject Solid(string name, string tag, Vector3 position, Vector3 size)
    {
        GameObject go = Make(name, tag: tag);
        go.transform.position = position;
        go.AddComponent<Collider>().size = size;
        return go;
    }

    static void Translated(string name, string english, string russian, string german, string portuguese, string italian, string japanese)
    {
        LocalTranslate translate = Add<Text>(name).gameObject.AddComponent<LocalTranslate>();
        translate.English = english;
        translate.Russian = russian;
        translate.German = german;
        translate.Portuguese = portuguese;
        translate.Italian = italian;
        translate.Japanese = japanese;
    }

    // The bar's Image and its Stat, full; their fields are serialized private ones, set as the engine would.
    static Stat Bar(string name)
    {
        Image image = Add<Image>(name);
        BarScript bar = image.gameObject.AddComponent<BarScript>();
        Serialized(bar, "content", image);
        // The Stat points at the bar and starts full, at 1.
        Stat stat = new Stat();
        Serialized(stat, "bar", bar);
        Serialized(stat, "curValue", 1f);
        return stat;
    }

    /// <summary>
    /// The name must match an instance field declared on the object's own type. For any other name
    /// GetField gives null, and the call then throws.
    /// </summary>
    static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
