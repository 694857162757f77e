/*
 * Shows an image on an NGUI texture, preferring a copy already stored in persistentDataPath under
 * the generated name. Otherwise it fetches basePath plus that name with WWW, either as given or,
 * when isLocal, as a file under the application data folder. Start chooses the source, and the
 * LoadTexture coroutine fetches, applies, saves and fades. textureName is the state they share:
 * Start sets it before LoadTexture uses it as the save name.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// This script loads external language textures without worring whether they exist locally (cached copy) or you need to download them (using WWW)
/// It is best set to addhoc textures since those images are heavyweight compared to sprites
/// </summary>

public class LANROTOLanguageTexture : MonoBehaviour {

	public UITexture texture;
	public string filename;
	public bool platformSpecific;
	public bool languageSpecific;
	public bool isLocal;

	public string separator = "-";
	public ApplicationPlatform defaultPlatform = ApplicationPlatform.iOS;
	public bool autoFade = true;

	//Needed for singleton objects so those won't reload the image everytime a gameobject is loaded
	public string basePath = string.Empty;

	/// <summary>
	/// Set in Start; LoadTexture passes it to SaveTextureToFile as the name for a downloaded image.
	/// </summary>
	string textureName = string.Empty;

	void Start () {

		//If there is no reference to a texture, just return
		if(texture == null){
			return;
		}
		texture.alpha = 0f;

		textureName = GetTextureName();
		string path = basePath + textureName;
		// The cached copy is looked up by the generated name alone, without basePath.
		string finalpath = Path.Combine(Application.persistentDataPath, textureName);
		if(File.Exists(finalpath)){
			// A cached hit loads with save off, so the file is not written again.
			StartCoroutine(LoadTexture(texture, "file://" + finalpath));
			return;
		}

		if(isLocal){
			// With isLocal, the path becomes a file URL under Application.dataPath.
			path = "file://" + Path.Combine(Application.dataPath, path);
		}
		Debug.Log("Text: " + path);
		// save is true only on this branch, where no cached copy was found.
		StartCoroutine(LoadTexture(texture, path, true));

	}

	public IEnumerator LoadTexture(UITexture texture, string path, bool save = false) {

		WWW www = new WWW(path);
		// Waits until the request finishes or fails.
		yield return www;
		// On error the texture stays unchanged, yet the fade below still runs.
		if (www.error == null) {
			texture.mainTexture = www.texture;
			texture.transform.localScale = new Vector2(www.texture.width,www.texture.height);
			// Images loaded with isLocal are never saved.
			if(save && !isLocal){
				ImageUtilities.SaveTextureToFile(www.texture, textureName);
			}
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
