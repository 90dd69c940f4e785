using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>Per statue: the player level that unlocks each of its three stages (BaseBooster.getBoosterUnlocked), and their prices.</summary>
    static readonly Dictionary<string, int[]> StatueLevels = new Dictionary<string, int[]>
    {
        { "BoosterGrayGor", new[] { 6, 23, 48 } }, { "BoosterRedTot", new[] { 8, 25, 52 } },
        { "BoosterOrangeIsida", new[] { 10, 28, 59 } }, { "BoosterYellowRa", new[] { 12, 33, 64 } },
        { "BoosterGreenHathor", new[] { 14, 35, 68 } }, { "BoosterPurpleAnubis", new[] { 16, 41, 72 } },
        { "BoosterBlueOsiris", new[] { 18, 45, 75 } },
    };
    static readonly int[] StatuePrices = { 50, 150, 300 };

    static void Map()
    {
        Add<MapContextRoot>("MapContextRoot");
        Common();
        var canvas = Obj("Canvas");
        var bottom = Comp<MapBottomPanel>("MapBottomPanel", canvas.transform);
        Btn(bottom.transform, bottom, "onClickShowShop");
        Btn(bottom.transform, bottom, "Quit");
        bottom.buttonContinue = Btn(bottom.transform, bottom, "onContinue").gameObject;
        var top = Add<MapTopPanel>("MapTopPanel", canvas.transform);
        Btn(top.transform, top, "CheatButton");

        var map = Comp<Map>("Map", canvas.transform);
        map.gameObject.AddComponent<Image>();
        map.mapBottomPanel = bottom;
        map.rootForTutorial = Obj("rootForTutorial", canvas.transform);
        map.blockRaycast = Obj("blockRaycast", canvas.transform, false);
        map.blockRaycast.AddComponent<Image>();
        map.episodeButtons = Enumerable.Range(1, 5).Select(e =>
        {
            var button = Comp<EpisodeButton>("Pyramid" + e, map.transform);
            button.episodeID = e;
            button.gameObject.AddComponent<Image>();
            Fill(button.gameObject.AddComponent<ButtonSound>()).m_OnClick.AddPersistentListener(button, "click");
            button.waypointImage = Enumerable.Range(1, 3).Select(i => Add<Image>("Waypoint" + i, button.transform, false)).ToList();
            button.close = Obj("close", button.transform);
            button.close.AddComponent<Image>();
            button.close.AddComponent<UIDissolve>();
            button.toolTip = Add<PanelToolTip>("toolTip", button.transform);
            button.toolTipRoot = (RectTransform)canvas.transform;
            button.CanvasRect = (RectTransform)canvas.transform;
            return Fill(button);
        }).ToList();

        var statues = Comp<MapBoosterManager>("MapBoosterManager", canvas.transform);
        statues.mapBottomPanel = bottom;
        statues.mapBoosterButtons = StatueLevels.Select(s =>
        {
            var statue = Comp<MapBoosterButton>(s.Key, statues.transform);
            statue.gameObject.AddComponent<Image>();
            statue.boosterName = s.Key;
            statue.upgadeLevel = Enumerable.Range(0, 3).Select(i => new DataUpgradeLevel { unlockedLevel = s.Value[i], upgradeLevel = i + 1, price = StatuePrices[i] }).ToList();
            statue.ScaffoldingBack = Enumerable.Range(1, 2).Select(i => Add<Image>("Scaffolding" + i, statue.transform, false)).ToList();
            return Fill(statue);
        }).ToList();
        Fill(statues);
        map.mapBoosterManager = statues;
        bottom.buttonRestore = Btn(bottom.transform, statues, "upgrade").gameObject;
        Fill(bottom);
        Fill(map);
    }

    /// <summary>The map tutorials: each step points at the object it names and goes on by its button, a statue click or an upgrade.</summary>
    static GameObject TutorialMap(int id, params (string button, bool click, bool upgrade)[] steps)
    {
        var tutorial = Template<TutorialMap>("TutorialMap" + id);
        for (int i = 0; i < steps.Length; i++)
        {
            var step = Comp<TutorialStepMap>("Step" + i, tutorial.transform, false);
            step.TutorialID = id;
            step.TutorialStep = i;
            step.button = steps[i].button;
            step.EventMapBoosterClick = steps[i].click;
            step.EventMapBoosterUpgrade = steps[i].upgrade;
            step.mask = Add<MaskGameObject>("mask", step.transform);
            step.mask.gameObject.AddComponent<Image>();
            if (string.IsNullOrEmpty(step.button)) Btn(step.transform, step, "NextStep");
            tutorial.steps.Add(Fill(step));
        }
        return tutorial.gameObject;
    }

    static IEnumerable<GameObject> MapObjects() => new[]
    {
        TutorialMap(1, ("", false, false), ("Pyramid1", false, false)),
        TutorialMap(2, ("BoosterGrayGor", true, false), ("upgrade", false, true)),
        TutorialMap(3, ("", false, false), ("BoosterGrayGor", true, false), ("upgrade", false, true)),
    };

    static IEnumerable<GameObject> MapWindows()
    {
        var cheat = Window<CheatPanel>("CheatPanel", "changeLevelNumber", "changeUserEpisode", "changeUserBalance", "openTestWindow", "OnDeactivated");
        var test = Window<TestWindow>("TestWindow", "show", "showBooster", "OnDeactivated");
        foreach (var list in test.GetComponentsInChildren<TMPro.TMP_Dropdown>())
            list.captionText = Add<TMPro.TextMeshProUGUI>("captionText", list.transform);
        return new[] { cheat, test };
    }
}
