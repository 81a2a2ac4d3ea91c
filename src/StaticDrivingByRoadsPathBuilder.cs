/*
 * Static NavMesh helpers for vehicles driving on roads, using area mask 8 by default or fixed in
 * the call. GetPointOnNavMeshEdge finds an edge point for spawning and refuses points inside any
 * transform in the shared blocked-area list or below anything a downward ray hits.
 * CalculatePathByRoads splits a NavMesh path into points no more than 15 units apart and shifts
 * each point toward a road side. It then inserts a shifted point between each pair, may append the
 * exact target, and thins the result with OptimizePath. A temporary GameObject's transform serves
 * as a movable frame for the side lookups and is destroyed before the method returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class StaticDrivingByRoadsPathBuilder
{
    public static List<Transform> AreasBlockedForSpawn
    {
        get { return areasBlockedForSpawn; }
    }

    /// <summary>
    /// Shared static list that AreaBlockedForSpawn components fill while enabled. Nothing here
    /// clears it.
    /// </summary>
    private static List<Transform> areasBlockedForSpawn = new List<Transform>();

    public static bool GetPointOnNavMeshEdge(Vector3 centrForSearch, float radius, out Vector3 position, out Vector3 normal, int areaMask = 8)
    {
        NavMeshHit hit;
        position = Vector3.zero;
        normal = Vector3.zero;

        if (NavMesh.SamplePosition(centrForSearch, out hit, radius, areaMask))
        {
            if (NavMesh.FindClosestEdge(hit.position, out hit, areaMask))
            {
                position = hit.position;
                normal = hit.normal;

                if (AreasBlockedForSpawn.Count > 0)
                {
                    foreach (Transform area in AreasBlockedForSpawn)
                    {
                        // In the area's local space the blocked zone is the unit cube around the
                        // origin, so an area scaled 20x5x20 blocks a 20x5x20 box around its
                        // position.
                        Vector3 localPos = area.InverseTransformPoint(position);

                        if (Mathf.Abs(localPos.x) < 0.5f && Mathf.Abs(localPos.y) < 0.5f && Mathf.Abs(localPos.z) < 0.5f)
                        {
                            return false;
                        }
                    }
                }

                // The ray starts 100 units above the point and runs 99 units down, so any collider
                // between 1 and 100 units over the point rejects it.
                if (Physics.Raycast(position + Vector3.up * 100f, Vector3.down, 99f))
                {
                    return false;
                }

                return true;
            }
        }

        return false;
    }

    // get random target on navmesh
    public static Vector3 GetRandomTargetPosition(Vector3 center, Vector3 direction)
    {
        Vector3 searchPoint;
        // With no direction, a random horizontal one is used. Both components lie in -0.5 to 0.5
        // before normalizing, and the search point ends up 1000 units from the center.
        if (direction == Vector3.zero)
        {
            searchPoint = center + new Vector3(Random.value - 0.5f, 0, Random.value - 0.5f).normalized * 1000;
        }
        else
        {
            searchPoint = center + direction.normalized * 1000;
        }

        NavMeshHit hit;
        if (NavMesh.SamplePosition(searchPoint, out hit, 1000, 8))
        {
            // The result is raised 2 units along the NavMesh normal. Vector3.zero is returned when
            // no NavMesh lies within 1000 units.
            return hit.position + hit.normal * 2;
        }

        return Vector3.zero;
    }

    public static bool CalculatePathByRoads(Transform carTransform, Vector3 target, out Vector3[] pathForDriving)
    {
        NavMeshHit hit;
        NavMeshPath path = new NavMeshPath();

        // The snapped target in hit is used again at the end to decide whether the exact target
        // must be appended.
        NavMesh.SamplePosition(target, out hit, 100, 8);
        NavMesh.SamplePosition(carTransform.position, out var startLocatinForTarget, 100, 8);

        NavMesh.CalculatePath(startLocatinForTarget.position, hit.position, 8, path);

        Transform pathParams = new GameObject().transform;
        pathParams.position = startLocatinForTarget.position;
        pathParams.forward = carTransform.forward;

        Vector3[] discretPath = path.corners;
        Vector3 prewPointVector = Vector3.zero;

        List<Vector3> discretePathLis = new List<Vector3>();
        discretePathLis.AddRange(discretPath);
        // j indexes the growing list. Each insert shifts later corners by one, and the outer j++
        // steps past corner i+1. Corners 40 units apart become points at 0, 15, 30 and 40.
        int j = 1;
        for (int i = 0; i < discretPath.Length - 1; i++)
        {
            float distance = Vector3.Distance(discretPath[i], discretPath[i + 1]);
            while (distance > 15)
            {
                distance -= 15;
                discretePathLis.Insert(j, discretePathLis[j - 1] + (discretPath[i + 1] - discretPath[i]).normalized * 15);
                j++;
            }
            j++;
        }

        discretPath = discretePathLis.ToArray();

        for (int i = 0; i < discretPath.Length; i++)
        {
            Vector3 currentDrivePosition = discretPath[i];
            pathParams.position = currentDrivePosition;

            // The first point has no previous position, so the car's forward stays as the heading.
            if (prewPointVector != Vector3.zero)
            {
                Vector3 heading = currentDrivePosition - prewPointVector;
                heading.Normalize();
                pathParams.forward = heading;
            }

            // The frame steps 2 units back before the side lookup, and a found side point is
            // pushed 2 units forward again.
            pathParams.position -= pathParams.forward * 2;

            if (FindRoadRightSidePosition(pathParams, out var rightSide))
            {
                discretPath[i] = rightSide + pathParams.forward * 2;
            }

            prewPointVector = pathParams.position;
        }

        pathForDriving = discretPath;

        // With no path corners the array is empty, and false is returned after the frame is
        // destroyed.
        if (pathForDriving.Length == 0)
        {
            Object.Destroy(pathParams.gameObject);

            return false;
        }

        // Each point gets a slot, plus one in-between slot per gap, so 4 points need 7. One more
        // is added when the snapped target lies over 1 unit from the real target.
        int sizePoints = (pathForDriving.Length) + (pathForDriving.Length) - 1;

        if (Vector3.Distance(target, hit.position) > 1)
        {
            sizePoints++;
        }

        discretPath = new Vector3[sizePoints];
        int j1 = 0;

        // Slot 0 takes the first point. Each else branch fills two slots, a shifted in-between
        // point and then the next path point, which is why i is advanced once more inside it.
        for (int i = 0; i < discretPath.Length; i++)
        {
            if (i == 0)
            {
                discretPath[i] = pathForDriving[j1];
                j1++;
            }
            else if (i == discretPath.Length - 1)
            {
                if (Vector3.Distance(target, hit.position) > 1)
                {
                    discretPath[i] = target;
                }
                else
                {
                    discretPath[i] = pathForDriving[j1];
                }

                break;
            }
            else
            {
                Vector3 tempV = (pathForDriving[j1] - pathForDriving[j1 - 1]).normalized;
                float distTemp = Vector3.Distance(pathForDriving[j1], pathForDriving[j1 - 1]) / 2f;

                // Clamping 10 to half the gap puts the in-between point 10 units past the previous
                // point, or at the midpoint of a gap under 20. A 12-unit gap gives 6.
                discretPath[i] = pathForDriving[j1 - 1] + tempV * Mathf.Clamp(10, 0, distTemp);

                pathParams.position = discretPath[i];
                pathParams.forward = tempV;

                if (FindRoadRightSidePosition(pathParams, out tempV))
                {
                    discretPath[i] = tempV;
                }

                i++;
                discretPath[i] = pathForDriving[j1];
                j1++;
            }
        }

        pathForDriving = OptimizePath(discretPath);

        Object.Destroy(pathParams.gameObject);

        return true;
    }

    /// <summary>
    /// Thins the path in two passes. The first removes a middle point lying within 2 units of its
    /// neighbours' midpoint, then steps back one index so the new triple is checked. For example,
    /// (5,1,0) between (0,0,0) and (10,0,0) is 1 unit from (5,0,0) and is removed. The second pass
    /// merges each pair closer than 3 units into their midpoint.
    /// </summary>
    private static Vector3[] OptimizePath(Vector3[] path)
    {
        var points = new List<Vector3>();
        points.AddRange(path);

        int i = 0;
        while (i < points.Count - 2)
        {
            var hyp = points[i] + (points[i + 2] - points[i]) / 2;

            if ((points[i + 1] - hyp).magnitude < 2)
            {
                points.RemoveAt(i + 1);
                if (i > 0)
                {
                    i--;
                }
            }
            else
            {
                i++;
            }
        }

        for (i = 0; i < points.Count - 1; i++)
        {
            Vector3 dir = points[i + 1] - points[i];

            if (dir.magnitude < 3)
            {
                points[i] += (dir) / 2;
                points.RemoveAt(i + 1);
            }
        }

        return points.ToArray();
    }

    /// <summary>
    /// Uses the closest NavMesh edge when its normal has a negative x in the frame's local space,
    /// and returns the edge position pushed 4 * lineNum along that normal. Otherwise it samples 10
    /// units to the frame's right, steps 1 unit back toward the frame, and applies the same test to
    /// the edge nearest that point. On failure it returns false with the frame's own position.
    /// </summary>
    private static bool FindRoadRightSidePosition(Transform carTransform, out Vector3 roadRightSide, int lineNum = 1)
    {
        NavMeshHit pointOnNavMesh;
        if (NavMesh.FindClosestEdge(carTransform.position, out pointOnNavMesh, 8))
        {
            var dir = carTransform.InverseTransformDirection(pointOnNavMesh.normal);
            if (dir.x < 0)
            {
                roadRightSide = pointOnNavMesh.position + pointOnNavMesh.normal * 4 * lineNum;
                return true;
            }
            else
            {
                Vector3 onePath = carTransform.position + carTransform.right * 10;

                if (NavMesh.SamplePosition(onePath, out var onePathHit, 10, 8))
                {
                    Vector3 dirrectToEdge = onePathHit.position - carTransform.right;

                    if (NavMesh.FindClosestEdge(dirrectToEdge, out var onePathHitNormal, 8))
                    {
                        dir = carTransform.InverseTransformDirection(onePathHitNormal.normal);
                        if (dir.x < 0)
                        {
                            roadRightSide = onePathHitNormal.position + onePathHitNormal.normal * 4 * lineNum;
                            return true;
                        }
                    }
                }

                roadRightSide = carTransform.position;
                return false;
            }
        }
        roadRightSide = carTransform.position;
        return false;
    }
}
