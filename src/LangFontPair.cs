/*
 * One serialized entry in a FontMap, pairing a language name with its font.
 */
using System;
using UnityEngine;

[Serializable]
public class LangFontPair
{
    public string lang;
    public Font font;
}
