/*
 * On Awake, sets this object's UILabel to the language list value for stringCode, and leaves the
 * text unchanged when that value is empty.
 */
using UnityEngine;

public class LANROTOAutoTranslateLabel : MonoBehaviour
{
    public UILabel labelToTranslate;
    public string stringCode;

    void Awake()
    {
        labelToTranslate = (UILabel)gameObject.GetComponent(typeof(UILabel));

		if ( labelToTranslate==null )
		{
			return;
		}

		string translatedString = GameData.Instance.LanguageList.GetValueForKey( stringCode );

		if ( translatedString!=string.Empty )
		{
			labelToTranslate.text = translatedString;
		}
    }
}
