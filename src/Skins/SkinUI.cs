/*
 * Instance, set in Awake, opens and closes object info panels: ShowSkinnedObjectInfo closes any
 * open panel before creating the next, and CloseSkinnedObjectInfo clears the reference so a second
 * close does nothing.
 */
using UnityEngine;

namespace Skins
{
    /// <summary>
    /// Shows one SkinnedObjectInfoPanel at a time inside its own rect.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class SkinUI : MonoBehaviour
    {
        private static SkinUI _instance;

        private SkinnedObjectInfoPanel infoPanel;

        public static SkinUI Instance
        {
            get { return _instance; }
        }

        private void Awake()
        {
            // Each Awake overwrites it, so the last SkinUI to wake wins.
            _instance = this;
        }

        public void ShowSkinnedObjectInfo(SkinnedObject target)
        {
            CloseSkinnedObjectInfo();
            infoPanel = SkinnedObjectInfoPanel.ShowSkinnedObjectInfo(target, GetComponent<RectTransform>());
        }

        public void CloseSkinnedObjectInfo()
        {
            if (infoPanel != null)
            {
                infoPanel.CloseInfoPanel();
                infoPanel = null;
            }
        }
    }
}
