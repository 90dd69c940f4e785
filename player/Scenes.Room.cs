using System;
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void GameRoom()
    {
        Add<GameRoomRoot>("GameRoomRoot");
        Common();
        var canvas = Obj("Canvas");
        Add<MapTopPanel>("MapTopPanel", canvas.transform);
        var room = Comp<GameRoomManager>("GameRoomManager", canvas.transform);
        room.rootForBackground = Obj("rootForBackground", room.transform);
        room.rootForForeground = Obj("rootForForeground", room.transform);
        var ring = Obj("GameRoomPoints", room.transform);
        room.gameRoomPoints = Enumerable.Range(0, 20).Select(i =>
        {
            var point = Comp<GameRoomPoint>("GameRoomPoint" + i, ring.transform);
            double a = 2 * Math.PI * i / 20;
            point.id = i;
            point.position = point.transform;
            point.transform.localPosition = new Vector3((float)(600 * Math.Sin(a)), (float)(-200 * Math.Cos(a)), 0);
            point.scale = i == 0 ? 1f : 0.7f;
            point.alpha = i == 0 ? 1f : 0.6f;
            return point;
        }).ToArray();
        var bar = Comp<GameRoomProgressBar>("GameRoomProgressBar", room.transform);
        bar.progressBarSlots = Enumerable.Range(1, 20).Select(i =>
        {
            var slot = Comp<ProgressBarSlot>("ProgressBarSlot" + i, bar.transform);
            slot.crystals = Enumerable.Range(1, 3).Select(c => Add<Image>("Crystal" + c, slot.transform)).ToArray();
            slot.rootForTooltip = (RectTransform)bar.transform;
            slot.CanvasRect = (RectTransform)canvas.transform;
            return slot;
        }).ToList();
        bar.toolTip = Add<PanelToolTip>("toolTip", bar.transform);
        foreach (var slot in bar.progressBarSlots) Fill(slot).toolTip = bar.toolTip;
        bar.bonusButton = Btn(bar.transform, room, "bonusClick");
        room.progressBar = Fill(bar);
        room.prevButton = Btn(room.transform, room, "prev").gameObject;
        room.nextButton = Btn(room.transform, room, "next").gameObject;
        Btn(room.transform, room, "startLevel");
        Btn(room.transform, room, "LoadSceneMap");
        room.ButtonFight = Btn(room.transform, room, "bossFightClick").gameObject;
        var altar = Comp<Altar>("Altar", room.transform, false);
        altar.fires = Enumerable.Range(1, 2).Select(i => Comp<ParticleSystem>("Fire" + i, altar.transform)).ToList();
        var pharaoh = Fill(Comp<PharaohModel>("Pharaoh", altar.transform));
        foreach (var r in new Renderer[] { pharaoh.EliteD_Pants, pharaoh.Scarf, pharaoh.Cloak, pharaoh.Posoh })
            r.materials = Enumerable.Range(0, 4).Select(i => new Material { name = "Material" + i }).ToArray();
        altar.pharaoh = pharaoh;
        room.altar = Fill(altar);
        Fill(room);
    }

    /// <summary>A sarcophagus level button of episode <paramref name="episode"/>, as GameRoomManager creates 20 of them.</summary>
    static GameObject LevelButton(int episode)
    {
        var button = Template("LevelButton" + episode).AddComponent<LevelButton>();
        button.gameObject.AddComponent<Image>();
        foreach (var name in new[] { "uIDissolveLock", "uIDissolveBack" })
        {
            var dissolve = Obj(name, button.transform);
            dissolve.AddComponent<Image>();
            Set(button, name, dissolve.AddComponent<UIDissolve>());
        }
        button.gems = Enumerable.Range(1, 3).Select(i => Obj("Gem" + i, button.transform)).ToList();
        return Fill(button).gameObject;
    }

    /// <summary>A booster's model as the booster panel and the BoosterUnlocked window show it.</summary>
    static GameObject BoosterModel(string booster)
    {
        var model = Template(booster).AddComponent<BoosterModel>();
        model.points = Enumerable.Range(1, 3).Select(i => Obj("Point" + i, model.transform).transform).ToArray();
        for (int level = 1; level <= 3; level++)
            Set(model, "level" + level, new List<GameObject> { Obj("Level" + level, model.transform, false) });
        return Fill(model).gameObject;
    }

    static IEnumerable<GameObject> RoomObjects() =>
        Enumerable.Range(1, 5).Select(LevelButton).Concat(Boosters.Select(BoosterModel));

    static IEnumerable<GameObject> RoomWindows()
    {
        var unlocked = Window<BoosterUnlocked>("BoosterUnlocked", "GoToMap", "onClickExitButton");
        return new[] { unlocked };
    }

    static void Comics()
    {
        Add<ComicsContextRoot>("ComicsContextRoot");
        Common();
        var canvas = Obj("Canvas");
        var root = Comp<ComicsRoot>("ComicsRoot", canvas.transform);
        root.gameObject.AddComponent<Image>();
        root.rootForComics = Obj("rootForComics", root.transform);
        Btn(root.transform, root, "skip");
        Fill(root);
    }

    /// <summary>Comic <paramref name="id"/>: four frames that fade in one after the other.</summary>
    static GameObject ComicsPrefab(int id)
    {
        var comics = Template<ComicsManager>("Comics" + id);
        for (int frame = 1; frame <= 4; frame++)
        {
            var f = Comp<ComicsFrame>("Frame" + frame, comics.transform);
            f.ComicsID = id;
            f.FrameID = frame;
            f.duration = 1;
            f.delay = 0.5f;
            f.canvas = f.gameObject.AddComponent<CanvasGroup>();
            comics.comicsFrame.Add(Fill(f));
        }
        return comics.gameObject;
    }

    static void Credits()
    {
        Add<ComicsContextRoot>("ComicsContextRoot");
        Common();
        var canvas = Obj("Canvas");
        var credits = Comp<Credits>("Credits", canvas.transform);
        credits.gameObject.AddComponent<Image>();
        Btn(credits.transform, credits, "OnButton");
        Fill(credits);
    }
}
