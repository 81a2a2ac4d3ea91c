/*
 * Owns the skins of one object and records which of them is worn, keeping the worn skin's key in
 * PlayerPrefs under "{key}_currentSkinKey". Awake restores that key, and Start hooks into every
 * Skin's events to re-raise them with this object as sender, hides all skin models and shows the
 * current one. SetSkin switches the visible model and saves the choice; the remaining queries
 * report the skins and their pending points to callers.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;


namespace Skins
{
    public class SkinnedObject : MonoBehaviour
    {
        [SerializeField]
        private SkinnedObjectKey key;

        [SerializeField]
        private List<Skin> skins = new List<Skin>();

        /// <summary>
        /// After Awake this always names a listed skin, since both load paths and SetSkin only
        /// assign keys that HasSkin or GetSkin found.
        /// </summary>
        private SkinKey currentSkinKey;

        private List<Skin> oldSkins = new List<Skin>();
        private List<Skin> newSkins = new List<Skin>();

        public SkinnedObjectKey Key
        {
            get { return key; }
        }

        public SkinKey CurrentSkinKey
        {
            get { return currentSkinKey; }
        }

        private Skin CurrentSkin
        {
            get { return GetSkin(currentSkinKey); }
        }

        public event Action OnSkinShown;

        public event Action<SkinnedObject, Skin> OnSkinChanged;
        public event Action<SkinnedObject, Skin> OnSkinCollected;
        public event Action<SkinnedObject, Skin> OnSkinPointAdded;


        private void Awake()
        {
            Load();
            Validate();
        }

        private void Start()
        {
            foreach (var skin in skins)
            {
                skin.OnSkinShown += SkinShown;
                skin.OnSkinCollected += SkinCollected;
                skin.OnSkinPointAdded += SkinPointAdded;
                // Every skin model is hidden first so that only the current one is visible after
                // ApplySkin.
                skin.SkinGameObject.SetActive(false);
            }

            var activeSkin = GetSkin(currentSkinKey);

            ApplySkin(activeSkin);
        }

        private void SkinPointAdded(Skin skin)
        {
            if (OnSkinPointAdded != null)
            {
                OnSkinPointAdded(this, skin);
            }
        }

        private void SkinCollected(Skin skin)
        {
            if (OnSkinCollected != null)
            {
                OnSkinCollected(this, skin);
            }
        }

        /// <summary>
        /// An unknown key returns false and changes nothing. CancelSkin reads CurrentSkin, so it
        /// must run before currentSkinKey changes; otherwise the old model would stay visible.
        /// </summary>
        public bool SetSkin(SkinKey skinKey)
        {
            var skin = GetSkin(skinKey);

            if (skin != null)
            {
                CancelSkin(CurrentSkin);
                currentSkinKey = skinKey;
                SaveCurrentSkinKey();
                ApplySkin(skin);
                if (OnSkinChanged != null)
                {
                    OnSkinChanged(this, skin);
                }
                return true;
            }
            return false;
        }

        public Skin GetSkin(SkinKey skinKey)
        {
            // List.Find returns the first skin with the key, or null if none matches.
            return skins.Find(x => x.Key == skinKey);
        }

        public List<Skin> GetAllSkins()
        {
            // Returns the live list, not a copy, so callers see and change the same skins.
            return skins;
        }

        public bool HasSkin(SkinKey skinKey)
        {
            var skin = GetSkin(skinKey);

            if (skin != null)
            {
                return true;
            }

            return false;
        }

        public bool HasSkin(Skin skin)
        {
            return skins.Contains(skin);
        }

        /// <summary>
        /// True if any skin has unshown points, locked or not.
        /// </summary>
        public bool HasNewSkinPoints()
        {
            foreach (var skin in skins)
            {
                if (skin.NewPoints > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Narrower than HasNewSkinPoints: the skin must also be available while it still has
        /// points not yet shown.
        /// </summary>
        public bool HasNewSkins()
        {
            foreach (var skin in skins)
            {
                if (skin.NewPoints > 0 && skin.Awailable)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Counts skins by the same test as HasNewSkins; for example, two unlocked skins with
        /// pending points give 2.
        /// </summary>
        public int GetNewSkinsCount()
        {
            int count = 0;
            foreach (var skin in skins)
            {
                if (skin.NewPoints > 0 && skin.Awailable)
                {
                    count++;
                }
            }

            return count;
        }

        private void Save()
        {
            SaveCurrentSkinKey();
        }

        private void SaveCurrentSkinKey()
        {
            PlayerPrefs.SetInt(string.Format("{0}_{1}", key.ToString("G"), "currentSkinKey"), (int)currentSkinKey);
        }

        private void Load()
        {
            LoadCurrentSkinKey();
        }

        private void LoadCurrentSkinKey()
        {
            var id = string.Format("{0}_{1}", key.ToString("G"), "currentSkinKey");
            // The saved key is used only if it still matches a listed skin; otherwise the fallback
            // reads skins[0], so the list must then hold at least one skin.
            if (PlayerPrefs.HasKey(id) && HasSkin((SkinKey)PlayerPrefs.GetInt(id)))
            {
                currentSkinKey = (SkinKey)PlayerPrefs.GetInt(id);
            }
            else
            {
                // On the first run, or when the saved key is no longer in the list, the first
                // listed skin becomes current and is saved at once.
                currentSkinKey = skins[0].Key;
                SaveCurrentSkinKey();
            }
        }

        private void SkinShown()
        {
            if (OnSkinShown != null)
            {
                OnSkinShown();
            }
        }

        private void CancelSkin(Skin skin)
        {
            // Models are optional: a skin without one is skipped when hiding or showing.
            if (skin.SkinGameObject != null)
            {
                skin.SkinGameObject.SetActive(false);
            }
        }

        private void ApplySkin(Skin skin)
        {
            if (skin.SkinGameObject != null)
            {
                skin.SkinGameObject.SetActive(true);
            }
        }

        private void Validate()
        {
            // Throws during Awake for an object left at SkinnedObjectKey.none.
            if (key == SkinnedObjectKey.none)
                throw new Exception(string.Format("{0} has invalid skinnedObjectKey", gameObject.name));
        }
    }
}
