// The scenes, built in code from the game's own classes as the editor's saved scenes would hold
// them, with blank placeholder art: sprites and clips that have a name and nothing else.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Fifteen names, three per passer: passer p owns item ids 3p, 3p+1 and 3p+2, so Citra (p = 2)
    /// owns 6, 7 and 8 (ring, book and cane). The same order fills the ItemLibrary array.
    /// </summary>
    static readonly string[] itemNames = { "hat", "scarf", "umbrella", "watch", "bag", "glasses", "ring", "book", "cane", "pipe", "shoe", "glove", "fan", "key", "kite" };
    static readonly string[] passerNames = { "Ana", "Budi", "Citra", "Dewi", "Eko" };

    /// <summary>The current scene's buttons: the object that must be shown, and what a click does.</summary>
    public static readonly Dictionary<string, (GameObject shown, Action press)> Buttons = new Dictionary<string, (GameObject, Action)>();
    /// <summary>
    /// The dialog's blocking object, read by Program.Drag; Build resets it to null, so only the
    /// game scene sets it.
    /// </summary>
    public static GameObject RayBlock;
    /// <summary>
    /// Set when the game or inventory scene is built and read by Program.Drag; Build does not reset
    /// them, so they keep the last such scene's objects.
    /// </summary>
    public static Transform PasserParent;
    public static GameObject Tray;

    /// <summary>
    /// Runs on every sceneLoaded, after the old scene's unkept root objects are destroyed, so the
    /// button table is emptied of their entries. An unknown scene name builds nothing and leaves no
    /// buttons.
    /// </summary>
    public static void Build(Scene scene)
    {
        Buttons.Clear();
        RayBlock = null;
        switch (scene.name)
        {
            case "MainMenu": MainMenuScene(); break;
            case "Game": GameScene(); break;
            // The credits text starts at y -500 with Creditscroll on it; Show prints its y.
            case "Credits": BackScene("Credits", new Vector3(0, -500, 0)).AddComponent<Creditscroll>(); break;
            case "GameOver": BackScene("Game over", new Vector3(0, 0, 0)); break;
            case "InventoryTest": Add<TestingScript_Melbetec>(Obj("Tester"), "mi", Inventory(Obj("Prefabs", null, false).transform), "ListHilang", new List<int> { 0, 4 }, "ListEquip", new List<int> { 1, 2 }); break;
        }
    }

    static void MainMenuScene()
    {
        // MasterAudio is built first, so it comes first in the engine's object list, and its Awake
        // and Start run before those of the behaviours created after it.
        Audio();
        var startMenu = Add<Audio_StartMenu>(Obj("MenuAudio"), "mainTheme", Clip("main-theme", 4), "startTheme", Clip("start-sound", 1));
        MainMenu menu = Menu();
        ButtonSounds sounds = Obj("ButtonSounds").AddComponent<ButtonSounds>();
        AudioClip blip = Clip("blip", 0.2f);
        // A press plays the blip, then the start sound, then calls GoToScene with Game, in that
        // order.
        Button("play", () => { sounds.PlayBlip(blip); startMenu.PlayStartSound(); menu.GoToScene("Game"); });
        Button("credits", () => { sounds.PlayBlip(blip); menu.GoToScene("Credits"); });
    }

    static GameObject BackScene(string title, Vector3 position)
    {
        GameObject text = Obj(title);
        text.AddComponent<Text>().text = title;
        text.transform.localPosition = position;
        MainMenu menu = Menu();
        Button("menu", () => menu.GoToScene("MainMenu"));
        return text;
    }

    static void GameScene()
    {
        Audio();
        var gameAudio = Add<Audio_GameScene>(Obj("GameAudio"), "MusicList", new[] { Clip("song-a", 8), Clip("song-b", 6) },
            "nightAmbienceList", new[] { Clip("night-crickets", 5) }, "morningAmbienceList", new[] { Clip("morning-birds", 5), Clip("morning-street", 4) });

        GameObject transition = Obj("Transition", null, false);
        var score = Add<ScoreSystem>(Obj("Score"), "startingScore", 5f, "maxScore", 10f, "penaltyMissedValue", -1f, "penaltyMistakenValue", -2f,
            "rewardValue", 1f, "reviewText", Obj("ScoreText").AddComponent<Text>(), "gameOverScene", "GameOver", "transitionOffObj", transition);

        GameObject glass = Obj("Hourglass");
        // The hourglass object holds the Animator, and its children SandUpper and SandLower hold
        // the Image and the Slider.
        var hourglass = Add<HourglassTimer>(glass, "sandUpper", Obj("SandUpper", glass.transform).AddComponent<Image>(),
            "sandLower", Obj("SandLower", glass.transform).AddComponent<Slider>(), "timerInterval", 1f, "hourglassAnim", glass.AddComponent<Animator>());

        // The bubble, the continue object and the ray block all start inactive. The Name and Line
        // texts sit under the bubble, so they are inactive in the hierarchy until it is shown.
        GameObject bubble = Obj("DialogBubble", null, false);
        bubble.AddComponent<Animator>();
        GameObject next = Obj("DialogContinue", null, false);
        next.AddComponent<Animator>();
        RayBlock = Obj("RayBlock", null, false);
        var dialog = Add<DialogSystem>(Obj("Dialog"), "speechBubble", bubble, "button", next, "rayblock", RayBlock,
            "charname", Texted("Name", bubble), "text", Texted("Line", bubble), "dialogs", new List<DialogData>
            {
                new DialogData { npcname = "Maid", dialog = "(unused)" },
                new DialogData { npcname = "Maid", dialog = "Good morning! Some guests lost things last night." },
                new DialogData { npcname = "Maid", dialog = "Another morning, another pile of lost things.", dialognext = 2 },
                new DialogData { npcname = "Maid", dialog = "Quick, the owners are still around!" },
                new DialogData { npcname = "Maid", dialog = "Drag each item back to its owner." },
            });

        // Prefabs stays inactive, so the passer templates and the inventory icon built under it
        // get no Awake, Start or Update, and Show does not list them.
        GameObject prefabs = Obj("Prefabs", null, false);
        var library = Add<PasserLibManager>(Obj("PasserLibrary"), "PasserLibrary", ScriptableObject.CreateInstance<PasserScriptableLibrary>());
        AudioClip correct = Clip("jingle-correct", 1), wrong = Clip("jingle-wrong", 1);
        // One PasserData per passer, at the same index p that becomes the Passer's passerID.
        library.PasserLibrary.PasserLibrary = new PasserData[passerNames.Length];
        for (int p = 0; p < passerNames.Length; p++)
        {
            int[] ids = { 3 * p, 3 * p + 1, 3 * p + 2 };
            GameObject root = Obj("Passer-" + passerNames[p], prefabs.transform);
            var passer = root.AddComponent<Passer>();
            // Item slots start inactive, each with an Image whose sprite bears the item's name.
            GameObject[] slots = ids.Select(id => Obj(itemNames[id], root.transform, false)).ToArray();
            foreach (GameObject slot in slots) slot.AddComponent<Image>().sprite = new Sprite { name = slot.name };
            Add<testKena>(Obj("DropArea", root.transform), "_passer", passer);
            GameObject speech = Texted("Speech", root);
            speech.SetActive(false);
            Add<TextBubbleBehavior>(speech, "mainAnim", speech.AddComponent<Animator>());
            Set(passer, "passerID", p, "allEquippedItems", slots, "passerLibrary", library, "speechText", speech.GetComponent<Text>(),
                "speechObject", speech, "speechAnim", speech.GetComponent<Animator>(), "correctJingle", correct, "wrongJingle", wrong);
            library.PasserLibrary.PasserLibrary[p] = new PasserData
            {
                name = passerNames[p], baseSprite = new Sprite { name = passerNames[p] }, equippableItemID = ids, basePrefab = root,
                trueResponse = new[] { "Thank you!", "That's mine!" }, falseResponse = new[] { "That isn't mine.", "Never seen it." },
            };
        }

        GameObject nextWave = Obj("NextWaveButton", null, false);
        GameObject passers = Obj("Passers");
        PasserParent = passers.transform;
        GameObject maid = Obj("Maid");
        GameObject lights = Obj("Lights");
        lights.AddComponent<ParticleSystem>().Play();
        var passerManager = Add<PasserManager>(Obj("PasserManager"), "dayStart", 0, "characterSpawnParent", PasserParent, "passerLibrary", library,
            "equippedWaitTimer", 5f, "gameAudioLoader", gameAudio, "passerCanvAnim", passers.AddComponent<Animator>(), "hourglass", hourglass,
            "inventoryManager", Inventory(prefabs.transform), "lightsParticle", lights.GetComponent<ParticleSystem>(), "maidAnim", maid.AddComponent<Animator>(),
            "dialogSystem", dialog, "scoreSystem", score, "nextWaveButton", nextWave, "dayCounter", Obj("Day").AddComponent<Text>());

        // Eight waves, one a night: the first has a set passer, then passers drawn at random; passer 4 is banned.
        WaveEntry[] waves = Enumerable.Range(0, 8).Select(i => new WaveEntry
        {
            setPasserList = i == 0 ? new[] { new WavePasserEntry { passerID = 0, equippedItemIndex = new[] { 0, 1, 2 } } } : new WavePasserEntry[0],
            randomPasserQty = i == 0 ? 1 : 2, missingMin = 1, missingMax = 2, equipMin = 1, equipMax = 3,
        }).ToArray();
        // Wave 0 adds one random passer to the set one, and each later wave draws two; every wave
        // allows 1 to 2 missing and 1 to 3 equipped items.
        var waveManager = Add<WaveManager>(Obj("WaveManager"), "waveEntryQueue", waves, "banList", new List<int> { 4 }, "passerManager", passerManager,
            "nextWeekScene", "Credits", "nextWaveButton", nextWave);
        var debug = Add<Peldador_DebugScript>(Obj("Debug"), "passerManager", passerManager, "waveManager", waveManager);
        ButtonSounds sounds = Obj("ButtonSounds").AddComponent<ButtonSounds>();
        AudioClip blip = Clip("blip", 0.2f);

        Button("start", () => waveManager.StartWave(0));
        // Registered directly rather than through Button, so the shown object is the inactive
        // NextWaveButton and a click is refused until it is activated; continue works the same way
        // with DialogContinue.
        Buttons["next"] = (nextWave, () => { sounds.PlayBlip(blip); waveManager.EndWave(); });
        Buttons["continue"] = (next, dialog.Continue);
        Button("debug-correct", debug.TriggerCorrect);
        Button("debug-skip", debug.TriggerWaveEarly);
    }

    static ManagerInventory Inventory(Transform prefabs)
    {
        var items = ScriptableObject.CreateInstance<ItemInventoryScriptable>();
        items.ItemLibrary = itemNames.Select(n => new ItemObj { itemName = n, itemSprite = new Sprite { name = n }, iconSize = 32 }).ToArray();
        var library = Add<ItemLibrary>(Obj("ItemLibrary"), "itemScriptableLibrary", items);

        // The icon has the Image and CanvasGroup that Program.Describe reads; it is active itself,
        // but inactive in the hierarchy under an inactive parent.
        GameObject icon = Obj("Icon", prefabs);
        icon.AddComponent<Image>();
        icon.AddComponent<CanvasGroup>();
        icon.AddComponent<DragObjek>().itemInventory = library;

        // Each call replaces Scenes.Tray, so Program.Drag drops on the last tray built.
        Tray = Obj("Tray");
        Tray.AddComponent<DropO>();
        // The limits are children of the tray, so (20, 10) and (480, 100) are local to it.
        GameObject min = Obj("MinLimit", Tray.transform), max = Obj("MaxLimit", Tray.transform);
        min.transform.localPosition = new Vector3(20, 10, 0);
        max.transform.localPosition = new Vector3(480, 100, 0);
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Canvas>().scaleFactor = 2;
        var inventory = Add<ManagerInventory>(Obj("Inventory"), "_spawnBarang", icon, "_tempatSpawn", Tray, "_itemLibrary", library,
            "minLimit", min.transform, "maxLimit", max.transform);
        inventory.CanvasYangDipake = canvas.GetComponent<Canvas>();
        inventory.jumlahBarangMuncul = 3;
        return inventory;
    }

    static void Audio()
    {
        GameObject go = Obj("MasterAudio");
        AudioSource[] music = { Obj("Music0", go.transform).AddComponent<AudioSource>(), Obj("Music1", go.transform).AddComponent<AudioSource>() };
        Add<MasterAudio>(go, "musicSource", music, "sfxSource", Obj("SFX", go.transform).AddComponent<AudioSource>(),
            "volChangeSpeed", 0.1f, "volChangeInterval", 0.05f);
    }

    static MainMenu Menu() => Add<MainMenu>(Obj("MainMenu"), "transitionPanel", Obj("TransitionPanel", null, false));

    /// <summary>
    /// Each button gets a new active root object, shown unless something deactivates it; a second
    /// button with the same name replaces the first's table entry.
    /// </summary>
    static void Button(string name, Action press) => Buttons[name] = (Obj("Button-" + name), press);

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the scene's root; inactive objects have activeSelf
        // false from creation.
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static GameObject Texted(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent.transform);
        go.AddComponent<Text>();
        return go;
    }

    /// <summary>
    /// Mono at 44100 Hz, with seconds cut to whole samples: a 0.2 s blip is 8820 samples, whose
    /// length comes back as 0.2 s.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static T Add<T>(GameObject go, params object[] fields) where T : Component => Set(go.AddComponent<T>(), fields);

    /// <summary>Sets serialized fields by name, as the engine's scene loader would.</summary>
    static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Fields come in name and value pairs, and several inputs throw. An odd count throws
            // IndexOutOfRangeException on the missing value. An unknown name makes GetField return
            // null and throws NullReferenceException. A value of the wrong type throws
            // ArgumentException. Private fields declared on a base class are not found on the
            // derived type.
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
        return target;
    }
}
