using UnityEngine;

// Damage and ReloadTime are set by EnemyUnit for the unit's first weapon; a second weapon keeps
// its serialized values.
public abstract class Weapon : MonoBehaviour
{
    [SerializeField] private float _damage;
    [SerializeField] private float _reloadTime;

    public float Damage
    {
        get { return _damage; }
        set { _damage = value; }
    }

    public float ReloadTime
    {
        get { return _reloadTime; }
        set { _reloadTime = value; }
    }

    public abstract void Attack(Transform target);

    public virtual void Stop()
    {
    }
}
