/*
 * A ScriptableObject asset, created from the editor's asset menu, that maps language names to
 * fonts.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "FontMap", menuName = "Localization/FontMap", order = 1)]
public class FontMap : ScriptableObject
{
    public List<LangFontPair> langfontpairs;

    public Font GetFontByID(string id)
    {
        // An empty list gives null; otherwise the first pair whose lang equals id supplies the
        // font.
        if (langfontpairs.Count > 0)
            return langfontpairs.Find(x => x.lang == id).font;
        return null;
    }
}
