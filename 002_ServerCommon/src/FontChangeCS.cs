/*
 * On Awake, replaces the font of the UILabels under this object, inactive ones included, with a
 * font for the client language taken from ManagerCS. Only labels that use a dynamic font named
 * BaseFont are changed; labels with bitmap fonts and any other labels keep their font.
 */
using UnityEngine;

public class FontChangeCS : MonoBehaviour
{
    public static Font EditorFont = null;

    void Awake()
    {
        UILabel[] _LabelASC = gameObject.GetComponentsInChildren<UILabel>(true);
        Font _Font = null;

        if (_LabelASC == null) 
        {
            return;
        }


        // For KR, or for any language whose ManagerCS font is null, the method returns early, so
        // the labels keep BaseFont.
        if (ApplicationData.ClientLanguage.Equals("JP") == true)
        {
            _Font = ManagerCS.instance.JapanFont;
        }
        else if (ApplicationData.ClientLanguage.Equals("CN") == true)
        {
            _Font = ManagerCS.instance.ChinaFont;
        }
        else if (ApplicationData.ClientLanguage.Equals("TW") == true)
        {
            _Font = ManagerCS.instance.ChinaFont;
        }
        else if (ApplicationData.ClientLanguage.Equals("KR") == true)
        {
        }
        else
        {
            _Font = ManagerCS.instance.GlobalFont;
        }

        if (_Font == null) 
        {
            return;
        }


        for (int i = 0; i < _LabelASC.Length; i++ )
        {
            if (_LabelASC[i].bitmapFont != null)
            {
                continue;
            }

            if (_LabelASC[i].trueTypeFont == null) 
            {
                continue;   
            }

            if (_LabelASC[i].trueTypeFont.name.Equals("BaseFont") == false)
            {
                continue;
            }

            _LabelASC[i].trueTypeFont = null;
            _LabelASC[i].trueTypeFont = _Font;

            // Requests glyphs for the label's current text from the new dynamic font.
            _LabelASC[i].trueTypeFont.RequestCharactersInTexture(_LabelASC[i].text);
        
        }       
    }

}//public class FontChangeCS : MonoBehaviour
