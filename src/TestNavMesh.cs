/*
 * Debug view that recomputes a road path from _car to _targetPos every 3 seconds. It destroys the
 * previous markers and places a cube, parented to this object, at each returned point.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestNavMesh : MonoBehaviour
{
    public Transform _targetPos;
    public Transform _car;
    private List<GameObject> primitives = new List<GameObject>();

    void Start()
    {
        // Work is called by its name string, so renaming the method breaks this call.
        InvokeRepeating("Work", 0, 3);
    }

    private void Work()
    {
        Vector3[] path = new Vector3[0];
        // The return value is ignored. On failure the path comes back empty, so the old cubes are
        // only cleared.
        StaticDrivingByRoadsPathBuilder.CalculatePathByRoads(_car, _targetPos.position, out path);

        ClearPrimitives();

        foreach (var point in path)
        {
            CreatePrimitive(point);
        }
    }

    private void ClearPrimitives()
    {
        foreach (GameObject primitive in primitives)
        {
            Destroy(primitive);
        }
        primitives.Clear();
    }

    private void CreatePrimitive(Vector3 pos)
    {
        GameObject primitive = GameObject.CreatePrimitive(PrimitiveType.Cube);

        primitives.Add(primitive);

        primitive.transform.SetParent(transform);
        primitive.transform.position = pos;
    }
}
