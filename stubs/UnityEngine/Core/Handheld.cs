// Unity engine stand-in: Handheld. A full-screen movie returns at once (no device here).
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { CancelOnInput = 2 }
    public enum FullScreenMovieScalingMode { AspectFit = 1 }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }
}
