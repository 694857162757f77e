/*
 * Enables a cross-promotion scene button only when a promotion image is saved locally and the
 * remote status allows it. Start fetches a comma-separated record over WWW, whose fields are
 * indexed by DataKeys, and stores its status. When the saved id differs or the image file is
 * missing, Start runs LoadImage. LoadImage downloads and saves the image, then records the id plus
 * language code and the store link in PlayerPrefs for the marketing screen. Offline, the button
 * relies on the image and status saved by an earlier run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class MarketingButtonViewController : SceneSelectButton
{
  	/// <summary>
  	/// Positions of the fields in the comma-separated record; values[(int)DataKeys.Id] is the
  	/// second field.
  	/// </summary>
  	public enum DataKeys
	{
		Status 		= 0,
		Id			= 1,
		Languages 	= 2,
		ImagePath	= 3,
		Image		= 4,
		URLApple	= 5,
		URLGoogle	= 6
	}
	
	public	UIButton		button;
	public	UISprite		buttonBackground;
	
	/// <summary>
	/// Download attempts counted across all LoadImage runs of this button; nothing here resets it.
	/// </summary>
	private	int				tries				= 0;	
	
	public	bool			hasLoaded			= false;
	public	string 			url					= "http://www.studio.example/games/marketing/data.g";
	public	int				maxTries			= 3;
	
	public string marketingURIDefault = "http://apps.example/developer";
	
	private IEnumerator Start()
	{
		buttonBackground.spriteName = "marketing-button-g"+GameData.Instance.GameId;
		
		button.isEnabled = false;
		
		// levelToLoad belongs to the base scene button and is set before the button can be
		// enabled.
		levelToLoad = (int)level;
		
		string marketingStatus = PlayerPrefs.GetString("marketing-status");
				// No saved status counts as "false"; offline the button needs the saved image and a
				// last status other than "false".
				marketingStatus = marketingStatus == string.Empty ? "false" : marketingStatus; 
				
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{ 
			if(File.Exists(Path.Combine(Application.persistentDataPath, GameData.Instance.MarketingImage)) && marketingStatus.ToLower() != "false")
			{
				button.isEnabled = true;
				hasLoaded = true;
			}
			
			yield break;
		}
		
		string dataURL = url+GameData.Instance.GameId;

		// Whole seconds from DateTime's zero point; the value changes once a second, so repeated
		// requests carry a new query string.
		long cacheBuster = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond / 1000;
		
		WWW www = new WWW(dataURL + "?c=" + cacheBuster);
		
		yield return www;
		
		// On a failed request the button stays disabled and the saved status is left unchanged.
		if(www.error != null)
		{
			Debug.Log(www.error);
			yield break;
		}
		
		string data = www.text;
		
		string[] values = data.Split(",".ToCharArray());
		
		// The status is saved before it is checked, so a later offline start follows it.
		marketingStatus = values[(int)DataKeys.Status];
		
		PlayerPrefs.SetString("marketing-status", marketingStatus);
				
		if(marketingStatus.ToLower() == "false")
		{
			yield break;
		}
		
		string marketingId = PlayerPrefs.GetString("marketing-id");
			
		if(values.Length > 0)
		{	
			// The saved id includes the language code, so switching language counts as a new
			// promotion and triggers a download.
			if(values[(int)DataKeys.Id]+GameData.Instance.LanguageList.LanguageCode != marketingId)
			{
				StartCoroutine( LoadImage(values) );
			}
			
			if( !File.Exists( Path.Combine(Application.persistentDataPath, GameData.Instance.MarketingImage )))
			{
				StartCoroutine( LoadImage(values) );
			}
			else
			{
				// If the image file exists, the button is enabled now, even when a changed id has
				// just started a new download.
				button.isEnabled = true;
				hasLoaded = true;
			}
			
		}
	}
	
	IEnumerator LoadImage( string[] values )
	{
		
		// Gives up once tries reaches maxTries, 3 by default, leaving the button as it is.
		if(tries >= maxTries)
		{
			yield break;
		}
		
		string imagePath = GetImagePath( values );		

		// The record arrives over plain http, so only web links from it are fetched or stored.
		if(!IsWebURL( imagePath ) || !IsWebURL( GetMarketingURI( values ) ))
		{
			yield break;
		}

		WWW www = new WWW(imagePath);
		
		yield return www;
		
		tries++;
		
		if(www.error != null)
		{				
			// A failed download stops this button's coroutines and starts LoadImage over; tries
			// grows on each attempt until the limit ends the chain.
			StopAllCoroutines();
			StartCoroutine( LoadImage(values) );
			yield break;
		}
		
		ImageUtilities.SaveTextureToFile( www.texture, GameData.Instance.MarketingImage );
		
		if(File.Exists( Path.Combine(Application.persistentDataPath, GameData.Instance.MarketingImage) ))
		{
			button.isEnabled = true;
			
			// Start compares against this stored key, so the same promotion in the same language
			// isn't downloaded again.
			PlayerPrefs.SetString("marketing-id", values[(int)DataKeys.Id]+GameData.Instance.LanguageList.LanguageCode);
			
			PlayerPrefs.SetString("marketing-url", GetMarketingURI( values ) );
			
			hasLoaded = true;
		}
		else
		{				
			StopAllCoroutines();
			StartCoroutine( LoadImage(values) );
		}
	}
	
	private string GetImagePath( string[] values )
	{		
		// Joins base path, optional language prefix and file name: path "img/", a supported
		// language "fr" and image "a.png" give "img/fr-a.png".
		return values[(int)DataKeys.ImagePath]+GetLanguageSupport( values )+values[(int)DataKeys.Image];
	}
	
	private static bool IsWebURL( string uri )
	{
		System.Uri parsed;
		return System.Uri.TryCreate(uri, System.UriKind.Absolute, out parsed) && (parsed.Scheme == System.Uri.UriSchemeHttp || parsed.Scheme == System.Uri.UriSchemeHttps);
	}
	
	private string GetLanguageSupport( string[] values )
	{
		string langSupport = values[(int)DataKeys.Languages];
		
		List<string> localeLanguageArray = new List<string>( langSupport.Split("|".ToCharArray()) );
		
		// The supported list is split on "|" and the game's language code must match one entry
		// exactly; otherwise the file name gets no prefix.
		if(localeLanguageArray.Count > 0 && localeLanguageArray.Contains( GameData.Instance.LanguageList.LanguageCode )) 
		{
			return GameData.Instance.LanguageList.LanguageCode + "-";
		}
		else
		{
			return string.Empty;
		}
	}
	
	private string GetMarketingURI( string[] values )
	{
		// Android reads the Google field and iPhone the Apple field; any other platform gets
		// marketingURIDefault, which LoadImage's link check also tests.
		switch (Application.platform)
		{
			
			case (RuntimePlatform.Android):
				return values[(int)DataKeys.URLGoogle];
			case RuntimePlatform.IPhonePlayer:
				return values[(int)DataKeys.URLApple];
			default:
				return marketingURIDefault;
		}
		
	}
	
}
