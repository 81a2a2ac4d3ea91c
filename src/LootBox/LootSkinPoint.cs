using System.Collections.Generic;
using Skins;

namespace LootBox
{
    /// <summary>
    /// Skin points for one skin, picked at random among those not yet available; null when every
    /// skin is available.
    /// </summary>
    public class LootSkinPoint : LootItem
    {
        public readonly Skin skin;

        public LootSkinPoint(LootItemScheme scheme) : base(scheme)
        {
            var lockedSkins = new List<Skin>();
            foreach (var skinnedObject in SkinController.Instance.GetAllSkinnedObjects())
            {
                lockedSkins.AddRange(skinnedObject.GetAllSkins().FindAll(x => !x.Awailable));
            }
            if (lockedSkins.Count > 0)
            {
                skin = lockedSkins[UnityEngine.Random.Range(0, lockedSkins.Count)];
            }
        }
    }
}
