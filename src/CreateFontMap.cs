/*
 * Holds only the resource path constant for a font map asset.
 */
using UnityEngine;

public class CreateFontMap
{
    private const string ASSET_NAME = "Localization/FontMap.asset";
}
