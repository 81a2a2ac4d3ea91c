/*
 * At start, picks a highlight for each skinned object's selectable model. A one-time flash on
 * every model runs once the stored city visit count reaches a threshold, and a PlayerPrefs flag
 * keeps it from running again. After that, each model with new skin points either flashes, when it
 * also has new skins, or gets a steady highlight. On disable, highlighting is cleared from every
 * model except the one currently selected. All intensities and the flash frequency are inspector
 * values passed to the model's Flash and Highlight calls.
 */
using System;
using Skins;
using UnityEngine;

namespace Highlightable
{
    public class HighlightingController : MonoBehaviour
    {
        [SerializeField] 
        private float newPointHighlightIntensity = 0.002f;
        [SerializeField] 
        private float newSkinHighlightStartIntensity = 0.002f;
        [SerializeField] 
        private float newSkinHighlightEndIntensity = 0.012f;
        [SerializeField] 
        private float secondCityVisitHighlightStartIntencity = 0.002f;
        [SerializeField] 
        private float secondCityVisitHighlightEndIntencity = 0.012f;
        [SerializeField] 
        private float flashingFrequency = 0.5f;
        /// <summary>
        /// The stored visit count must be at least this for the one-time flash. With the default of
        /// 2, at least two visits must be recorded.
        /// </summary>
        [SerializeField] 
        private int cityVisits = 2;

        private const string flashingWasKey = "FlashingWasKey";
        
        private void Start()
        {           
            var skins = SkinController.Instance.GetAllSkinnedObjects();

            // A flag of 0 means the one-time flash has not run yet. It is set to 1 after the loop,
            // so later starts skip this block.
            if (PlayerPrefs.GetInt(flashingWasKey, 0) == 0 && GameCounters.CityVisitCounter.GetCityVisits() >= cityVisits)
            {
                foreach (var skin in skins)
                {
                    if (skin != null)
                    {
                        var skinModel = skin.GetComponent<Selectable.SelectableModel>();
                        if (skinModel != null)
                        {
                            HighlightSecondCityVisit(skinModel);
                        }
                    }
                }

                PlayerPrefs.SetInt(flashingWasKey, 1);
            }

            // This loop runs after the one-time flash, so one model can receive both calls in the
            // same Start.
            foreach (var skin in skins)
            {
                // Like the loop above, this one skips null entries; a model without a
                // SelectableModel throws.
                if (skin == null)
                {
                    continue;
                }
                var skinModel = skin.GetComponent<Selectable.SelectableModel>();
                if (skinModel != null)
                {
                    // Models without new skin points are left unchanged. Having new skins as well
                    // picks flashing over the steady point highlight.
                    if (skin.HasNewSkinPoints())
                    {
                        if (skin.HasNewSkins())
                        {
                            HighlightNewSkin(skinModel);
                        }
                        else
                        {
                            HighlightNewSkinPoints(skinModel);
                        }
                    }
                }
                else
                {
                    throw new Exception($"{skin.gameObject} object has no selectableModel attached to it");
                }
            }
        }

        private void OnDisable()
        {
            var skins = SkinController.Instance.GetAllSkinnedObjects();
            // The selected model is skipped below, so its highlighting survives this component
            // being disabled.
            var selectedSkin = Selectable.ModelSelectionController.Instance.Selected as Selectable.SelectableModel;
            foreach (var skin in skins)
            {
                if (skin != null)
                {
                    var skinModel = skin.GetComponent<Selectable.SelectableModel>();
                    if (skinModel != null && skinModel != selectedSkin)
                    {
                        skinModel.ClearHighlighting();
                    }
                }
            }
        }

        private void HighlightSecondCityVisit(Selectable.SelectableModel model)
        {
            model.Flash(secondCityVisitHighlightStartIntencity, secondCityVisitHighlightEndIntencity, flashingFrequency);
        }

        private void HighlightNewSkin(Selectable.SelectableModel model)
        {
            model.Flash(newSkinHighlightStartIntensity, newSkinHighlightEndIntensity, flashingFrequency);
        }

        private void HighlightNewSkinPoints(Selectable.SelectableModel model)
        {
            model.Highlight(newPointHighlightIntensity);
        }
    }
}
