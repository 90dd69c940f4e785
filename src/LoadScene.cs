using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Adic;

public class LoadScene : MonoBehaviour
{
    [Inject]
	public PopUpManager popUpManager;
    public MovieClip ExplodeAnim;
    private int pRounded = 0;
	public GameObject LoadingBar;
    public GameObject TextIndicator;
    public GameObject PlayButton;
    public Text loading;
    public bool Loaded = false;
    public GameObject button;

	void Start()
	{
	    this.Inject ();
		StartCoroutine(_WaitSettingsLoading());
	    StartCoroutine(_LoadingDotsAni());
	}
    public void onClickButton()
    {
        #if UNITY_EDITOR
        Debug.Log("LoadScene - onClickButton");
        #endif
    }
    IEnumerator _LoadingDotsAni()
    {
        string s = "Loading";
        int dotsCounter = 0;
        float timer = 0;
        while (true)
        {
            timer += Time.deltaTime;
            dotsCounter++;
            if (dotsCounter > 3) dotsCounter = 1;
            string text = s;
            for (int i = 0; i < dotsCounter; i++) text += ".";
            loading.text = text;
            yield return new WaitForSeconds(0.5f);
        }
    }
	IEnumerator _WaitSettingsLoading()
	{
		Singleton<GameManager>.Instance.GoToState(LoadState.FBlogin);
		Singleton<GameManager>.Instance.init();
        Loaded = true;
        ShowButtonPlay();
        yield return null;
    }
    public void ClickButton()
    {
        if (ExplodeAnim != null)
        {
            ExplodeAnim.init(16);
            ExplodeAnim.eventDispatcher.addEventListener("Complete", (GameEvent Ev) =>
            {
                Singleton<GameManager>.Instance.juggler.remove(ExplodeAnim);
                Destroy(ExplodeAnim.gameObject);
                ExplodeAnim = null;
            });
            Singleton<GameManager>.Instance.juggler.add(ExplodeAnim);
        }
    }
    private void ShowButtonPlay()
    {
        PlayButton.SetActive(true);
        loading.gameObject.SetActive(false);
    }

    public void OnPressPlay()
    {
        PlayButton.GetComponent<Button>().onClick.RemoveAllListeners();
        popUpManager.LoadScene("Menu");
    }
}
