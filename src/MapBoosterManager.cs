/*
 * Owns the map's booster buttons. init loads the MapUI atlas, then initialises each button with
 * this manager. The buttons use the manager to write the information text, switch the bottom-panel
 * buttons and register themselves as the selection. upgrade forwards to the selected button and
 * then sends the upgrade-click event.
 */
using Adic;
using System.Collections.Generic;
using TMPro;
using UnityEngine;


public class MapBoosterManager : MonoBehaviour
{
    [Inject]
    private SpriteAtlasCollection spriteCollection;

    public List<MapBoosterButton> mapBoosterButtons;
    public TMP_Text textInformation;
    public GameObject ButtonUpgrade;
    public GameObject ButtonContinue;

    public MapBoosterButton SelectedBoosterButton;

    public MapBottomPanel mapBottomPanel;

    private void Awake()
    {
        this.Inject();
    }
    public void init()
    {
        // The atlas must be loaded before the buttons' init, because each button's updateSprite
        // reads it.
        spriteCollection.checkAtlas("MapUI", "Materials/MapUI");
        foreach (MapBoosterButton mapBoosterButton in mapBoosterButtons)
        {
            BoosterUserData saveBoosterData = Singleton<GameManager>.Instance.User.UserActviveBoosters[mapBoosterButton.boosterName];
            mapBoosterButton.init(this);
        }
    }

    public void upgrade()
    {
        // Unity's object test means nothing happens until a button has been selected, or after
        // that button was destroyed.
        if (SelectedBoosterButton)
        {
            SelectedBoosterButton.upgrade();
            // The event is sent even when the button's upgrade returned early because it was
            // locked, short of money or busy.
            Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.CLICK_BOOSTER_BUTTON_UPGRADE, false, null);
        }
    }

    public void text(string text)
    {
        textInformation.text = text;
    }

    /// <summary>
    /// Linear search that returns the first button with a matching boosterName, or null when none
    /// matches.
    /// </summary>
    public MapBoosterButton getBoosterButton(string name)
    {
       foreach(MapBoosterButton button in mapBoosterButtons)
        {
            if (button.boosterName == name)
            {
                return button;
            }
        }
        return null;
    }
}
