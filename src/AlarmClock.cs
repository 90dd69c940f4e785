/*
 * A board piece that counts down by one after each valid move the board reports and shows the
 * count in a text field. When it is destroyed, it also clears neighbouring pieces that are flagged
 * for neighbour destruction. It subscribes to the board's move-complete event during init and
 * unsubscribes in dispose, which runs from OnDestroy.
 */
using UnityEngine;
using TMPro;


public class AlarmClock : BaseGemObject
{
    public TMP_Text AlarmText;
    public int _AlarmTimer = 5;

    public override void init(int Row, int Col, string Color = null, string Type = null)
    {
        // base.init must run first, because it creates settingAnimation, fetches the board and
        // resets canDestroyMarker to false and ObjectScore to 20. The assignments below then
        // override those defaults.
        base.init(Row, Col, Color,Type);

        canDestroyMarker = true;

        row = Row;
        col = Col;

        color = Color;

        ObjectScore = 150;
        this.Type = "AlarmClock";
        canMove = true;
        canSwap = true;
        canMatch = true;
        collectForBooster = true;
        SetImage();
        soundDestroyedName = SoundManager.SOUND_EXSPLOTION_DYNAMIC_BLOCKER;

        // This listener is released in dispose; without that, the board would keep calling a
        // destroyed piece.
        _board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
        SetSettingsAnimation();

    }

    public override string TextureName
    {
        get { return "AlarmClock" + color; }
    }

    public int AlarmTimer
    {
        get { return _AlarmTimer; }
        set
        {
            _AlarmTimer = value;
            if (AlarmText)
            {
                AlarmText.text = _AlarmTimer.ToString();
            }
        }
    }

    public override void setData(object data)
    {
        if (data != null)
        {
            // int.Parse throws on non-numeric data, and null data leaves the current timer
            // unchanged.
            AlarmTimer = int.Parse(data.ToString());
        }
    }

    private void onValidMoveComplete(GameEvent Event)
    {
        // A move completed while the limit manager's Step is 0 is not counted.
        if (_board._limitManager.Step == 0)
        {
            return;
        }

        AlarmTimer -= 1;
    }

    public override void SetSettingsAnimation()
    {
        base.SetSettingsAnimation();
        settingAnimation.PrefabName = "AnimationBaseAlarmClock";
        settingAnimation.AtlasName = "AlarmClock";
        settingAnimation.StartIndex = 17;
        settingAnimation.EndIndex = 24;
        settingAnimation.layer = 0;
    }

    public override SettingsAnimation getSettingAnimation()
    {
        // These are rebuilt on each call, so a later ChangeColor is picked up; a color "Red" gives
        // "AlarmClockRed" and prefix "AlarmClockRed_".
        settingAnimation.AnimationName = "AlarmClock" + color;
        settingAnimation.Prefix = "AlarmClock" + color + "_";
        return base.getSettingAnimation();
    }

    public override void Destroyed()
    {
        DeleteBlocker();
        base.Destroyed();
    }

    public override void dispose()
    {
        _board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
        base.dispose();
    }
    
}
