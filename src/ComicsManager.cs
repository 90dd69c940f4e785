/*
 * Reveals comic frames one after another. Start hides every frame and calls playComics. playComics
 * fades the frame at index tweenCount from transparent to opaque with that frame's delay and
 * duration, then on completion advances the index and calls itself again. nextTween lets a tap cut
 * the running fade short, and last turns true once the index has passed every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ComicsManager : MonoBehaviour
{
    public List<ComicsFrame> comicsFrame;
    public Tween currentTween = null;
    public ComicsFrame currentComics;
    public int tweenCount = 0;
    // Start is called before the first frame update
    void Start()
    {

        foreach (ComicsFrame frame in comicsFrame)
        {
            frame.canvas.alpha = 0;
        }
        playComics();
    }

    public void playComics()
    {
        if (tweenCount < comicsFrame.Count)
        {
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_COMICS_FRAME);
            currentComics = comicsFrame[tweenCount];
            currentComics.init();

            DG.Tweening.Core.DOGetter<float> alphaGet = () =>
            {
                return currentComics.canvas.alpha;
            };

            DG.Tweening.Core.DOSetter<float> alphaSet = (float x) =>
            {
                currentComics.canvas.alpha = x;
            };

            currentTween = DOTween.To(alphaGet, alphaSet, 1, currentComics.duration).SetDelay(currentComics.delay).OnComplete(() =>
            {
                tweenCount++;
                playComics();
            });

            currentTween.Play();
        }

    }

    public void nextTween()
    {
        if (tweenCount < comicsFrame.Count)
        {
            tweenCount++;
            // Killing the tween stops its OnComplete from running, so the count is advanced by
            // hand above and the cut-short frame is forced fully visible here.
            currentTween.Kill();

            currentComics.canvas.alpha = 1;
            playComics();
        }
    }

    public bool last
    {
        get
        {
            return tweenCount >= comicsFrame.Count;
        }
    }
}
