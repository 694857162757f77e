/*
 * Receives the press message for a menu button; the pressed state is checked but triggers nothing.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	public void OnPress(bool isPressed)
    {
        if(isPressed) {
        }
    }
}
