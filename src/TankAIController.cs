/*
 * Aims a tank's tower and barrel at the object tagged Player and fires its child Weapon once both
 * are lined up. Each Update finds the target if there is none and does nothing while the target is
 * beyond _attackDistance. Otherwise it turns the tower and the trunk about their own axes at rates
 * from the two helper methods. The helpers return -1..1 from the target's direction in each part's
 * local space, so each turn slows as the part lines up.
 */
using UnityEngine;

public class TankAIController : MonoBehaviour
{

    [SerializeField]
    private Transform _tower;

    [SerializeField]
    private Vector3 _towerRotationAxis;

    [SerializeField]
    private Transform _trunk;

    [SerializeField]
    private Vector3 _trunkRotationAxis;

    [SerializeField]
    private float _attackDistance;

    
    private GameObject _attackTarget;

    private Transform _transform;

    private Weapon _weapon;

    private Collider _attackTargetCollider;
    
    private void Awake()
    {
        _transform = transform;
        _weapon = GetComponentInChildren<Weapon>();
    }
    


    private void Update()
    {
        if (_attackTarget == null)
        {
            // Searched again every frame until an object tagged Player exists.
            _attackTarget = GameObject.FindGameObjectWithTag("Player");
            if (_attackTarget != null)
            {
                _attackTargetCollider = _attackTarget.GetComponent<Collider>();
            }
        }
        else
        {
            if (Vector3.Distance(_attackTarget.transform.position, _transform.position) > _attackDistance)
            {
                return;
            }
            
            // Aims at the centre of the target collider's bounds, not at its pivot.
            var horizontalRotationSpeed = GetHorizontalRotationSpeed(_tower, _attackTargetCollider.bounds.center);
            var verticalRotationSpeed = GetVerticalRotationSpeed(_trunk, _attackTargetCollider.bounds.center);
            
            // Transform.Rotate takes Euler degrees, so each axis's length is its top turn rate in
            // degrees per second, scaled by a speed in -1..1.
            _tower.Rotate(_towerRotationAxis * Time.deltaTime * horizontalRotationSpeed);
            _trunk.Rotate(_trunkRotationAxis * Time.deltaTime * verticalRotationSpeed);

            // Fires when both rates are under 0.1; e.g. a target at local (1, 0, 10) normalizes to
            // x of about 0.0995, which counts as aligned. The check repeats every frame while the
            // parts stay aligned.
            if (Mathf.Abs(horizontalRotationSpeed) < 0.1f && Mathf.Abs(verticalRotationSpeed) < 0.1f)
            {
                _weapon.Attack(_attackTarget.transform);
            }
            
        }
    }


    /// <summary>
    /// Returns the target's normalized local x while it is in front; behind the tower it turns at
    /// full speed toward the nearer side, to the right when straight behind.
    /// </summary>
    private float GetHorizontalRotationSpeed(Transform centerPoint, Vector3 targetPoint)
    {
        var localPoint = centerPoint.InverseTransformPoint(targetPoint).normalized;
        
        if (localPoint.z > 0.0f)
        {
            return localPoint.x;

        }

        if (localPoint.x >= 0.0f)
        {
            return 1.0f;
        }

        if (localPoint.x < 0.0f)
        {
            return -1.0f;
        }

        return 0.0f;
    }

    /// <summary>
    /// In front, returns the normalized local y; behind, it returns 1 for y above 0, -1 for y below
    /// -0.1 and 0 in between.
    /// </summary>
    private float GetVerticalRotationSpeed(Transform centerPoint, Vector3 targetPoint)
    {
        var localPoint = centerPoint.InverseTransformPoint(targetPoint).normalized;

        if (localPoint.z > 0.0f)
        {
            return localPoint.y;

        }

        if (localPoint.y > 0.0f)
        {
            return 1.0f;
        }

        if (localPoint.y < -0.1f)
        {
            return -1.0f;
        }

        return 0.0f;
    }
    
    
}
