/*
 * Inspector-set description of one loot kind: its type, amount bounds, sprite and pick weight.
 * Weight and Awailable are virtual, so a subclass can change its odds or remove itself from rolls.
 * Here every scheme is available.
 */
using UnityEngine;

namespace LootBox
{
    public class LootItemScheme : MonoBehaviour
    {
        [SerializeField]
        protected LootType type;
        [SerializeField]
        protected int minAmount;
        [SerializeField]
        protected int maxAmount;
        [SerializeField]
        protected Sprite sprite;

        public float weight;

        public LootType Type => type;
        public int MinAmount => minAmount;
        public int MaxAmount => maxAmount;
        public Sprite Sprite => sprite;

        public virtual float Weight => weight;

        public virtual bool Awailable()
        {
            return true;
        }
    }
}
