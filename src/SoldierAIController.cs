/*
 * Runs a ranged soldier that guards the position where it was enabled. On each physics step it
 * finds the player by tag. It walks toward the player while the player is inside the guard radius
 * but out of range, and once in range it stops, aims and fires; otherwise it walks home. Animator
 * speed and aim flags are updated every frame.
 */
using UnityEngine;
using UnityEngine.AI;

public class SoldierAIController : MonoBehaviour
{
    private NavMeshAgent _navMeshAgent;
    private Weapon _weapon;

    private GameObject _attackTarget;
    private Collider _attackTargetCollider;

    private Transform _transform;

    private bool _attackTargetNear;
    private bool _attackTargetInGuardZone;

    private Transform _aimHelper;
    private Animator _animator;

    private int _aimHash;
    private int _forwardHash;
    private int _aimVerticalHash;

    private float _attackDistance;
    private float _guardDistance;
    private float _currentDistanceToTarget;
    private EnemyUnit _unit;
    private Vector3 _startPosition;

    private void Awake()
    {
        _unit = GetComponent<EnemyUnit>();
        _navMeshAgent = GetComponent<NavMeshAgent>();
        _weapon = GetComponentInChildren<Weapon>();
        _transform = GetComponent<Transform>();
        _animator = GetComponent<Animator>();

        _attackDistance = GameData.Instance.GetUnitRange(_unit.UnitType);
        // Range from GameData gets up to 5% jitter, so 20 becomes anywhere from 19 to 21.
        _attackDistance += Random.Range(-_attackDistance * 0.05f, _attackDistance * 0.05f);

        _guardDistance = GameData.Instance.GetUnitGuardDistance(_unit.UnitType);
    }

    private void Start()
    {
        // The helper sits at the soldier's feet and is turned toward the target only to read the
        // aim pitch.
        _aimHelper = new GameObject("AimHelper").transform;
        _aimHelper.SetParent(_transform);
        _aimHelper.position = _transform.position;

        _aimHash = Animator.StringToHash("Aim");
        _forwardHash = Animator.StringToHash("Forward");
        _aimVerticalHash = Animator.StringToHash("AimVertical");

        _startPosition = _transform.position;
        _navMeshAgent.Warp(_startPosition);
    }

    private void OnEnable()
    {
        _startPosition = transform.position;
        _navMeshAgent.Warp(transform.position);
    }

    public void Move(Vector3 position)
    {
        _navMeshAgent.isStopped = false;

        _navMeshAgent.SetDestination(position);
        // Moving always stops the weapon, so firing ends once the soldier leaves its spot.
        _weapon.Stop();
    }

    public void Attack(Transform target)
    {
        _animator.SetBool(_aimHash, true);
        _weapon.Attack(target);
        _transform.LookAt(_attackTarget.transform.position);
    }

    public void Stop()
    {
        _navMeshAgent.isStopped = true;
        _navMeshAgent.ResetPath();
    }

    private void Update()
    {
        // Forward gets the raw agent speed, not a value from 0 to 1.
        _animator.SetFloat(_forwardHash, _navMeshAgent.velocity.magnitude);
        _animator.SetBool(_aimHash, _attackTargetNear);
    }

    private void FixedUpdate()
    {
        if (_attackTarget == null)
        {
            _attackTarget = GameObject.FindGameObjectWithTag("Player");
            if (_attackTarget == null)
            {
                return;
            }
            _attackTargetCollider = _attackTarget.GetComponent<Collider>();
        }

        _attackTargetNear = Vector3.Distance(_transform.position, _attackTarget.transform.position) < _attackDistance;
        _attackTargetInGuardZone = Vector3.Distance(_startPosition, _attackTarget.transform.position) < _guardDistance;

        if (_attackTargetInGuardZone)
        {
            if (!_attackTargetNear)
            {
                Move(_attackTarget.transform.position);
            }
            else
            {
                Stop();
                Aim();
                Attack(_attackTarget.transform);
            }
        }
        else
        {
            // There is no arrival check, so at home the destination is set again on every step.
            Move(_startPosition);
        }
    }

    private void Aim()
    {
        if (_attackTarget == null)
        {
            return;
        }

        Vector3 targetPosition = _attackTargetCollider.bounds.center;
        _aimHelper.LookAt(targetPosition);
        // Unity's pitch is positive downward, so looking 30 degrees up reads 330. That wraps to
        // -30, is negated, and is divided by 45 to give about 0.67.
        _animator.SetFloat(_aimVerticalHash, -WrapAngle(_aimHelper.eulerAngles.x) / 45f);
    }

    private static float WrapAngle(float angle)
    {
        // Angles from 0 to 360, as eulerAngles gives them, come out from -180 to 180, so 270
        // becomes -90. Negative inputs keep their sign through the modulo.
        angle %= 360;
        if (angle > 180)
            return angle - 360;

        return angle;
    }

    private void OnDrawGizmos()
    {
    }
}
