/*
 * Lazily created single instance whose Init only moves the game manager into the data-parsing load
 * state, while OnHideUnity pauses game time when the game is hidden and resumes it when shown.
 */
using UnityEngine;

public class FacebookManager
{
    public static FacebookManager Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new FacebookManager();

            return m_instance;
        }
    }
  
    static FacebookManager m_instance;

    public void Init()
    {
        Singleton<GameManager>.Instance.GoToState(LoadState.ParseData);
    }

    void InitCallback()
    {
    }

   
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A time scale of zero freezes scaled time, and a time scale of one restores normal
            // speed.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
    public void Login()
    {
    }

    void getProfiler()
    {

    }
}
