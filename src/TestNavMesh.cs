using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Debug view: every 3 seconds rebuilds the road path and marks each point with a cube.
/// </summary>
public class TestNavMesh : MonoBehaviour
{
    public Transform _targetPos;
    public Transform _car;
    private List<GameObject> pimitives = new List<GameObject>();

    void Start()
    {
        InvokeRepeating("Work", 0, 3);
    }

    private void Work()
    {
        // The out argument overwrites this array; it is only an initial value.
        Vector3[] dfg = new Vector3[0];
        StaticDrivingByRoadsPathBuilder.CalculatePathByRoads(_car, _targetPos.position, out dfg);

        ClearPrimitives();

        foreach (var VARIABLE in dfg)
        {
            CreatePrimitive(VARIABLE);
        }
    }

    private void ClearPrimitives()
    {
        foreach (GameObject gameObject in pimitives)
        {
            Destroy(gameObject);
        }
        pimitives.Clear();
    }

    private void CreatePrimitive(Vector3 pos)
    {
        GameObject g = GameObject.CreatePrimitive(PrimitiveType.Cube);

        pimitives.Add(g);

        g.transform.SetParent(transform);
        g.transform.position = pos;
    }
}
