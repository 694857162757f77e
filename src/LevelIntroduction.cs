using UnityEngine;

public class LevelIntroduction : MonoBehaviour
{
	public string movieName = "GameIntroduction.mp4";
	
	void Start()
	{
		#if !UNITY_WEBPLAYER
		Handheld.PlayFullScreenMovie( movieName, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		#endif

		if(Application.loadedLevel < Application.levelCount - 3)
			GameData.Instance.SceneTransition.LoadScene(Application.loadedLevel + 1, "loading");
		else	
			GameData.Instance.SceneTransition.LoadScene((int)GameLevel.LevelSelect, "loading");
	}
}
