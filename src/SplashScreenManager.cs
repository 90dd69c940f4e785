/*
 * Shows up to three splash images read from StreamingAssets/Splash, then loads the Load scene.
 * Start loads whichever images exist, after which loadSplashScreen and nextScreen call each other
 * in a chain: each image fades in over one second, holds for two, fades out and advances
 * currentIndex. A pointer press skips to the next image by killing the running tween, unless the
 * final scene load has already begun.
 */
using UnityEngine.EventSystems;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;
using Adic;

public class SplashScreenManager : MonoBehaviour, IPointerDownHandler
{
    public List<Sprite> splashs;
    public Image back;
    int currentIndex;
    bool loadScene;
    public Tween currentTween;
    // Use this for initialization
    void Start()
    {
        GameObjectUtil.SetFade(back, 0.5f);
        currentIndex = 0;
        // Tries Splash1 to Splash3 and appends the ones present; if the list ends up empty,
        // loadSplashScreen goes straight to the Load scene.
        for (int i=1;i<4;i++)
        {
            Sprite sprite = loadTexture(i.ToString());
            if (sprite != null)
            {
                splashs.Add(sprite);
            }
        }
        loadSplashScreen();
    }

    void loadSplashScreen()
    {
        if (currentIndex < splashs.Count)
        {
            nextScreen();
        }
        else
        {
            loadScene = true;
            SceneManager.LoadSceneAsync("Load");
        }


    }
    
    public Sprite loadTexture(string name)
    {
        string fileURL = Application.streamingAssetsPath + "/Splash/Splash" + name + ".png";
        if (!File.Exists(fileURL))
        {
            return null;
        }
        // LoadImage replaces the initial 2 by 2 size with the decoded image's dimensions.
        Texture2D texture = new Texture2D(2, 2);
        byte[] byteArray = File.ReadAllBytes(fileURL);
        texture.LoadImage(byteArray);
        Vector2 pivot = new Vector2(.5f, .5f);
        // The sprite covers the whole texture, with a centred pivot at 100 pixels per unit.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), pivot, 100);
    }


    public void nextScreen()
    {
        if (currentIndex < splashs.Count)
        {
            back.sprite = splashs[currentIndex];

            currentTween = back.DOFade(1, 1).OnComplete(() =>
            {
                // The two-second hold uses unscaled time, so it still runs when the time scale is
                // zero.
                currentTween = DOVirtual.DelayedCall(2, () =>
                {
                    // On the last image the fade-out is skipped and loadScene is set before
                    // advancing, so a tap can no longer skip and the Load scene starts right after
                    // the hold.
                    if (splashs.Count - 1 == currentIndex)
                    {
                        loadScene = true;
                        currentIndex++;
                       loadSplashScreen();
                    }
                    else
                    {
                        currentTween = back.DOFade(0, 1).OnComplete(() =>
                       {
                           currentIndex++;
                           loadSplashScreen();
                       });
                    }
                }, true);
            });
           
        }else
        {
            loadSplashScreen();
        }

    }
    #region IPointerDownHandler implementation
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!loadScene)
        {
            // Killing the tween keeps its completion callback from advancing a second time, and
            // the fade goes back to half before the next image appears.
            currentIndex++;
            currentTween.Kill();
            GameObjectUtil.SetFade(back, 0.5f);
            loadSplashScreen();
        }
    }
    #endregion
}
