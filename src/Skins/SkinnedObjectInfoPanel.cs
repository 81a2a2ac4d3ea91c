/*
 * A panel that lists one SkinnedObject's skins as SkinInfo tiles and acts as their selection
 * controller. ShowSkinnedObjectInfo instantiates the prefab, places it and builds one tile per
 * skin, marking the worn one selected and every skin's points as shown. Selecting a tile asks
 * SkinController to put that skin on the object, raises OnSelectionChanged and plays the Focus
 * sound; CloseInfoPanel destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Selectable;
using System;


namespace Skins
{
    [RequireComponent(typeof(RectTransform))]
    public class SkinnedObjectInfoPanel : MonoBehaviour, ISelectionController
    {
        private const string infoPanelName = "SkinnedObjectInfoPanel";

        private SkinnedObject infoTarget;

        private ISelectableItem selected;

        public event Action<ISelectableItem> OnSelectionChanged;

        [SerializeField]
        private Vector2 screenPosition = new Vector2(0.3289f,0.3805f);

        private List<SkinInfo> skinInfos = new List<SkinInfo>();


        public static SkinnedObjectInfoPanel ShowSkinnedObjectInfo(SkinnedObject infoTarget, RectTransform parent)
        {
            var prefab = Resources.Load<SkinnedObjectInfoPanel>(infoPanelName);
            var position = Vector3.zero;

            var created = Instantiate(prefab, position, Quaternion.identity, parent);

            // Places the panel at a fraction of the parent's rect: a 1000×600 parent with the
            // default screenPosition gives local position (328.9, 228.3).
            position = new Vector3(created.transform.parent.GetComponent<RectTransform>().rect.width * created.screenPosition.x, created.transform.parent.GetComponent<RectTransform>().rect.height * created.screenPosition.y, 0f);

            created.transform.localPosition = position;
            created.InitInfo(infoTarget);
            return created;
        }

        public void CloseInfoPanel()
        {
            Destroy(gameObject);
        }

        private void InitInfo(SkinnedObject infoTarget)
        {
            this.infoTarget = infoTarget;
            var skins = infoTarget.GetAllSkins();
           
            var parent = GetComponent<RectTransform>();

            for (int i = 0; i < skins.Count; i++)
            {
                var skinInfo = SkinInfo.CreateSkinInfo(skins[i], parent);
                // Calling OnSelected here also stops any flashing, so the worn skin's tile does
                // not flash.
                if (infoTarget.CurrentSkinKey == skins[i].Key)
                {
                    skinInfo.OnSelected();
                    selected = skinInfo;
                }

                // Must follow CreateSkinInfo, which reads NewPoints to decide on flashing; this
                // call moves those points into OldPoints.
                skins[i].SetPointsShown();
                skinInfos.Add(skinInfo);
            }
        }

        public void ChangeSelection(ISelectableItem newSelected)
        {
            // Reselecting the current item does nothing, not even the sound.
            if (newSelected != selected)
            {
                if (selected != null)
                {
                    selected.OnDeselected();
                }

                if (newSelected != null)
                {
                    switch (newSelected.SelectionType)
                    {
                        // A nullSelection item clears the selection; for any type other than these
                        // two, selected keeps the previous item, which was just deselected and is
                        // selected again below.
                        case SelectableItemType.defaultSelection:
                            selected = newSelected;
                            break;
                        case SelectableItemType.nullSelection:
                            selected = null;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    selected = newSelected;
                }

                if (selected != null)
                {
                    selected.OnSelected();
                    SetSelection();
                }
                if (OnSelectionChanged != null)
                {
                    OnSelectionChanged(selected);
                }

                SoundPlayer.Instance.Play("Focus");
            }
        }

        private void SetSelection()
        {
            // Casts the selected item to SkinInfo; a false result from SkinController only logs a
            // warning and leaves the tile selected.
            var skin = (selected as SkinInfo).InfoTarget;

            if (SkinController.Instance.SetSkin(infoTarget.Key, skin.Key))
            {
                Debug.Log("Skin changing completed sucessfully");
            }
            else
            {
                Debug.LogWarning(string.Format("There is no {0} skin on {1}", skin.Key.ToString("G"), infoTarget.gameObject.name));
            }
        }
    }
}
