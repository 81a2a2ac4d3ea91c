using UnityEngine;
/// <summary>
/// Типа что-то уничтожимое, что не стоит в каждом юните в параметрах
/// </summary>
public class DestructibleProps : DestructibleObject
{
    /// <summary>
    /// Any contact with the Player-tagged object destroys it, no matter its health.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            DestroyObject();
        }
    }
}
