/*
 * Builds each scene in code: Register maps each scene name to a builder in Engine.Scenes, and
 * Start loads "Main", whose builder adds only LoadSceneMain. A builder adds the scene's named
 * objects and scripts, sets the references the scripts need, and binds buttons and sliders to
 * handler methods by name. Load and Menu also call Common, which makes a shared service only when
 * no active object of that name is found, placing it under GameManager when Load passes that
 * transform. The factories' template lists join this file's windows to those from MapWindows,
 * RoomWindows and InGameWindows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The scenes the scripts load, built as the Unity scenes would hold them: the context root, the
/// objects the scripts look up or bind by name, each scene's main scripts with their Inspector
/// references, buttons wired to their handlers, and the factories' prefab templates.
/// </summary>
public static partial class Scenes
{
    public const string First = "Main";

    public static void Register()
    {
        Engine.Scenes[First] = () => Add<LoadSceneMain>("LoadSceneMain");
        Engine.Scenes["Preloader"] = Preloader;
        Engine.Scenes["Load"] = Load;
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["Map"] = Map;
        Engine.Scenes["GameRoom"] = GameRoom;
        Engine.Scenes["InGame"] = InGame;
        Engine.Scenes["Comics"] = Comics;
        Engine.Scenes["Credits"] = Credits;
    }

    /// <summary>Starts the game: builds the first scene.</summary>
    public static void Start()
    {
        // Register has to run first, so that "Main" already maps to its builder when
        // Engine.LoadScene asks for it.
        Register();
        Engine.LoadScene(First);
    }

    static void Preloader()
    {
        var canvas = Add<CanvasLoader>("Canvas");
        var splash = Add<SplashScreenManager>("SplashScreen", canvas.transform);
        splash.back = splash.gameObject.AddComponent<Image>();
    }

    /// <summary>
    /// GameManager lives here and survives scene loads, and so do the services under it that keep
    /// running across scenes (saves, the window factory, sound, the window queue): every scene
    /// finds them by name.
    /// </summary>
    static void Load()
    {
        Add<LoadContextRoot>("LoadContextRoot");
        var manager = Obj("GameManager");
        manager.AddComponent<SingletonGameObject>();
        var game = Fill(manager.AddComponent<GameManager>());
        // The saver is created here as GameSave under GameManager before Common runs, so Common's
        // name check finds it and adds no second GameSave.
        game.saver = Add<SaveState>("GameSave", manager.transform);
        // Passing GameManager's transform makes Common put the factory, SoundManager and
        // PopUpManager under it, and turns PersistentTemplates on while the factory's templates
        // are built.
        Common(manager.transform);
        var canvas = Obj("Canvas");
        var load = Comp<LoadScene>("LoadScene", canvas.transform);
        var play = Obj("PlayButton", load.transform, false);
        play.AddComponent<Image>();
        // The handler is named by a string, as the Inspector would store it, so the name must
        // match a method of LoadScene.
        play.AddComponent<Button>().onClick.AddPersistentListener(load, "OnPressPlay");
        load.PlayButton = play;
        Fill(load);
    }

    static void Menu()
    {
        Add<MenuContextRoot>("MenuContextRoot");
        // With no parent, any service missing at this point is made at the scene root and
        // PersistentTemplates stays off; services that Load already made are found by name and not
        // made again.
        Common();
        var canvas = Obj("Canvas");
        Obj("UI", canvas.transform);
        var menu = Comp<MenuBottomPanel>("MenuBottomPanel", canvas.transform);
        // Each Btn call binds a button under the panel to the named MenuBottomPanel method, and
        // its object goes into the matching field; ChangePlayer is bound but kept in no field.
        menu.StartButton = Btn(menu.transform, menu, "StartMap").gameObject;
        menu.TipstButton = Btn(menu.transform, menu, "Tips").gameObject;
        menu.StatisticstButton = Btn(menu.transform, menu, "Highscore").gameObject;
        menu.OptionstButton = Btn(menu.transform, menu, "Options").gameObject;
        menu.ExitButton = Btn(menu.transform, menu, "Exit").gameObject;
        Btn(menu.transform, menu, "ChangePlayer");
        Fill(menu);
    }

    /// <summary>The services every scene binds by name, with their prefab lists; the persistent ones are made once, under <paramref name="persistent"/>.</summary>
    static void Common(Transform persistent = null)
    {
        // GameObject.Find looks the service up by name and sees only active objects in the loaded
        // scenes.
        if (GameObject.Find("FactoryPopup") == null)
        {
            var factory = Add<FactoryPanel>("FactoryPopup", persistent);
            // The flag is true only when a parent was given, and only while the four template
            // lists are built; it is off again before Gems runs for FactoryGameObject.
            PersistentTemplates = persistent != null;
            factory.prefabs = Windows();
            factory.objects = Objects();
            factory.prefabAnimation = Animations();
            // Range(1, 5) yields 1 to 5, which gives five Spine templates, Splash1 to Splash5; the
            // matching soundSplash names are added below.
            factory.prefabSpineAnimation = Enumerable.Range(1, 5).Select(i => Template<Spine.Unity.SkeletonAnimation>("Splash" + i).gameObject).ToList();
            PersistentTemplates = false;
        }
        if (GameObject.Find("SoundManager") == null)
        {
            var sound = Obj("SoundManager", persistent);
            sound.AddComponent<AudioSource>();
            sound.AddComponent<AudioSource>();
            var manager = Fill(sound.AddComponent<SoundManager>());
            // Reads the values of SoundManager's public static string fields by reflection;
            // GetValue takes null because the fields are static.
            var names = typeof(SoundManager).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(null)).ToList();
            // For a booster key X this adds soundXActivation and soundXAppeared, so each booster
            // contributes two names.
            foreach (var booster in Boosters)
                names.AddRange(new[] { "sound" + booster + "Activation", "sound" + booster + "Appeared" });
            names.AddRange(Enumerable.Range(1, 5).Select(i => "soundSplash" + i));
            // Names that start with "sound" become sounds and names that start with "music" become
            // musics; any other name is dropped. Distinct keeps a name that appears both as a
            // field value and as a generated name only once.
            Set(manager, "sounds", names.Where(n => n.StartsWith("sound")).Distinct().Select(n => new AudioClip { name = n }).ToList());
            Set(manager, "musics", names.Where(n => n.StartsWith("music")).Distinct().Select(n => new AudioClip { name = n }).ToList());
        }
        if (GameObject.Find("PopUpManager") == null) Add<PopUpManager>("PopUpManager", persistent);
        if (GameObject.Find("GameSave") == null) Add<SaveState>("GameSave", persistent);
        // Unlike the services above, these two have no existence check, so each call of Common
        // adds a new FactoryGameObject and SpriteAtlasCollection to the scene being built.
        Add<GameObjectFactory>("FactoryGameObject").prefabBaseGemObject = Gems();
        Add<SpriteAtlasCollection>("SpriteAtlasCollection");
    }

    /// <summary>The seven boosters, one a statue on the Map.</summary>
    static IEnumerable<string> Boosters => StatueLevels.Keys;

    /// <summary>A window template with a button for each of its handlers (OnDeactivated closes it).</summary>
    static GameObject Window<T>(string name, params string[] handlers) where T : BaseWindow
    {
        var w = Template<T>(name);
        foreach (var handler in handlers)
        {
            if (handler == "OnDeactivated") Btn(w.transform, w, handler, false);
            else Btn(w.transform, w, handler);
        }
        return w.gameObject;
    }

    /// <summary>FactoryPanel.prefabs: the windows and slots made with create&lt;T&gt;(name).</summary>
    static List<GameObject> Windows()
    {
        var list = new List<GameObject>
        {
            Window<Loading>("Loading"),
            Window<PanelCreateProfile>("PanelCreateProfile", "createProfile", "onCancel"),
            Window<PanelProfiles>("PanelProfiles", "create", "delete", "ok", "OnDeactivated"),
            Window<PanelConfirmation>("PanelConfirmation", "onOk", "onCancel"),
            Window<MessageBox>("PanelMessageBox", "OKButton"),
            Window<GameModePanel>("GameMode", "setRelax", "setCasual", "setExpert", "setRelaxMode", "setCasualMode", "setExpertMode", "onOKClick"),
            Window<ExitGame>("ExitGamePanel", "ExitGameButton", "OnDeactivated"),
            Window<AchievmentsSmall>("AchievmentsSmall"),
            Window<PanelAchievments>("Achievments", "onClickAchivment", "onClickStatistics", "OnDeactivated"),
            AchievementSlot(),
            Template<StaticticsSlot>("StaticticsSlot").gameObject,
        };
        var slot = Template<ProfileSlot>("profileSlot");
        slot.gameObject.AddComponent<Image>();
        list.Add(slot.gameObject);
        list.Add(Options("Options"));
        list.Add(Options("OptionsInGame"));
        var tips = Template<Tips>("Tips");
        Btn(tips.transform, tips, "next");
        Btn(tips.transform, tips, "prev");
        Btn(tips.transform, tips, "onCredits");
        Btn(tips.transform, tips, "OnDeactivated", false);
        // Fourteen pages, Page1 to Page14, each with an id equal to its number, stored in that
        // order in tipsSlots.
        tips.tipsSlots = Enumerable.Range(1, 14).Select(i =>
        {
            var page = Add<TipsSlot>("Page" + i, tips.transform);
            page.gameObject.AddComponent<Image>();
            page.id = i;
            return page;
        }).ToArray();
        list.Add(tips.gameObject);
        // Looks up the Achievments template by object name in the list built above; First throws
        // if that entry is absent.
        var awards = list.First(g => g.name == "Achievments").GetComponent<PanelAchievments>();
        // SetParent with false keeps the root's local position, rotation and scale under the
        // statistics object.
        awards.StatisticSlotRoot.transform.SetParent(awards.statisticsGameObject.transform, false);
        awards.achivmentPoints = Enumerable.Range(1, 13).Select(i => Obj("Point" + i, awards.AwardsGameObject.transform)).ToList();
        list.AddRange(MoreWindows());
        return list;
    }

    static GameObject AchievementSlot()
    {
        var slot = Template("AchievmentSlot").AddComponent<AchivmentsSlot>();
        slot.gameObject.AddComponent<Image>();
        slot.toolTip = Add<PanelToolTip>("toolTip", slot.transform);
        return Fill(slot).gameObject;
    }

    static GameObject Options(string name)
    {
        // Runs for both Options and OptionsInGame, so both templates get the same seven buttons
        // and two slider bindings.
        var options = Template<PanelOptions>(name);
        Btn(options.transform, options, "onChangeCursor");
        Btn(options.transform, options, "onChangeFullScreen");
        Btn(options.transform, options, "setRelaxMode");
        Btn(options.transform, options, "setCasualMode");
        Btn(options.transform, options, "setExpertMode");
        Btn(options.transform, options, "onGameMode");
        Btn(options.transform, options, "onClose");
        options.sliderMusic.onValueChanged.AddPersistentListener(options, "changeVolumeMusic");
        options.sliderSound.onValueChanged.AddPersistentListener(options, "changeVolumeSound");
        return options.gameObject;
    }

    static List<GameObject> MoreWindows() => MapWindows().Concat(RoomWindows()).Concat(InGameWindows()).ToList();
    /// <summary>
    /// Range(0, 6) passes 0 to 5, so six comics templates follow the Map, GameRoom and InGame
    /// objects.
    /// </summary>
    static List<GameObject> Objects() => MapObjects().Concat(RoomObjects()).Concat(InGameObjects())
        .Concat(Enumerable.Range(0, 6).Select(ComicsPrefab)).ToList();
    static List<GameObject> Animations() => InGameAnimations().ToList();
    static List<GameObject> Gems() => GemPrefabs().ToList();
}
