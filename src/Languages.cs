/*
 * Chooses the game's language once and hands it to XLocalization. The static constructor fills the
 * list of supported language names, and a name's position in that list becomes
 * XLocalization.langIndex. Init uses AppInfo's default language if it is supported, then the
 * device language if supported, and otherwise English. Calls after the first do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class Languages
{
    static List<string> langMap;

    static Languages()
    {
        langMap = new List<string>();

        langMap.Add("English");
        langMap.Add("Russian");
        langMap.Add("Spanish");
        langMap.Add("Chinese");
        langMap.Add("Portuguese");
        langMap.Add("Turkish");
    }

    static bool _wasInit = false;

    public static void Init()
    {
        if (!_wasInit)
        {
            _wasInit = true;

            string lang = "English";
            if (CheckLanguage(AppInfo.Instance.DefaultLanguage.ToString()))
            {
                lang = AppInfo.Instance.DefaultLanguage.ToString();
            }
            else
            {
                string systemLang;
                // Every Chinese variant becomes "Chinese" so it matches the supported list; other
                // languages use their enum name, e.g. Russian gives "Russian".
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.ChineseSimplified:
                    case SystemLanguage.ChineseTraditional:
                    case SystemLanguage.Chinese:
                        {
                            systemLang = SystemLanguage.Chinese.ToString();
                            break;
                        }
                    default:
                        {
                            systemLang = Application.systemLanguage.ToString();
                            break;
                        }
                }

                if (CheckLanguage(systemLang))
                {
                    lang = systemLang;
                }

                
            }
            Debug.Log("[Languages] SYSTEM LANGUAGE: " + Application.systemLanguage.ToString());

            // langIndex must be set before language, because the language setter reloads the table
            // using langIndex to pick the column; e.g. Spanish gives index 2.
            XLocalization.langIndex = langMap.IndexOf(lang);
            XLocalization.language = lang;

            Debug.Log("[Languages] Language set to: " + XLocalization.language);
        }

    }

    /// <summary>
    /// True when lang exactly equals one of the supported names; the comparison is case-sensitive.
    /// </summary>
    static bool CheckLanguage(string lang)
    {
        string res = langMap.Find((x) => x == lang);
        if (res == null)
            return false;
        return true;
    }
}
