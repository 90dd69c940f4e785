/*
 * Plays one of five numbered one-shot splash animations at a time as a Spine object on the game
 * board. playSplash maps the type number to a skin name, then playAnimation creates the Spine
 * object through init if none exists, adds it to the board's effects, starts the animation and
 * plays its sound. When the animation completes, onComplete destroys the object and clears
 * _animation, which lets the next playSplash run; a call while one is still showing is ignored.
 */
using System;
using UnityEngine;

public class AnimationSplash
{
    public const int SPLASH_TYPE_1 = 1;
    public const int SPLASH_TYPE_2 = 2;
    public const int SPLASH_TYPE_3 = 3;
    public const int SPLASH_TYPE_4 = 4;
    public const int SPLASH_TYPE_5 = 5;
    public const string SPLASH_1 = "Splash1";
    public const string SPLASH_2 = "Splash2";
    public const string SPLASH_3 = "Splash3";
    public const string SPLASH_4 = "Splash4";
    public const string SPLASH_5 = "Splash5";
    GameObject _animation;
    private string _currentSkin;

    protected void init()
    {
        if (_animation == null)
        {
            _animation = GameManager.Instance.board.factory.CreateSpine(_currentSkin, null);
            playAnimation();
        }
    }

    public void playSplash(int Type)
    {
        if (_animation != null)
        {
            return;
        }
        // A type outside 1 to 5 leaves _currentSkin as the previous call set it.
        getSplashSkinName(Type);
        playAnimation();
    }

    protected void getSplashSkinName(int SplashType = 0)
    {
        switch(SplashType)
        {
            case SPLASH_TYPE_1:
                _currentSkin = SPLASH_1;
                break;
            case SPLASH_TYPE_2:
                _currentSkin = SPLASH_2;
                break;
            case SPLASH_TYPE_3:
                _currentSkin = SPLASH_3;
                break;
            case SPLASH_TYPE_4:
                _currentSkin = SPLASH_4;
                break;
            case SPLASH_TYPE_5:
                _currentSkin = SPLASH_5;
                break;
        }
    }
    private void playAnimation()
    {
        if (_animation != null && _currentSkin != null)
        {
            var skeletonAnimation = _animation.GetComponent<Spine.Unity.SkeletonAnimation>();
            GameManager.Instance.board.addEffect(_animation);
            // The skin name is also the name of the animation played once on track 0.
            skeletonAnimation.state.SetAnimation(0, _currentSkin, loop: false);
            skeletonAnimation.state.Complete += onComplete;
            // The sound key is built from the skin name, so type 2 gives "soundSplash2".
            GameManager.Instance._soundManager.playSound("sound" + _currentSkin);
        }
        else{
            init();
        }

    }

    private void onComplete(Spine.TrackEntry spineEntry)
    {
        if (_animation != null)
        {
            GameObject.Destroy(_animation);
            _animation = null;
        }
    }
}
