/*
 * Queues popup windows so that they show one at a time. Windows come from the injected
 * FactoryPanel, placed under the "Canvas" object by default, and are initialised with the given
 * parameters. ShowWindow puts a window at the front of the queue and deactivates the current one.
 * A global CLOSE_PANEL event makes onCheck take the front window and activate it, or leaves
 * Current null when the queue is empty. LoadScene loads a scene asynchronously, optionally behind
 * a "Loading" popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Adic;
using System.Collections;

using UnityEngine.SceneManagement;

public class PopUpManager : MonoBehaviour
{
	private List<BaseWindow> windowQueue;

    public BaseWindow Current;

    [Inject]
    public FactoryPanel factory;

	// Use this for initialization
	void Start ()
	{
		// Injection must come first so factory is set before any window is created.
		this.Inject();
		Initialize();
	}
	
	public void Close()
    {
        if (Current != null) {			
			Current.OnDeactivated(false);
		}
    }

	public void LoadScene(string scene, bool withLoaderPopup = true)
	{
		StartCoroutine(_LoadScene(scene, withLoaderPopup));
	}

	IEnumerator _LoadScene(string scene, bool withLoaderPopup)
	{
		BaseWindow loader = null;
		if(withLoaderPopup)
		{
			loader = show("Loading", false, GameObject.Find("Canvas").transform);
			// The loader stays up for at least 2.1 seconds before the scene load begins.
			yield return new WaitForSeconds(2f);
			yield return new WaitForSeconds(.1f);
		}

		AsyncOperation async = SceneManager.LoadSceneAsync(scene);

		while (!async.isDone) 
		{
			// Yields one frame per pass until the scene has loaded.
			yield return true;
		}
		
		if(loader != null)
		{
			loader.OnDeactivated(true);
		}
	}

	private void Initialize(){
		// 50 is only the starting capacity; the list grows past it.
		windowQueue = new List<BaseWindow>(50);
		GameManager.Instance._GlobalEventDispatcher.addEventListener (GameEvents.CLOSE_PANEL, onCheck);
	}

	private void onCheck(GameEvent ev){
        
		Current = null;

        if (windowQueue.Count > 0) 
        {
            // Windows are taken from the front, so one inserted by ShowWindow goes ahead of those
            // appended by AddWindow.
            Current = windowQueue[0];
			windowQueue.RemoveAt(0);
            Current.OnActivated();
        }
	}
	
	public BaseWindow show(string name, bool force = false, Transform parent = null, params object[] prms)
	{
		if(parent == null)
		{
			parent = GameObject.Find("Canvas").transform;
		}
		var widget = factory.create<BaseWindow>(name, parent, prms);
		widget.init(prms);
		return ShowWindow(widget, force);
	}

	public BaseWindow HideAndShow(string name, bool force = false, Transform parent = null, params object[] prms)
	{
		if(parent == null)
		{
			parent = GameObject.Find("Canvas").transform;
		}
		var widget = factory.create<BaseWindow>(name, parent, prms);
		widget.init(prms);
		return ShowWindow(widget, force, true);
	}

	public void AddWindow(BaseWindow screen)
	{
		// Appended windows wait behind everything queued; a window already in the queue is not
		// added again.
		if(!windowQueue.Contains(screen))
		{
			windowQueue.Add(screen);
		}
	}

	public void AddWindow(string name, Transform parent = null, params object[] prms)
	{
		if(parent == null)
		{
			parent = GameObject.Find("Canvas").transform;
		}
		var widget = factory.create<BaseWindow>(name, parent, prms);
		// A widget that is already queued is destroyed rather than queued twice.
		if(!windowQueue.Contains(widget))
		{	
			widget.init(prms);
			windowQueue.Add(widget);
		}
		else
			Destroy(widget.gameObject);
	}

	public BaseWindow ShowOnly(string name, bool force = false, Transform parent = null, params object[] prms)
	{
		if(parent == null)
		{
			parent = GameObject.Find("Canvas").transform;
		}
		// Bypasses the queue and Current entirely; the window is activated at once.
		var widget = factory.create<BaseWindow>(name, parent, prms);
		widget.init(prms);
		widget.OnActivated();
		return widget;
	}

	public BaseWindow ShowWindow(BaseWindow screen, bool force = false, bool hide = false)
	{
		if(screen == null)
		{
			// A null screen is reported as a KeyNotFoundException.
			throw new KeyNotFoundException("ScreenManager: Show(BaseScreen) failed, screen is Null.");
		}
		windowQueue.Insert(0, screen);

		if(hide && Current != null)
		{
			// The previous window goes back at index 1, so it returns right after the new one
			// closes. With no current window the new one shows as usual.
			windowQueue.Insert(1, Current);
			Current.hide = true;
			Current.OnDeactivated(false);
		}
		else
		{
			// With no current window, onCheck runs at once and shows the screen just inserted at
			// the front; otherwise the current one is deactivated and the new one waits for
			// CLOSE_PANEL.
			if (Current != null) 
				Current.OnDeactivated(force);
			else
				onCheck(null);
		}

		return screen;
	}
}
