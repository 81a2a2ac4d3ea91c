/*
 * Tracks collection progress for one skin of a SkinnedObject found among its parents: points the
 * player has already been shown (oldPoints), points not yet shown (newPoints), and whether the
 * skin is unlocked. Each value is kept in PlayerPrefs under a key built from the owner's key, this
 * skin's key and the field name, such as "{object}_{skin}_newPoints". AddPoints grows newPoints
 * and raises events, SetPointsShown folds newPoints into oldPoints, and Awake loads everything
 * before Validate checks the keys.
 */
using System;
using UnityEngine;

namespace Skins
{
    public class Skin : MonoBehaviour
    {
        [SerializeField]
        private SkinKey key;

        [SerializeField]
        private GameObject _skinGameObject;

        [SerializeField]
        private Sprite sprite;

        [SerializeField]
        private Sprite backgroundSprite;

        [SerializeField]
        private int minPoints;

        public int maxPoints = 3;

        private int oldPoints;
        private int newPoints;

        /// <summary>
        /// Unlock flag read from PlayerPrefs; once saved as 1, the skin stays available even if
        /// maxPoints is later raised above its points.
        /// </summary>
        private bool awailable;

        private SkinnedObject skinnedObject;

        public SkinKey Key
        {
            get { return key; }
        }

        public GameObject SkinGameObject
        {
            get { return _skinGameObject; }
        }

        public Sprite Sprite
        {
            get { return sprite; }
        }

        public Sprite BackgroundSprite
        {
            get { return backgroundSprite; }
        }

        public int MinPoints
        {
            get { return minPoints; }
        }

        public int MaxPoints
        {
            get { return maxPoints; }
        }

        public int CurrentPoints
        {
            get { return oldPoints + newPoints; }
        }

        public int OldPoints
        {
            get { return oldPoints; }
        }

        public int NewPoints
        {
            get { return newPoints; }
        }

        public bool Awailable
        {
            get
            {
                return CurrentPoints >= MaxPoints || awailable;
            }
        }


        public float AwailabilityPercentage
        {
            get
            {
                // For example, MaxPoints 3 and CurrentPoints 2 give 0.667, while an available skin
                // always reports 1 whatever its points.
                if (Awailable)
                    return 1f;
                else
                    return (float)CurrentPoints / maxPoints;
            }
        }


        public event Action OnSkinShown;
        public event Action<Skin> OnSkinCollected;
        public event Action<Skin> OnSkinPointAdded;

        private void Awake()
        {
            Init();
            Load();
            Validate();
        }

        /// <summary>
        /// Points are only added while the skin is locked, so a collected skin ignores further
        /// amounts. OnSkinCollected fires only on the call that crosses MaxPoints, for example 2 of
        /// 3 plus 1. Availability is saved and OnSkinPointAdded is raised on every call, locked or
        /// not.
        /// </summary>
        public void AddPoints(int amount)
        {
            if (!Awailable)
            {
                newPoints += amount;
                SaveNewPoints();
                if (Awailable && OnSkinCollected != null)
                {
                    OnSkinCollected(this);
                }
            }
            SaveAwailability();
            if (OnSkinPointAdded != null)
            {
                OnSkinPointAdded(this);
            }
        }

        /// <summary>
        /// Marks pending points as seen: old 1 and new 2 become old 3 and new 0, then everything is
        /// saved. CurrentPoints is unchanged by this.
        /// </summary>
        public void SetPointsShown()
        {
            oldPoints += newPoints;
            newPoints = 0;
            Save();
            if (OnSkinShown != null)
            {
                OnSkinShown();
            }
        }

        public void Save()
        {
            SavePoints();
            SaveAwailability();
        }


        private void SavePoints()
        {
            SaveNewPoints();
            SaveOldPoints();
        }

        private void SaveOldPoints()
        {
            PlayerPrefs.SetInt(string.Format("{0}_{1}_{2}", skinnedObject.Key.ToString("G"), key.ToString("G"), "oldPoints"), oldPoints);
        }

        private void SaveNewPoints()
        {
            PlayerPrefs.SetInt(string.Format("{0}_{1}_{2}", skinnedObject.Key.ToString("G"), key.ToString("G"), "newPoints"), newPoints);
        }

        private void SaveAwailability()
        {
            PlayerPrefs.SetInt(string.Format("{0}_{1}_{2}", skinnedObject.Key.ToString("G"), key.ToString("G"), "Awailability"), Awailable ? 1 : 0);
        }

        private void Load()
        {
            // Availability must load first because LoadOldPoints reads the awailable field.
            LoadAwailability();
            LoadPoints();
        }

        private void LoadPoints()
        {
            LoadOldPoints();
            LoadNewPoints();
        }

        private void LoadAwailability()
        {
            awailable = PlayerPrefs.GetInt(string.Format("{0}_{1}_{2}", skinnedObject.Key.ToString("G"), key.ToString("G"), "Awailability"), 0) == 1;
        }

        private void LoadOldPoints()
        {
            // An unlocked skin gets oldPoints set to MaxPoints instead of the stored value, so
            // CurrentPoints is at least MaxPoints.
            if (awailable)
                oldPoints = MaxPoints;
            else
                oldPoints = PlayerPrefs.GetInt(string.Format("{0}_{1}_{2}", skinnedObject.Key.ToString("G"), key.ToString("G"), "oldPoints"), 0);
        }

        private void LoadNewPoints()
        {
            newPoints = PlayerPrefs.GetInt(string.Format("{0}_{1}_{2}", skinnedObject.Key.ToString("G"), key.ToString("G"), "newPoints"), 0);
        }

        /// <summary>
        /// Caches the nearest SkinnedObject on this object or its parents; every PlayerPrefs key
        /// used by this class depends on it.
        /// </summary>
        private void Init()
        {
            if (skinnedObject == null)
            {
                skinnedObject = GetComponentInParent<SkinnedObject>();
            }
        }

        private void Validate()
        {
            // Throws during Awake for a skin left at SkinKey.none or placed outside any
            // SkinnedObject.
            if (key == SkinKey.none)
            {
                throw new Exception(string.Format("{0} has invalid key", gameObject.name));
            }
            if (skinnedObject == null)
            {
                throw new Exception(string.Format("Skin {0} has no SkinnedObject to be attached to", gameObject.name));
            }
        }
    }
}
