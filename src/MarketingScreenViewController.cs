/*
 * Fades in the promotion image saved by the marketing button and opens the saved store link when
 * clicked. If the file can't be read, the screen still fades in, just without a texture.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class MarketingScreenViewController : MonoBehaviour 
{

	public UITexture screen;
	public string imageName = string.Empty;	
	
	IEnumerator Start()
	{	
		screen.alpha = 0;
		
		WWW www = new WWW("file://"+Path.Combine(Application.persistentDataPath, GameData.Instance.MarketingImage));
		
		yield return www;
		
		if(www.error == null)
		{
			screen.mainTexture = www.texture;
		}
		
		TweenAlpha.Begin(screen.gameObject, 0.5f, 1);
	}
	
	public void OnClick()
	{
		string marketingURL = string.Empty;
		
		marketingURL = PlayerPrefs.GetString("marketing-url");										
		marketingURL = marketingURL == string.Empty ? string.Empty : marketingURL;
			
		Application.OpenURL( marketingURL );
	}
	
}
