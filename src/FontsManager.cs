/*
 * Replaces the font of each UI Text with the font mapped to the current language. It runs once at
 * Start and again whenever ChangeFont is picked from the component's context menu. Texts listed in
 * ignoredTexts keep their font. So do texts on game objects whose names match an entry in
 * ignoredGameObjectsWithNames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class FontsManager : MonoBehaviour
{
    public FontMap fontMap;

    public List<Text> ignoredTexts = new List<Text>();
    public List<string> ignoredGameObjectsWithNames = new List<string>();

    private void Start()
    {
        ChangeFont();
    }

    [ContextMenu("ChangeFont")]
    public void ChangeFont()
    {
        // FindObjectsOfTypeAll also returns inactive objects, so hidden texts are switched too.
        Text[] texts = Resources.FindObjectsOfTypeAll<Text>();
        SwitchTexts(ignoredGameObjectsWithNames, texts);
    }

    void SwitchTexts(List<string> ignoredGameObjectsWithNames, Text[] texts)
    {
        foreach (Text t in texts)
        {
            if (!ignoredTexts.Contains(t) && !Containts(ignoredGameObjectsWithNames, t.gameObject))
            {
                // The font is looked up once per text, so a language with no mapped font logs one
                // error for every text that is not ignored.
                Font font = XLocalization.GetCurrentFont(fontMap);
                if (font != null)
                {
                    t.font = font;
                }
                else
                {
                    Debug.LogError(string.Format("Font for current language not found. Current language is {0}", XLocalization.language));
                }
            }
        }
    }

    bool Containts(List<string> ignoredGameObjectsWithNames, GameObject gameObjectIgnored)
    {
        foreach (string ignoredName in ignoredGameObjectsWithNames)
        {
            string gameobjectIgnoredName = gameObjectIgnored.name;
            // Also matches the name Unity gives instantiated copies, e.g. the ignored name "Panel"
            // matches an object named "Panel(Clone)".
            if (ignoredName == gameobjectIgnoredName || ignoredName + "(Clone)" == gameobjectIgnoredName)
            {
                return true;
            }
        }
        return false;
    }
}
