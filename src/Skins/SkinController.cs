/*
 * Awake records this as the instance and collects every SkinnedObject below it, inactive ones
 * included, in hierarchy order. The queries search that list and return the first match or null,
 * and SetSkin passes the request to the object that has the given key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Skins
{
    /// <summary>
    /// Holds the SkinnedObjects below it and answers for all of them.
    /// </summary>
    public class SkinController : MonoBehaviour
    {
        private static SkinController _instance;

        private List<SkinnedObject> skinnedObjects = new List<SkinnedObject>();

        public static SkinController Instance
        {
            get { return _instance; }
        }

        private void Awake()
        {
            _instance = this;
            skinnedObjects.AddRange(GetComponentsInChildren<SkinnedObject>(true));
        }

        public List<SkinnedObject> GetAllSkinnedObjects()
        {
            // This returns the list itself rather than a copy, so any change a caller makes to it
            // changes the controller's list.
            return skinnedObjects;
        }

        public SkinnedObject HasNewSkins()
        {
            return skinnedObjects.Find(x => x.HasNewSkins());
        }

        public SkinnedObject HasNewSkinPoints()
        {
            return skinnedObjects.Find(x => x.HasNewSkinPoints());
        }

        public bool SetSkin(SkinnedObjectKey skinnedObjectKey, SkinKey skinKey)
        {
            // Returns false when no object has the key; otherwise the result is that object's own
            // SetSkin answer.
            var skinnedObject = skinnedObjects.Find(x => x.Key == skinnedObjectKey);
            if (skinnedObject == null)
            {
                return false;
            }
            return skinnedObject.SetSkin(skinKey);
        }
    }
}
