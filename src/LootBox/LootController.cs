/*
 * Builds loot containers from LootItemScheme components on this object and its children, and hands
 * each rolled item to a LootApplier on the same object. Awake sets the static Instance, gathers
 * the schemes and requires the applier, throwing if it is missing. A container has
 * lootContainerSlotsAmount - 1 random slots, each a skin point, an upgrade point or empty,
 * followed by one experience slot. Slots whose type has no available scheme hold null. Items are
 * applied as they are rolled. CreateLoot also records the container in currentLoot, and ClearLoot
 * swaps that for a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LootBox
{
    public class LootController : MonoBehaviour
    {
        public static LootController Instance = null;

        [SerializeField] 
        private int lootContainerSlotsAmount = 3;
        
        [HideInInspector]
        public List<LootContainer> currentLoot = new List<LootContainer>();

        private List<LootItemScheme> schemes = new List<LootItemScheme>();
        private LootApplier applier;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                // Only this component is destroyed, and the init calls below still run for it.
                Destroy(this);
            }
            
            InitSchemes();
            InitApplier();
        }

        private void InitSchemes()
        {
            // Schemes are gathered once here, so schemes added later are never rolled.
            var schemeArray = GetComponentsInChildren<LootItemScheme>();
            foreach (var scheme in schemeArray)
            {
                schemes.Add(scheme);
            }
        }

        private void InitApplier()
        {
            applier = GetComponent<LootApplier>();
            if (applier == null)
            {
                throw new Exception($"There is no applier, attached to {gameObject.name} controller");
            }
        }
        
        public void CreateLoot()
        {
            var container = CreateLootContainer();
            currentLoot.Add(container);
        }

        private LootContainer CreateLootContainer()
        {
            List<LootItem> items = new List<LootItem>();

            // With the default of 3 slots, this loop fills 2 random slots and the experience slot
            // after it makes the third.
            for (int i = 0; i < lootContainerSlotsAmount - 1; i++)
            {
                // Integer Range excludes its max, so 0, 1 and 2 are equally likely, and 2 always
                // leaves the slot empty.
                int itemType = UnityEngine.Random.Range(0, 3);

                LootItem item = null;
                switch (itemType)
                {
                    case 0:
                        var skinScheme = GetAwailableSchemes(LootType.skinPoint);
                        if (skinScheme.Count > 0)
                        {
                            // Skin points are built as the LootSkinPoint subtype, while upgrade
                            // points use plain LootItem.
                            item = new LootSkinPoint(GetRandomScheme(skinScheme));
                            items.Add(item);
                        }
                        else
                        {
                            items.Add(null);
                        }

                        break;
                    case 1:
                        var upgradeScheme = GetAwailableSchemes(LootType.upgradePoint);
                        if (upgradeScheme.Count > 0)
                        {
                            item = new LootItem(GetRandomScheme(upgradeScheme));
                            items.Add(item);
                        }
                        else
                        {
                            items.Add(null);
                        }

                        break;
                    case 2:
                        items.Add(null);
                        break;
                }

                // Called for every slot, with null whenever the slot stayed empty.
                applier.ApplyLoot(item);
            }

            var experienceSchemes = GetAwailableSchemes(LootType.exp);
            if (experienceSchemes.Count > 0)
            {
                var itemExperience = new LootItem(GetRandomScheme(experienceSchemes));
                items.Add(itemExperience);
                applier.ApplyLoot(itemExperience);
            }
            else
            {
                // Adding null keeps the container at lootContainerSlotsAmount entries even when no
                // experience scheme is available.
                items.Add(null);
            }

            return new LootContainer(items);
        }

        /// <summary>
        /// Weighted pick: with weights 1 and 3 the first scheme wins for a roll up to 0.25. A zero
        /// total weight makes every share NaN, and then the last scheme is returned.
        /// </summary>
        private LootItemScheme GetRandomScheme(List<LootItemScheme> schemes)
        {
            float totalWeight = 0f;
            foreach (var scheme in schemes)
            {
                totalWeight += scheme.Weight;
            }

            // Dividing by the total turns each weight into a share of 1. Weights 2, 2 and 4 give
            // 0.25, 0.25 and 0.5, so a roll of 0.6 passes 0.25 and 0.5 and stops at the third
            // scheme, where the running total reaches 1.0.
            float normalizationParam = 1 / totalWeight;
            
            float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);

            float cumulativeShare = 0;
            for (int i = 0; i < schemes.Count; i++)
            {
                cumulativeShare += schemes[i].Weight * normalizationParam;
                
                // Float rounding can leave the running total slightly under a roll of 1, which
                // also ends in the last scheme.
                if (cumulativeShare >= randomValue)
                {
                    return schemes[i];
                }
            }

            return schemes[schemes.Count - 1];
        }

        private List<LootItemScheme> GetAwailableSchemes()
        {
            return schemes.Where(s => s.Awailable()).ToList();
        }

        private List<LootItemScheme> GetAwailableSchemes(LootType type)
        {
            return schemes.Where(s => s.Awailable() && s.Type == type).ToList();
        }

        /// <summary>
        /// Passes a whole container to the applier, separately from the per-item calls made while
        /// rolling.
        /// </summary>
        public void ApplyLoot(LootContainer lootContainer)
        {
            applier.ApplyLoot(lootContainer);
        }

        public void ClearLoot()
        {
            // The old list is replaced, not emptied, so references taken from currentLoot earlier
            // keep their containers.
            currentLoot = new List<LootContainer>();
        }
    }
}
