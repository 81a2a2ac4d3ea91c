/*
 * Marks a no-spawn zone. While the object is enabled, its transform is in the path builder's
 * shared blocked-area list, and its renderer is removed at start so the zone stays invisible.
 */
using UnityEngine;

public class AreaBlockedForSpawn : MonoBehaviour
{
    void Start()
    {
        if (GetComponent<Renderer>())
        {
            Destroy(GetComponent<Renderer>());
        }
    }

    private void OnEnable()
    {
        StaticDrivingByRoadsPathBuilder.AreasBlockedForSpawn.Add(transform);
        Debug.Log("Add");
    }

    private void OnDisable()
    {
        StaticDrivingByRoadsPathBuilder.AreasBlockedForSpawn.Remove(transform);
        Debug.Log("Remove");
    }
}
