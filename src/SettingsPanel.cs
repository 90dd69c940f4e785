/*
 * Sound and music toggles. The buttons ask the sound manager to switch. The panel listens for the
 * global SOUND_SWITCH and MUSIC_SWITCH events and swaps each button's on or off sprite when they
 * arrive. Listeners are added in initListener and removed in removeListener, which extend the base
 * class's own listener handling.
 */
using UnityEngine;
using UnityEngine.UI;
using Adic;

public class SettingsPanel : BaseWindow
{

    [Inject]
    private SpriteCollection spriteCollection;

    public Image settingsSound;
    public Image settingsMusic;

    public override void Awake()
    {
        base.Awake();
        MonoInjectionExtension.Inject(this);
    }

    public override void init(object[] prms)
    {
        base.init(prms);
    }

    /// <summary>
    /// The sprite is chosen from the sound manager's current state rather than from the event data,
    /// so the icon matches the state at the moment the event arrives.
    /// </summary>
    public void selectTextureSound(GameEvent ev)
    {

        // Makes sure the "UIWindow" atlas is loaded before getAtlas reads it.
        spriteCollection.checkAtlas("UIWindow", "Materials/UIWindow");

        if (Singleton<GameManager>.Instance._soundManager.IsPlaySound)
        {
            settingsSound.sprite = spriteCollection.getAtlas("UIWindow").getTexture("ButtonSound");
        }
        else
        {
            settingsSound.sprite = spriteCollection.getAtlas("UIWindow").getTexture("ButtonSoundOff");
        }

    }
    public void selectTextureMusic(GameEvent ev)
    {
        if (Singleton<GameManager>.Instance._soundManager.IsPlayMusic)
        {
            settingsMusic.sprite = spriteCollection.getAtlas("UIWindow").getTexture("ButtonMusic");
        }
        else
        {
            settingsMusic.sprite = spriteCollection.getAtlas("UIWindow").getTexture("ButtonMusicOff");
        }
    }

    public override void removeListener()
    {
        base.removeListener();
        // Removal uses the same method references as initListener, so each registration is matched
        // and dropped.
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.SOUND_SWITCH, selectTextureSound);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.MUSIC_SWITCH, selectTextureMusic);
    }

    public override void initListener()
    {
        base.initListener();
        Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.SOUND_SWITCH, selectTextureSound);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.MUSIC_SWITCH, selectTextureMusic);

    }
    public void switchSound()
    {
        // The icon is not set here; only the SOUND_SWITCH handler changes it.
        Singleton<GameManager>.Instance._soundManager.switchSound();
    }
    public void switchMusic()
    {
        Singleton<GameManager>.Instance._soundManager.switchMusic();
    }
}
