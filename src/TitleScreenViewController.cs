/*
 * Cycles intro textures by fading each one in, waiting and fading it out, then fades in the title.
 * A click skips ahead, and on the last screen it loads the next scene. Each step starts a fresh
 * GoToNewLevel coroutine, and nothing advances until GameData reports the Android OBB files as
 * loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TitleScreenViewController : SceneSelectButton
{
    public List<UITexture> screens;
    public UITexture title;
    public float nextScreenWaitTime = 3;
    public float nextLevelWaitTime = 3;
   
    int screenIndex;
  
    /// <summary>
    /// Doesn't call base.Start, so levelToLoad is computed in OnClick instead of from level;
    /// screens needs at least one entry.
    /// </summary>
    public override void Start()
    {
        Time.timeScale = 1;
        screenIndex = 0;
        foreach (UITexture screen in screens)
        {
            screen.alpha = 0;
        }
        StartCoroutine(GoToNewLevel());

    }
    IEnumerator GoToNewLevel()
    {
        
        TweenAlpha.Begin(screens[screenIndex].gameObject, 0.5f, 1f);
        while (!GameData.Instance.AndroidObbFilesLoaded)
        {
            yield return null;
        }
        if (screenIndex < screens.Count - 1)
        {
            yield return new WaitForSeconds(nextScreenWaitTime);
            TweenAlpha.Begin(screens[screenIndex].gameObject, 0.5f, 0);
            screenIndex++;
            
            StartCoroutine(GoToNewLevel());
        }
        else
        {
            TweenAlpha.Begin(title.gameObject, 0.5f, 1f);
        }
    }
    public override void OnClick()
    {
        if (!GameData.Instance.AndroidObbFilesLoaded) return;

        StopAllCoroutines();
        
        if (screenIndex < screens.Count - 1)
        {
            TweenAlpha.Begin(screens[screenIndex].gameObject, 0.5f, 0);
            screenIndex++;
            StartCoroutine(GoToNewLevel());
        }
        else
        {
            // Wraps to scene 0 after the last scene: with 10 scenes, scene 9 goes to 0 and scene 2
            // goes to 3.
            levelToLoad = Application.loadedLevel >= Application.levelCount - 1 ? 0 : Application.loadedLevel + 1;
            if (GameData.Instance.AndroidDidDownloadObb)
                Application.LoadLevel(levelToLoad);
            else
                base.OnClick();
           
        }
    }
}
