/*
 * An empty marker component with only an empty constructor.
 */
using UnityEngine;
 
public class TitleScreenIntroSelector : MonoBehaviour
{
    public TitleScreenIntroSelector()
    {
    }
}
