/*
 * Points an NGUI sprite at the atlas entry named for the current language, and optionally the
 * platform, and resizes it to that entry's inner size. If the atlas has no such entry, the sprite
 * keeps its configured name and scale.
 */
using UnityEngine;

/// <summary>
/// This script loads language sprites. 
/// First, it checks that the sprite you want to load exists on the local atlas, checking that name with the language and platform prefixes.
/// If that sprite exists, it will be used by the sprite.
/// </summary>

public class LANROTOLanguageSprite : MonoBehaviour {

	public UISprite sprite;
	public string spritename;
	public bool platformSpecific;

	//Local atlas variable
	UIAtlas atlas;
	public string separator = "-";
	public ApplicationPlatform defaultPlatform = ApplicationPlatform.iOS;

	void Start () {

		//If there is no reference to a sprite, just return
		if(sprite == null){
			return;
		}

		//Takes the UIAtlas the sprite uses
		atlas = sprite.atlas;

		//Generates the sprite path depending on language and platform
		string spritePath = GetSpritePath();

		// A null result means the atlas has no entry with that name.
		UIAtlas.Sprite atlasSprite = atlas.GetSprite(spritePath);
		if(atlasSprite != null){
			sprite.spriteName = spritePath;
			// The inner rectangle's pixel width and height become the scale, so the widget matches
			// the chosen entry.
			sprite.transform.localScale = new Vector2(atlasSprite.inner.width,atlasSprite.inner.height);
		}
	}

	string GetSpritePath(){
		string lang = GameData.Instance.LanguageList.LanguageCode;

		string platform = GetPlatform();

		// The language prefix is always added here, e.g. "en", "-" and "play" give "en-iOS-play"
		// on iOS with platformSpecific, otherwise "en-play".
		return platformSpecific ? lang + separator + platform + separator + spritename : lang + separator + spritename;
	}

	/// <summary>
	/// Only Android and iPhone players are mapped; every other runtime uses defaultPlatform.
	/// </summary>
	string GetPlatform(){
		switch (Application.platform) {
			case RuntimePlatform.Android:
				return ApplicationPlatform.Android.ToString();
			case RuntimePlatform.IPhonePlayer:
				return ApplicationPlatform.iOS.ToString();
			default:
				return defaultPlatform.ToString();
		}
	}
}
