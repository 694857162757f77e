/*
 * Builds an image name from the current language and platform, loads that image from the bundled
 * Resources under basePath, and shows it on the NGUI texture at the image's pixel size. The
 * texture starts fully transparent and, when autoFade is set, fades to opaque over half a second.
 */
using UnityEngine;

public class LANROTOLanguageResourceTexture : MonoBehaviour {

	public UITexture texture;
	public string filename;
	public bool platformSpecific;
	public bool languageSpecific;
	public string separator = "-";
	public ApplicationPlatform defaultPlatform = ApplicationPlatform.iOS;
	public bool autoFade = true;

	//Needed for singleton objects so those won't reload the image everytime a gameobject is loaded
	public string basePath = string.Empty;

	void Start () {

		//If there is no reference to a texture, just return
		if(texture == null){
			return;
		}
		// Hidden first so the image appears only through the fade; with autoFade off it stays
		// transparent.
		texture.alpha = 0f;

		string path = basePath + GetTextureName();
		// A null result means no image exists at that path; the texture and scale are then left as
		// they were, but the fade still runs.
		Texture2D image = Resources.Load(path, typeof(Texture2D)) as Texture2D;
		if(image != null){
			texture.mainTexture = image;
			texture.transform.localScale = new Vector2(image.width,image.height);
		}
		if(autoFade){
			TweenAlpha.Begin(texture.gameObject, 0.5f, 1f);
		}
	}

	string GetTextureName(){

		string lang = GameData.Instance.LanguageList.LanguageCode;
		string platform = GetPlatform();

		//If a platform specific image was set, a specific name will be generated.
		string localFilename = platformSpecific ? platform + separator + filename : filename;
		//If a language specific image was set, a specific name will be generated.
		localFilename = languageSpecific ? lang + separator + localFilename : localFilename;

		return localFilename;
	}

	/// <summary>
	/// Editor and desktop builds fall back to defaultPlatform.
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
