/*
 * Holds what every booster shares: the type names, its level, the board it acts on, and the steps
 * around using one. show builds the booster's view from the factory and stores its BoosterModel.
 * The BoosterUsed overrides in subclasses then call Attack on that model, so show has to run
 * before a booster is used. BoosterUsed clears the selection masks, sends BOOSTER_USED and drops
 * the panel's reference to the selected booster. Subclasses run their effect after that and end
 * with BoosterUsedComplete. getBoosterUnlocked is a static table from game level to the booster it
 * unlocks.
 */
using UnityEngine;
public class BaseBooster : EventDispatcher
{
    /// <summary>
    /// Set by show and null until then; the BoosterUsed overrides in subclasses call into it.
    /// </summary>
    protected BoosterModel model;

    public const string BOOSTER_YELLOW_RA = "BoosterYellowRa";
    public const string BOOSTER_GRAY_GOR = "BoosterGrayGor";
    public const string BOOSTER_BLUE_OSIRIS = "BoosterBlueOsiris";
    public const string BOOSTER_RED_TOT = "BoosterRedTot";
    public const string BOOSTER_GREEN_HATHOR = "BoosterGreenHathor";
    public const string BOOSTER_PURPLE_ANUBIS = "BoosterPurpleAnubis";
    public const string BOOSTER_ORANGE_ISIDA = "BoosterOrangeIsida";

    /// <summary>
    /// Also used as the factory object name in show and as part of the sound names in soundAttack
    /// and show.
    /// </summary>
    public string BoosterType;
    /// <summary>
    /// Gem highlighted by SelectBoosterHint; UnselectedBooster resets it to null.
    /// </summary>
    public BaseGemObject SelectedGem;

    /// <summary>
    /// Starting cell for the chain in BoosterGrayGor; not read in this class.
    /// </summary>
    public BaseGemObject MainGem;

    public Board _board;
    /// <summary>
    /// Expected to be 1, 2 or 3; getCollectCount and the subclasses' level tables fall back to a
    /// default for anything else.
    /// </summary>
    public int level;
    public string color;
    public bool auto;

    public BaseBooster()
    {
        // The board is captured once at construction, while several methods below read the board
        // afresh from GameManager each time.
        _board = Singleton<GameManager>.Instance.board;
    }

    /// <summary>
    /// Levels 1, 2 and 3 give 8, 10 and 12; any other level gives -1.
    /// </summary>
    public int getCollectCount()
    {
        if (level == 1)
            return 8;
        else if (level == 2)
            return 10;
        else if (level == 3)
            return 12;

        return -1;
    }

    /// <summary>
    /// Each booster type appears at three game levels, with the first argument stepping 1, 2, 3.
    /// For example, game level 23 gives (2, BoosterGrayGor). Every level not listed returns null.
    /// </summary>
    public static BoosterUnlockedData getBoosterUnlocked(int level)
    {
        switch (level)
        {
            case 6:
                return new BoosterUnlockedData(1, BOOSTER_GRAY_GOR);
            case 8:
                return new BoosterUnlockedData(1, BOOSTER_RED_TOT);
            case 10:
                return new BoosterUnlockedData(1, BOOSTER_ORANGE_ISIDA);
            case 12:
                return new BoosterUnlockedData(1, BOOSTER_YELLOW_RA);
            case 14:
                return new BoosterUnlockedData(1, BOOSTER_GREEN_HATHOR);
            case 16:
                return new BoosterUnlockedData(1, BOOSTER_PURPLE_ANUBIS);
            case 18:
                return new BoosterUnlockedData(1, BOOSTER_BLUE_OSIRIS);
            case 23:
                return new BoosterUnlockedData(2, BOOSTER_GRAY_GOR);
            case 25:
                return new BoosterUnlockedData(2, BOOSTER_RED_TOT);
            case 28:
                return new BoosterUnlockedData(2, BOOSTER_ORANGE_ISIDA);
            case 33:
                return new BoosterUnlockedData(2, BOOSTER_YELLOW_RA);
            case 35:
                return new BoosterUnlockedData(2, BOOSTER_GREEN_HATHOR);
            case 41:
                return new BoosterUnlockedData(2, BOOSTER_PURPLE_ANUBIS);
            case 45:
                return new BoosterUnlockedData(2, BOOSTER_BLUE_OSIRIS);
            case 48:
                return new BoosterUnlockedData(3, BOOSTER_GRAY_GOR);
            case 52:
                return new BoosterUnlockedData(3, BOOSTER_RED_TOT);
            case 59:
                return new BoosterUnlockedData(3, BOOSTER_ORANGE_ISIDA);
            case 64:
                return new BoosterUnlockedData(3, BOOSTER_YELLOW_RA);
            case 68:
                return new BoosterUnlockedData(3, BOOSTER_GREEN_HATHOR);
            case 72:
                return new BoosterUnlockedData(3, BOOSTER_PURPLE_ANUBIS);
            case 75:
                return new BoosterUnlockedData(3, BOOSTER_BLUE_OSIRIS);
        }
        return null;
    }


    public virtual string TextureName()
    {
        return this.BoosterType;
    }


    public virtual void BoosterUsed()
    {
        // Masks and SelectedGem are cleared before BOOSTER_USED is dispatched.
        UnselectedBooster();
        Singleton<GameManager>.Instance.board.eventDispatcher.dispatchEventWith(GameEvents.BOOSTER_USED, false);

         RemoveReference();
    }
    /// <summary>
    /// Overridable so a subtype can release more references; the base version only clears the
    /// panel's selected booster.
    /// </summary>
    public virtual void RemoveReference()
	{
         this._board.PanelBoosters.selectedBooster = null;
    }


    /// <summary>
    /// Sends BOOSTER_USED_COMPLETE 0.3 seconds later through the game's juggler rather than at
    /// once; subclasses call this from their own delayed callbacks.
    /// </summary>
    public void BoosterUsedComplete()
    {
        Singleton<GameManager>.Instance.juggler.delayCall(delegate
        {
            Singleton<GameManager>.Instance.board.eventDispatcher.dispatchEventWith(GameEvents.BOOSTER_USED_COMPLETE, false);
        }, 0.3f);
    }

    public void soundAttack()
    {
        // For example, BoosterGrayGor plays "soundBoosterGrayGorActivation".
        Singleton<GameManager>.Instance._soundManager.playSound("sound" + BoosterType + "Activation");
    }

    /// <summary>
    /// Empty by default; boosters that let the player pick a gem override it.
    /// </summary>
    public virtual void SelectBoosterHint(BaseGemObject gem) { }

    public virtual void UnselectedBooster()
    {
        // Walks the level's height by width area, row index first, and removes every object's
        // mask; cells with no element or no object are skipped.
        GridElement[,] oArray = Singleton<GameManager>.Instance.board.gemArray;
        int width = Singleton<GameManager>.Instance.CurrentLevel().GetGridWidth();
        int height = Singleton<GameManager>.Instance.CurrentLevel().GetGridHeigth();
        this.SelectedGem = null;
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                if (oArray[i, j] != null && oArray[i, j].baseObject != null)
                {                    
                    oArray[i, j].baseObject.DestroyMask();
                }
            }
        }
    }
    public virtual void show()
    {
        // If the factory returns null for this BoosterType, nothing is shown and model stays
        // unset.
        GameObject go = _board.factory.CreateObject(BoosterType, null);
        if (go != null)
        {
            // The model is initialised with the user's stored level for this type, not with the
            // level field.
            int boosterLevel = Singleton<GameManager>.Instance.User.GetLevelBooster(BoosterType);
            model = go.GetComponent<BoosterModel>();
            model.init(boosterLevel);
            _board.PanelBoosters.ShowSelectedBooster(go);
            Singleton<GameManager>.Instance._soundManager.playSound("sound" + BoosterType + "Appeared");
        }
    }

}
