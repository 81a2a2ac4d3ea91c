/*
 * Scatters car prefabs as children of this object on the nav mesh around it, run from an editor
 * context menu. PlaceCars picks random flattened points and snaps each to the nearest nav mesh
 * edge. It skips spots that overlap the collision mask, then AddCar spawns a random prefab there.
 * PlaceCarOnRoad moves the car beside a road edge found by FindRoadRightSidePosition or destroys
 * it at once, so only placed cars count toward the child limit.
 */
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class CarsGenerator : MonoBehaviour
{
    private int _currentCarsCount;

    [SerializeField]
    private GameObject[] _carPrefabs;
    
    NavMeshHit _navMeshHit;

    [SerializeField]
    private float _spawnDistance = 1000.0f;

    [SerializeField]
    private int _maxCars = 200;

    [SerializeField] 
    private LayerMask _collisionMask;

    [ContextMenu("PlaceCars")]
    public void PlaceCars()
    {
        // At most 1000 attempts; the count of children is read again each pass because failed cars
        // are removed with DestroyImmediate.
        for (var i = 0; i < 1000; i ++)
        {
            _currentCarsCount = transform.childCount;
            if (_currentCarsCount < _maxCars)
            {
                // The offset reaches up to _spawnDistance; scaling by (1,0,1) zeroes y of the
                // whole point, including the transform's height, e.g. position (10,5,0) plus
                // offset (100,-40,30) becomes (110,0,30).
                var randomSpot = Vector3.Scale(transform.position + Random.insideUnitSphere * _spawnDistance, new Vector3(1.0f, 0.0f, 1.0f));
                Debug.Log(randomSpot);
                // Area mask 8 limits the edge search; a miss only uses up this attempt.
                if (NavMesh.FindClosestEdge(randomSpot, out _navMeshHit, 8))
                {
                    // A 2-unit sphere is tested against _collisionMask, triggers included.
                    if (Physics.CheckSphere(_navMeshHit.position, 2.0f, _collisionMask.value, QueryTriggerInteraction.Collide))
                    {
                        // An overlap skips only this attempt.
                        continue;
                    }

                    AddCar(_navMeshHit.position);
                    Debug.Log("Try place car");
                }
                
            }
        }
    }


    private void AddCar(Vector3 position)
    {
        // Integer Random.Range excludes the upper bound, so every prefab index can be picked; with
        // no rotation given, the car keeps the prefab's rotation, which sets the right vector the
        // side test uses.
        var car = Instantiate(_carPrefabs[Random.Range(0, _carPrefabs.Length)]);
       
        car.transform.SetParent(transform);
        car.transform.position = position;
        PlaceCarOnRoad(car.transform);
    }

    private void PlaceCarOnRoad(Transform carTransform)
    {
        Vector3 shift;
        if (FindRoadRightSidePosition(carTransform, out shift))
        {
            carTransform.position = shift;
        }
        else
        {
            DestroyImmediate(carTransform.gameObject);
        }
    }

    /// <summary>
    /// An edge counts as the car's right side when its normal, in the car's local space, has
    /// negative x. The result is the edge point moved lineNum units along the normal; the only
    /// caller passes 1. If the nearest edge fails the test, the method samples a spot 10 units to
    /// the car's right, searches for an edge again from one unit back toward the car and repeats
    /// the test. Otherwise it returns false with the car's own position.
    /// </summary>
    private static bool FindRoadRightSidePosition(Transform carTransform, out Vector3 roadRightSide, int lineNum = 1)
    {
        NavMeshHit hit;
        if (NavMesh.FindClosestEdge(carTransform.position, out hit, 8))
        {
            if (carTransform.InverseTransformDirection(hit.normal).x < 0.0f)
            {
                roadRightSide = hit.position + hit.normal * 1 * lineNum;
                return true;
            }

            if (NavMesh.SamplePosition(carTransform.position + carTransform.right * 10.0f, out hit, 10.0f, 8))
            {
                if (NavMesh.FindClosestEdge(hit.position - carTransform.right, out hit, 8))
                {
                    if (carTransform.InverseTransformDirection(hit.normal).x < 0.0f)
                    {
                        roadRightSide = hit.position + hit.normal * 1 * lineNum;
                        return true;
                    }
                }
            }
            roadRightSide = carTransform.position;
            return false;
        }
                
        roadRightSide = carTransform.position;
        return false;
    }

    
}
