using UnityEngine;

// An ability found by its id; its data comes from the owner's controller through SetData.
public abstract class Ability : MonoBehaviour
{
    [SerializeField] private string _abilityId;

    private AbilityData _data;

    public string AbilityId
    {
        get { return _abilityId; }
    }

    public AbilityData Data
    {
        get { return _data; }
    }

    public void SetData(AbilityData data)
    {
        _data = data;
    }

    // Does nothing while the ability cools down; otherwise starts the cooldown and uses it.
    public void Activate()
    {
        if (!_data.IsReady)
        {
            return;
        }

        _data.ResetCooldown();
        Use();
    }

    protected abstract void Use();
}
