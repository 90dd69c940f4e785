/*
 * Plays the game's music and sound effects, looked up by clip name from serialized clip lists.
 * Music and one-shot sounds use the first two AudioSources on this object. Pooled effects go to
 * child channels created in Awake and chosen round-robin. A per-name counter caps how many copies
 * of one effect play at once, and a coroutine frees each slot after the clip's length. init
 * replaces the 0.5 default volumes from Awake with the profile's options, and the switch methods
 * toggle music or sound and raise a global event.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Each name constant must equal the name of an AudioClip in sounds or musics, because every
    /// lookup compares it with clip.name.
    /// </summary>
    public static string SOUND_SWAP = "soundSwap";
    public static string SOUND_WRONG_SWAP = "soundWrongSwap";
    public static string SOUND_DROP_OBJECT = "soundDropObject";

    public static string SOUND_DESTROYED_GEM = "soundDestroyedGem";
    public static string SOUND_EXSPLOTION_COMBO_T = "soundExsplotionComboT";
    public static string SOUND_EXSPLOTION_COMBO_L = "soundExsplotionComboL";
    public static string SOUND_EXSPLOTION_COMBO_LINE = "soundExsplotionComboLine";
    public static string SOUND_CREATE_COMBO = "soundCreateCombo";
    public static string SOUND_EXSPLOTION_STATIC_BLOCKER = "soundExsplotionStaticBlocker";
    public static string SOUND_EXSPLOTION_DYNAMIC_BLOCKER = "soundExsplotionDynamicBlocker";
    public static string SOUND_EXSPLOTION_UP_ELEMENT = "soundExsplotionUpElement";
    public static string SOUND_MOVE_UP_ELEMENT = "soundMoveUpElement";
    public static string SOUND_EXSPLOTION_MARKER = "soundExsplotionMarker";

    public static string SOUND_COLLECTING_BASKET = "soundCollectingBasket";
    public static string SOUND_GOAL_ICREASE = "soundGoalIcrease";
    public static string SOUND_GOAL_COMPLETE = "soundGoalComplete";
    public static string SOUND_GET_STAR = "soundGetStar";

    public static string SOUND_WINDOW_OPEN = "soundWindowOpen";
    public static string SOUND_WINDOW_OPEN_WIN_LEVEL = "soundWindowOpenWinLevel";
    public static string SOUND_WINDOW_OPEN_LOSE = "soundWindowOpenLose";
    public static string SOUND_BUTTON_BUY = "soundButtonBuy";
    public static string SOUND_BUTTON_DEFAULT = "soundButtonDefault";
    public static string SOUND_LEVEL_MARKER_CLICK = "soundLevelMarkerClick";
    public static string SOUND_ACTIVATION_NEW_LEVEL = "soundActivationNewLevel";
    public static string SOUND_SHOW_PANEL_GOALS = "soundShowPanelGoals";
    public static string SOUND_WIN_LEVEL = "soundWinLevel";

    public static string SOUND_CLONE_BLOCKER = "soundCloneBlocker";
    public static string SOUND_WHEEL_FORTUNE = "soundWheelFortune";
    
    public static string SOUND_BASKET = "soundBasket";
    public static string SOUND_DROP_COMPLETE = "soundDropComplete";

    public static string SOUND_COMICS_FRAME = "soundComicsFrame";

    public static string SOUND_BOOSTER_CLICK = "soundBoosterClick";
    public static string SOUND_BOOSTER_UNLOCK_WINDOW = "soundBoosterUnlockWindow";
    public static string SOUND_BOOSTER_FILLUP = "soundBoostFillUp";

    public static string SOUND_BOOS_DIED = "soundBossDied";
    public static string SOUND_BOOS_HIT = "soundBossHit";
    public static string SOUND_COIN_GET = "soundCoinGet";
    public static string SOUND_COIN_SPENT = "soundCoinSpent";
    public static string SOUND_FRESKA = "soundFreska";
    public static string SOUND_GOR_ACTIVATION = "soundBoosterGrayGorActivation";
    public static string SOUND_GOR_APPEARED = "soundGorAppeared";
    public static string SOUND_LIGHTING = "soundLighting";

    public static string SOUND_AHIEVMENT_APPEARED = "soundAchievmentAppeared";
    public static string SOUND_ANUBIS_ACTIVATION = "soundAnubisActivation";
    public static string SOUND_ANUBIS_APPEAREAD = "soundAnubisAppeared";

    public static string SOUND_HATHOR_ACTIVATION = "soundHathorActivation";
    public static string SOUND_HATHOR_APPEAREAD = "soundHathorAppeared";

    public static string SOUND_ISIDA_ACTIVATION = "soundIsidaActivation";
    public static string SOUND_ISIDA_APPEAREAD = "soundIsidaAppeared";

    public static string SOUND_OSIRIS_ACTIVATION = "soundOsirisActivation";
    public static string SOUND_OSIRIS_APPEAREAD = "soundOsirisAppeared";

    public static string SOUND_LEVEL_FAILED_WINDOW = "soundLevelFailedWindow";
    public static string SOUND_PYRAMID_OPEN = "soundPyramidOpen";
    public static string SOUND_PYRAMID_STATUE_CLICK = "soundPyramidStatueClick";

    public static string SOUND_RA_ACTIVATION = "soundRaActivation";
    public static string SOUND_RA_APPEAREAD = "soundRaAppeared";

    public static string SOUND_TOT_ACTIVATION = "soundTotActivation";
    public static string SOUND_TOT_APPEAREAD = "soundTotAppeared";

    public static string SOUND_SARCOFAG_MOVE = "soundSarcofagMove";
    public static string SOUND_SARGOFAG_OPEN = "soundSarcofagOpen";

    public static string SOUND_SHUFFLE = "soundShuffle";
    public static string SOUND_STATUE_UPGRADE = "soundStatueUpgrade";
    public static string SOUND_LIANA = "soundExsplotionLiana";
    public static string SOUND_TOKEN_CLICK = "soundTokenClick";
    public static string SOUND_WAY_POINT = "soundWayPoint";
    public static string SOUND_BOOSTER_ONE_ELEMENT = "soundBoosterOneElement";
    public static string SOUND_BOOSTER_HOR_LINE = "soundBoosterHorLine";
    public static string SOUND_BOOSTER_VER_LINE = "soundBoosterVerLine";
    public static string SOUND_BOOSTER_BOMB = "soundBoosterBomb";
    public static string SOUND_BOOSTER_5inRow = "soundBooster5inRow";

    public static string SOUND_SHOW_BOOSTER = "soundShowBooster";
    public static string SOUND_EXSPLOTION_COMBO_5 = "soundExsplotionCombo5";

    public static string SOUND_PHRASE_NICE = "soundPhraseNice";
    public static string SOUND_PHRASE_PERFECT = "soundPhrasePerfect";
    public static string SOUND_PHRASE_AWESOME = "soundAwesome";
    public static string SOUND_PHRASE_AMAZING = "soundAmazing";

    public static string SOUND_SPLASH = "soundSplash";

    public static string SOUND_SPLASH_1 = "soundSplash1";
    public static string SOUND_SPLASH_2 = "soundSplash2";
    public static string SOUND_SPLASH_3 = "soundSplash3";
    public static string SOUND_SPLASH_4 = "soundSplash4";

    public static string MUSIC_MAP = "musicMap";
    public static string MUSIC_INGAME = "musicIngame";
    public static string MUSIC_INGAME_BOSS = "musicIngameBoss";

    /// <summary>
    /// Music clips, searched by name in playMusic.
    /// </summary>
    [SerializeField]
    private List<AudioClip> musics;
    /// <summary>
    /// Effect clips; their names become the keys of currentlyPlayingCount in Awake.
    /// </summary>
    [SerializeField]
    private List<AudioClip> sounds;
    [SerializeField]
    private bool _isPlayMusic = true;
    [SerializeField]
    private bool _isPlaySound = true;

    /// <summary>
    /// Read in Awake to size the channel pool, so changing it later has no effect.
    /// </summary>
    public int numberOfChannels = 16;
    public List<string> soundNames;

    private AudioSource[] channels;
    /// <summary>
    /// Next channel to try; playSound advances it after each sound, so channels are reused in turn.
    /// </summary>
    private int channelIndex = 0;
    private AudioSource _musicSource;
    private AudioSource _soundSource;

    private float _volumeMusic;
    private float _volumeSound;
    private string _activeMusic;

    /// <summary>
    /// Sound name to the Time.fixedTime of its last playSoundOnce, used by checkAvailability.
    /// </summary>
    private Dictionary<string, float> _playSound = new Dictionary<string, float>();

    public float VolumeSound
    {
        get { return _volumeSound; }
        // Only stored here; it is applied to sources when a sound next plays, so effects already
        // playing keep their old volume.
        set { _volumeSound = value; }
    }

    public float VolumeMusic
    {
        get { return _volumeMusic; }
        // Unlike VolumeSound, this updates the music source at once when that source exists.
        set
        {
            _volumeMusic = value;
            if (_musicSource != null)
            {
                _musicSource.volume = value;
            }
        }
    }

    public bool IsPlayMusic
    {
        get { return _isPlayMusic; }
        // True plays the music source again, which resumes paused music, and reapplies the stored
        // volume; false only pauses it.
        set
        {
            _isPlayMusic = value;
            if (_isPlayMusic)
            {
                _musicSource.Play();
                _musicSource.volume = _volumeMusic;
            }
            else
                _musicSource.Pause();
        }
    }

    public bool IsPlaySound
    {
        get { return _isPlaySound; }
        // Turning sound on replays whatever clip the one-shot source last held; turning it off
        // stops nothing already playing.
        set
        {
            _isPlaySound = value;
            if (_isPlaySound && _soundSource)
                _soundSource.Play();
        }
    }

    /// <summary>
    /// Needs at least two AudioSources on this object: index 0 becomes the music source and index 1
    /// the one-shot sound source.
    /// </summary>
    private void Awake()
    {
        AudioSource[] _sources = GetComponents<AudioSource>();
        _musicSource = _sources[0];
        _soundSource = _sources[1];

        channels = new AudioSource[numberOfChannels];

        // Each channel is a child object named Channel0, Channel1 and so on, with linear rolloff
        // and no Doppler effect.
        for (int i = 0; i < numberOfChannels; i++)
        {
            GameObject go = new GameObject();
            go.name = "Channel" + i;
            go.transform.parent = transform;

            AudioSource source = go.AddComponent<AudioSource>();
            source.rolloffMode = AudioRolloffMode.Linear;
            source.dopplerLevel = 0;
            channels[i] = go.GetComponent<AudioSource>();
        }

        // A count is started at zero for each effect clip name; two clips with the same name would
        // make Dictionary.Add throw.
        for (int i = 0; i < sounds.Count; i++)
            currentlyPlayingCount.Add(sounds[i].name, 0);

        VolumeMusic = 0.5f;
        VolumeSound = 0.5f;
    }

    /// <summary>
    /// Needs GameManager's profile to be loaded; the volumes set here replace the 0.5 defaults from
    /// Awake.
    /// </summary>
    public void init()
    {
        Options _options = Singleton<GameManager>.Instance.profileManager.profile.options;
        VolumeMusic = _options.VolumeMusic;
        VolumeSound = _options.VolumeSound;
    }

    /// <summary>
    /// Asking for the music already playing does nothing. A different name, or a stopped source,
    /// restarts from the start with the clip whose name matches; if none matches, the clip is null.
    /// </summary>
    public void playMusic(string music)
    {
        if (music != _activeMusic || !_musicSource.isPlaying)
        {
            _activeMusic = music;
            if (_musicSource)
            {
                _musicSource.Stop();
            }

            _musicSource.clip = musics.Find(e => e.name == music);
            
            // With music off the new clip is stored but left stopped, so the IsPlayMusic setter
            // can start it later.
            if (IsPlayMusic)
            {
                _musicSource.volume = _volumeMusic;
                _musicSource.Play();
            }
            else
            {
                _musicSource.Stop();
            }
        }
    }

    /// <summary>
    /// Gives up silently on a null name, with sound off, for a name not among the effect clips, or
    /// when maxSimlutSfxOfOneType copies already play. With the default of 4, a fifth overlapping
    /// call is dropped.
    /// </summary>
    public void playSound(string sound)
    {
        if (sound == null || !IsPlaySound)
            return;
        if (!currentlyPlayingCount.ContainsKey(sound))
            return;
        // The slot is reserved before a channel is found, so every failed search below gives it
        // back.
        if (currentlyPlayingCount[sound] >= maxSimlutSfxOfOneType)
            return;
        else
            currentlyPlayingCount[sound]++;

        int loop = 0;

        // Walks round-robin past busy channels. With 16 channels all playing, loop reaches 16 and
        // the call gives up, so a sound is never cut off.
        while (channels[channelIndex].isPlaying)
        {
            incrementChannelIndex();
            loop++;
            if (loop > 15)
            {
                currentlyPlayingCount[sound]--;
                return;
            }
        }

        // With fewer than 16 channels the search can wrap past its start; a free channel found
        // only after a full lap is refused here.
        if (loop >= numberOfChannels)
        {
            currentlyPlayingCount[sound]--;
            return;
        }

        AudioClip clip = sounds.Find(e => e.name == sound);
        channels[channelIndex].clip = clip;
        channels[channelIndex].Play();
        channels[channelIndex].volume = VolumeSound;
        // Started by name with the clip as its one argument; it frees this slot after the clip's
        // length.
        StartCoroutine("decrementPlayCountInFuture", clip);

        incrementChannelIndex();
    }

    /// <summary>
    /// Wraps to 0 after the last channel; with 16 channels, index 15 goes to 0.
    /// </summary>
    private void incrementChannelIndex()
    {
        if (channelIndex < channels.Length - 1)
        {
            channelIndex++;
        }
        else
        {
            channelIndex = 0;
        }
    }

    /// <summary>
    /// Cap per effect name, checked in playSound.
    /// </summary>
    public int maxSimlutSfxOfOneType = 4;
    /// <summary>
    /// Effect name to the number of its pooled copies taken to be playing; keys come only from
    /// Awake.
    /// </summary>
    Dictionary<string, int> currentlyPlayingCount = new Dictionary<string, int>();

    /// <summary>
    /// Keys are copied first so that no value is written while the dictionary's own key collection
    /// is being enumerated. Coroutines still pending later find zero and leave it there.
    /// </summary>
    public void ClearCurrentSound()
    {
        List<string> keys = new List<string>(currentlyPlayingCount.Keys);
        foreach (string k in keys) {
            currentlyPlayingCount[k] = 0;
        }
    }

    public void switchMusic()
    {
        IsPlayMusic = !IsPlayMusic;
        // Other listeners hear the new state through GameEvents.MUSIC_SWITCH.
        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.MUSIC_SWITCH, false, null);
    }

    public void switchSound()
    {
        IsPlaySound = !IsPlaySound;
        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.SOUND_SWITCH, false, null);
    }

    /// <summary>
    /// Plays through the single one-shot source, so it replaces any clip that source is playing.
    /// The same name can repeat only after 0.5 seconds of fixed time.
    /// </summary>
    public void playSoundOnce(string sound)
    {
        if (!IsPlaySound)
            return;

        if (checkAvailability(sound))
        {
            _soundSource.clip = sounds.Find(e => e.name == sound);
            _soundSource.volume = VolumeSound;
            _soundSource.Play();

            _playSound[sound] = Time.fixedTime;
        }
    }

    public bool checkAvailability(string sound)
    {

        // If a sound was last played at fixed time 10.0, this is false at 10.3 and true from 10.5
        // on. A name never played is always available.
        return (!_playSound.ContainsKey(sound) || (_playSound[sound] + 0.5 <= Time.fixedTime));
    }

    IEnumerator decrementPlayCountInFuture(AudioClip sound) {
        // WaitForSeconds counts scaled time and would not end while timeScale is 0, so the wait is
        // skipped and the slot freed at once.
        if (Time.timeScale > 0) {
            yield return new WaitForSeconds(sound.length);
        }

        // The check keeps the count from going below zero after ClearCurrentSound has already
        // reset it.
        if (currentlyPlayingCount[sound.name] > 0) {
            currentlyPlayingCount[sound.name]--;
        }
    }

}
