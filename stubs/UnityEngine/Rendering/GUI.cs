// Unity engine stand-in: the immediate-mode GUI calls the game makes in OnGUI (sent once a frame after LateUpdate).
// There is no screen: the labels of the frame's GUI pass are kept, for the host and tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text) { labels.Add(text); }
    }
}
