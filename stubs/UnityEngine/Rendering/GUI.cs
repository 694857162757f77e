// Unity engine stand-in: the immediate-mode GUI calls the game makes in OnGUI. There is no screen, so nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }
}
