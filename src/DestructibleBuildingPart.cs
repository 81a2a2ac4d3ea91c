/*
 * Lets a falling building piece destroy any DestructibleObject on the Props layer that it hits,
 * and removes the piece one second after it touches the Ground layer.
 */
using UnityEngine;

public class DestructibleBuildingPart : MonoBehaviour
{
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Props"))
        {
            var destructible = other.gameObject.GetComponent<DestructibleObject>();
            if (destructible)
            {
                destructible.DestroyObject();
            }
        }

        if (other.collider.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            Destroy(gameObject, 1.0f);
        }
    }
}
