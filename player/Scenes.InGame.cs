using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void InGame()
    {
        Add<InGameContextRoot>("InGameContextRoot");
        Common();
        var canvas = Obj("Canvas");
        var gameUI = Add<GameUI>("GameUI", canvas.transform);
        var board = Comp<Board>("Board", canvas.transform);
        ((RectTransform)board.transform).sizeDelta = new Vector2(900, 900);
        board.LayerPrefab = Template("Layer");
        board.GameUI = gameUI.gameObject;
        board.offset = Obj("offset", canvas.transform);
        Fill(board);
        var settings = Add<SettingsButton>("SettingsButton", gameUI.transform);
        Btn(settings.transform, settings, "settingsButtonClick");
        var test = Add<BoardTestPanel>("BoardTestPanel", canvas.transform);
        Btn(test.transform, test, "win");
        Btn(test.transform, test, "fail");
        Btn(test.transform, test, "reset");
        Obj("CanvasWindow");
    }

    /// <summary>A board piece: its component, its gem image and, for a clip, a MovieClip or MovieClipLoop child.</summary>
    static GameObject Gem<T>(string name) where T : Component
    {
        var piece = Template(name);
        piece.AddComponent<Image>();
        var c = piece.AddComponent<T>();
        if (c is BaseGemObject gem) gem.imageGem = piece.GetComponent<Image>();
        if (c is BaseLayerObject) piece.AddComponent<CanvasGroup>().alpha = 0;
        if (c is UpElement up) up.clip = Clip<MovieClipLoop>("clip", piece.transform);
        if (c is CloneDynamicBlocker clone) clone.clip = Clip<MovieClip>("clip", piece.transform);
        Fill(c);
        if (c is BaseGemObject withMask) withMask.Mask.gameObject.SetActive(false);
        return piece;
    }

    /// <summary>A frame animation with a few blank frames, as the animation prefabs hold.</summary>
    static T Clip<T>(string name, Transform parent) where T : Component
    {
        var g = parent == null ? Template(name) : Obj(name, parent);
        var image = g.AddComponent<Image>();
        var c = g.AddComponent<T>();
        var frames = Enumerable.Range(1, 4).Select(i => new Sprite { name = name + i }).ToArray();
        if (c is MovieClip clip) { clip.spriteRenderer = image; clip.mTextures = frames; }
        if (c is MovieClipLoop loop) { loop.spriteRenderer = image; loop.textures = frames; }
        return Fill(c);
    }

    static IEnumerable<GameObject> GemPrefabs()
    {
        var gems = new List<GameObject>
        {
            Gem<BaseLayerObject>("BaseLayerObject"), Gem<Marker>("GrassMarker"), Gem<Liana>("Liana"), Gem<Gem>("Gem"),
            Gem<GemMatch4Col>("match_4_col"), Gem<GemMatch4Row>("match_4_row"), Gem<GemMatchL>("match_L"), Gem<GemMatchT>("match_T"),
            Gem<GemMatch5>("match_5"), Gem<InvisibleHat>("InvisibleHat"), Gem<Empty>("rbNull"), Gem<StaticBlocker>("StaticBlocker"),
            Gem<StaticBlocker>("StaticDoubleBlocker"), Gem<StaticBlocker>("StaticTripleBlocker"), Gem<DynamicBlocker>("DynamicBlocker"),
            Gem<CloneDynamicBlocker>("CloneBlocker"), Gem<BasketBlocker>("BasketLevel3"), Gem<DropElement>("DropElement"),
            Gem<AlarmClock>("AlarmClock"), Gem<UpElement>("UpElement"), Template("Empty"), Gem<Portal>("PortalIn"), Gem<Portal>("PortalOut"),
            Gem<StaticColor>("StaticColor"), Template("Collector"),
        };
        var cell = Template("GridElement").AddComponent<GridElement>();
        cell.imageGrid = cell.gameObject.AddComponent<Image>();
        var border = Template("Border").AddComponent<Border>();
        foreach (var corner in new[] { "prefabCornerInner", "prefabCornerOut" })
        {
            var image = Template(corner);
            image.AddComponent<Image>();
            Set(border, corner, image);
        }
        border.prefabBorderHorizontal = Template<BorderStick>("prefabBorderHorizontal").gameObject;
        border.prefabBorderVertical = Template<BorderStick>("prefabBorderVertical").gameObject;
        cell.BorderPrefab = Fill(border).gameObject;
        gems.Add(Fill(cell).gameObject);
        return gems;
    }

    /// <summary>A cut-out over a cell or a booster slot that passes presses on to what is under it.</summary>
    static GameObject Hollow(string name)
    {
        var hollow = Template(name);
        hollow.AddComponent<Image>();
        hollow.AddComponent<MaskGameObject>();
        return hollow;
    }

    static IEnumerable<GameObject> InGameObjects()
    {
        var goals = Template<PanelGoals>("PanelGoals");
        goals.slotPrefab = Template<GoalSlotInGame>("GoalSlot").gameObject;
        var boss = Template("PanelBoss").AddComponent<PanelBoss>();
        boss.pointForGoals = Enumerable.Range(1, 4).Select(i => Obj("PointForGoal" + i, boss.transform)).ToList();
        boss.slotPrefab = Template<GoalSlotBoss>("GoalSlotBoss").gameObject;
        boss.toolTip = Add<PanelToolTip>("toolTip", boss.transform);
        boss.pharaoh = Fill(Comp<PharaohModel>("pharaoh", boss.transform));
        foreach (var r in new Renderer[] { boss.pharaoh.EliteD_Pants, boss.pharaoh.Scarf, boss.pharaoh.Cloak, boss.pharaoh.Posoh })
            r.materials = Enumerable.Range(0, 4).Select(i => new Material { name = "Material" + i }).ToArray();
        Fill(boss);
        var bonus = Template<PanelBonus>("PanelBonus");
        Btn(bonus.transform, bonus, "back");
        Btn(bonus.transform, bonus, "reply");
        Btn(bonus.transform, bonus, "skip");
        bonus.ButtonNext = Btn(bonus.transform, bonus, "nextLevel").gameObject;
        var boosters = Template("PanelBoosters").AddComponent<BoosterPanel>();
        boosters.gameObject.AddComponent<Image>();
        boosters.points = Enumerable.Range(1, 7).Select(i => Obj("Point" + i, boosters.transform)).ToArray();
        boosters.clickSlot = Obj("clickSlot", boosters.transform, false);
        var slot = Template("BoosterSlot");
        slot.AddComponent<Image>();
        Fill(slot.AddComponent<BoosterInGameSlot>()).toolTip = boosters.toolTip = Add<PanelToolTip>("toolTip", boosters.transform);
        boosters.slotPrefab = slot;
        boosters.boosterHint = Comp<BoosterHint>("boosterHint", boosters.transform);
        boosters.boosterHint.prefabMask = Hollow("HintMask");
        Fill(boosters.boosterHint);
        Fill(boosters);
        var timer = Template("PanelTimer").AddComponent<PanelTimer>();
        timer.toolTip = Add<PanelToolTip>("toolTip", timer.transform);
        Fill(timer);
        var view = Template("TutorialView").AddComponent<TutorialView>();
        view.overlay = Comp<OverlayMask>("overlay", view.transform);
        view.overlay.prefabMask = Hollow("TutorialMask");
        Fill(view.overlay);
        Fill(view);
        var feathers = Template<FeathersIsida>("feathersright");
        var fire = Template("FireBall");
        fire.AddComponent<Image>();
        var burst = Template<ParticleChangeColor>("FireBallDestroyed");
        burst.gameObject.AddComponent<ParticleAutoDestruction>();
        return new[]
        {
            goals.gameObject, boss.gameObject, bonus.gameObject, boosters.gameObject, timer.gameObject, view.gameObject,
            Template<SelectorManager>("SelectorManager").gameObject, feathers.gameObject, fire, burst.gameObject,
        };
    }

    static IEnumerable<GameObject> InGameAnimations() =>
        new[] { "AnimationBase", "AnimationBaseHathor", "AnimationBaseTot", "MovieClipLoopLine", "AnimationBaseAlarmClock", "AnimationBaseLiana", "AnimationBaseGem" }
            .Select(n => Clip<MovieClipLoop>(n, null).gameObject)
            .Concat(new[] { Clip<MovieClip>("AnimationCloneBlockerClone", null).gameObject });

    static IEnumerable<GameObject> InGameWindows()
    {
        var win = Window<WinLevel>("WinLevel", "NextButtonClick", "Replay", "GoToMap", "GoToGameRoom");
        var winLevel = win.GetComponent<WinLevel>();
        winLevel.stars = Enumerable.Range(1, 3).Select(i => Add<PanelStar>("PanelStar" + i, winLevel.StarsGameObject.transform)).ToList();
        var popup = Template<PopUpImage>("PopUpImage");
        return new[]
        {
            win,
            Window<LevelFailed>("LevelFailed", "RetryButtonClick", "GoToMap", "GoToGameRoom"),
            Window<PanelInGameMenu>("InGameMenu", "onBackToGame", "onClickMainMenu", "onClickOptions", "onClickReplay"),
            popup.gameObject,
        };
    }
}
