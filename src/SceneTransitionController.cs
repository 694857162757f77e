/*
 * Runs a two-hop scene change behind a modal overlay. LoadScene shows the overlay and an optional
 * icon; when the tween finishes, the BlankLoading scene loads, and OnLevelWasLoaded there loads
 * the requested scene. On arrival the overlay fades out and the object deactivates.
 * DontDestroyOnLoad keeps the object and its pending sceneToLoad alive across both loads.
 */
using UnityEngine;

public class SceneTransitionController : MonoBehaviour 
{
    public UITiledSprite background;
    public UILabel messageLabel;
    public UISprite messageSprite;
    public UITweener modalTween;
   

    private int sceneToLoad;
    private bool levelLoaded;
    private bool transitionComplete;

    public void Start()
    {
        messageLabel.alpha = 0;
        messageSprite.alpha = 0;
        DontDestroyOnLoad(this.gameObject);
    }

    public void Awake()
    {
    }

    public void Initiate()
    {
        this.gameObject.SetActive(false);
    }

    public void LoadScene(int sceneToLoad, string message = "")
    {
        messageSprite.alpha = 0;
        this.gameObject.SetActive(true);
        this.sceneToLoad = sceneToLoad;
        if (message != string.Empty)
        {
            // A message of "loading" selects the sprite "icon_loading"; an empty message shows no
            // icon.
            messageSprite.spriteName = "icon_" + message;
            TweenAlpha tweenAlpha = TweenAlpha.Begin(messageSprite.gameObject, 1, 1);
            tweenAlpha.delay = 0;
        }
        modalTween.delay = 0;
        modalTween.onFinished = TransitionInComplete;
        modalTween.Play(true);
        
    }

    protected void TransitionInComplete(UITweener tween)
    {
        Application.LoadLevel("BlankLoading");
    }

    protected void TransitionOutComplete(UITweener tween)
    {
        this.gameObject.SetActive(false);
    }

    void OnLevelWasLoaded(int levelLoaded)
    {
        if (Application.loadedLevelName != "BlankLoading")
        {
            TweenAlpha tweenAlpha = TweenAlpha.Begin(messageSprite.gameObject, 1, 0);
            tweenAlpha.delay = 1;
            modalTween.delay = 1;
            modalTween.onFinished = TransitionOutComplete;
            modalTween.Play(false);
    
        }
        else
        {
            // Second hop: the requested scene loads from the blank one, which calls this handler
            // again on arrival.
            Application.LoadLevel(sceneToLoad);

        }
    }

}
