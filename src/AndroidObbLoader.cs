using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndroidObbLoader : MonoBehaviour
{
	string expPath, logtxt;
	bool alreadyLogged, downloadStarted;
	
	public  UILabel feedbackText;
	public 	UIButtonMessage downloadButton;
	
	bool hasAndroidAssets = false;
	public bool HasAndroidAssets
	{
		get{return this.hasAndroidAssets;}
	}

	void Start()
	{
		Time.timeScale	=	1.0f;

		if(!GooglePlayDownloader.RunningOnAndroid() || GameData.Instance.AndroidSingleBinary)
		{
            GameData.Instance.AndroidObbFilesLoaded = true;
			// The object goes at the end of the frame: without this, its Update would still run
			// this frame and leave the title screen for the next scene.
			this.enabled = false;
			GameObject.Destroy( this.gameObject );
            return;
		}

        feedbackText.text = "Unpacking external assets.";
        downloadButton.gameObject.SetActive( false );
	}


	void log(string t)
	{
		logtxt += t + "\n";
		print("MYLOG " + t);
	}

	void Update()
	{
		if(!GooglePlayDownloader.RunningOnAndroid())
		{
			Application.LoadLevel(Application.loadedLevel+1);
			return;
		}


		expPath = GooglePlayDownloader.GetExpansionFilePath();

		if (expPath == null)
		{
			feedbackText.text = ("External storage is not available!");
		}
		else
		{
			string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
			
			feedbackText.text =("Unpacking...");
			// alreadyLogged lets Update start the coroutine at most once, although this check runs
			// every frame.
			if (!alreadyLogged)
			{
				alreadyLogged = true;
				if (mainPath != null)
				{
                    feedbackText.text=("Loading...");
					
					StartCoroutine(loadLevel());
				}
				else
				{
					feedbackText.text =("Something went wrong!");
				}
				
			}
			
			// This runs every frame, so the prompt replaces "Unpacking..." on each frame while the
			// main file is still missing.
			if(mainPath == null)
			{
                feedbackText.text = "The game needs to download 75MB of game content. It's recommended that you use a WIFI connection.";
                downloadButton.gameObject.SetActive( true );
			}
		}
	}

	public void StartDownload()
	{
		UnityEngine.Debug.Log("Initiating Download of Obb file from Google Play Store");
		GameData.Instance.AndroidDidDownloadObb = true;
		GooglePlayDownloader.FetchOBB();

		StartCoroutine(loadLevel());
	}
	
	/// <summary>
	/// Polls every 0.5 s until the main path exists. downloadStarted then allows the load only
	/// once, because both Update and StartDownload can start this coroutine.
	/// </summary>
	protected IEnumerator loadLevel()
	{
		string mainPath;
		
		do
		{
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		}
		while(mainPath == null);	
		
		
		if(!downloadStarted)
		{
			downloadStarted = true;
			string uri = "file://" + mainPath;
			
			WWW www = WWW.LoadFromCacheOrDownload (uri, 0);
			yield return www;
			
			if (www.error != null)
			{
				log("wwww error " + www.error);
			}
			else
			{		
                feedbackText.text=("Assets loaded. Game Starting!");

                GameData.Instance.AndroidObbFilesLoaded = true;
                GameObject.Destroy( this.gameObject );
			}
		}
		
	}
}
