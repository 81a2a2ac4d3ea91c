/*
 * Flies an enemy helicopter on a NavMesh, with the agent moving its ground point and the agent's
 * baseOffset serving as altitude. Each frame it finds the player by tag, warps back onto the
 * NavMesh if needed, and runs a state machine. The machine chases, fires the machine gun and then
 * the rocket gun for _attackTime seconds each, then climbs away home until it is high enough to be
 * handed back to the parent EnemyGenerator. If the player is more than twice the attack distance
 * away, it heads to its start point instead. A visual child pitches with forward speed.
 */
using UnityEngine;
using UnityEngine.AI;

public class HelicopterAIController : MonoBehaviour
{
    [SerializeField] private float _attackDistance;
    [SerializeField] private float _attackTime;
    [SerializeField] private float _maxHorizontalAngle = 30f;
    [SerializeField] private float _maxVerticalAngle = 20f;
    [SerializeField] private float _raycastLenghtForward = 15f;
    [SerializeField] private float _raycastLenghtSide = 15f;
    [SerializeField] private float _raycastLenghtVertical = 15f;
    [SerializeField] private float _maxHeight = 50f;
    [SerializeField] private float _minHeight = 15f;
    [SerializeField] private float _verticalSpeed = 1f;

    /// <summary>
    /// Seconds spent in the current attack state. ChangeState resets it.
    /// </summary>
    private float _attackTimer;
    private float _currentDistanceToTarget;
    private GameObject _attackTarget;
    private Transform _transform;
    [SerializeField] private Weapon _machineGun;
    [SerializeField] private Weapon _rocketGun;
    private Collider _attackTargetCollider;
    private NavMeshAgent _navMeshAgent;
    private HelicopterAiState _state;
    private Vector3 _startPosition;
    private EnemyUnit _unit;
    [SerializeField] private Transform _helicopterTransform;
    [SerializeField] private LayerMask _raycastMask;
    /// <summary>
    /// Offset from the player used by Reposition and drawn by OnDrawGizmos.
    /// </summary>
    private Vector3 _repositionDirection;
    private Quaternion _lookRotation;
    private float _startNavMeshAgentSpeed;
    private Vector3 _navMeshAgentPosition;
    /// <summary>
    /// Each weapon's attack runs once per enable, and OnEnable clears both flags.
    /// </summary>
    private bool _machinegunAttack;
    private bool _rocketGunAttack;


    private void Awake()
    {
        _transform = transform;
        _navMeshAgent = GetComponent<NavMeshAgent>();
        _unit = GetComponent<EnemyUnit>();
    }

    /// <summary>
    /// Unity calls OnEnable before Start, so on the first enable the start speed is not yet known.
    /// Start then records position, speed and state again.
    /// </summary>
    private void OnEnable()
    {
        _attackTimer = 0;
        _machinegunAttack = false;
        _rocketGunAttack = false;
        _startPosition = _transform.position;
        ChangeState(HelicopterAiState.GoToPlayer);
    }

    void Start()
    {
        _startPosition = _transform.position;
        _startNavMeshAgentSpeed = _navMeshAgent.speed;
        ChangeState(HelicopterAiState.GoToPlayer);
    }

    void Update()
    {
        // Runs before the target check in tilt-only mode, which does not touch the target.
        ApplyRotation();

        if (_attackTarget == null)
        {
            // The frame that finds the player ends here, and the chase starts next frame.
            _attackTarget = GameObject.FindGameObjectWithTag("Player");
            if (_attackTarget != null)
            {
                _attackTargetCollider = _attackTarget.GetComponent<Collider>();
            }
            return;
        }

        if (!_navMeshAgent.isOnNavMesh)
        {
            NavMeshHit hitInfo;

            // When the agent is off the NavMesh, it searches up to 1000 units away for the nearest
            // NavMesh point.
            if (NavMesh.SamplePosition(_transform.position, out hitInfo, 1000f, NavMesh.AllAreas))
            {
                _navMeshAgent.Warp(hitInfo.position);
            }
        }

        // Distance is measured from the agent's ground point, baseOffset below the body, so
        // altitude does not count. At height 15 straight above the player, the distance is 0.
        _navMeshAgentPosition = new Vector3(_transform.position.x, _transform.position.y - _navMeshAgent.baseOffset, _transform.position.z);
        _currentDistanceToTarget = Vector3.Distance(_navMeshAgentPosition, _attackTarget.transform.position);
        _navMeshAgent.isStopped = false;

        // Only the destination changes here; the state is kept for when the player comes back in
        // range. A returning helicopter keeps running its Return case, wherever the player is.
        if (_currentDistanceToTarget > _attackDistance * 2f && _state != HelicopterAiState.Return)
        {
            _navMeshAgent.SetDestination(_startPosition);
            _navMeshAgent.speed = _startNavMeshAgentSpeed;
        }
        else
        {
            switch (_state)
            {
                case HelicopterAiState.GoToPlayer:
                    _navMeshAgent.SetDestination(_attackTarget.transform.position);
                    _navMeshAgent.speed = _startNavMeshAgentSpeed;

                    // Picks the first weapon not yet used since the unit was last enabled.
                    if (_currentDistanceToTarget < _attackDistance)
                    {
                        if (!_machinegunAttack)
                        {
                            ChangeState(HelicopterAiState.AttackPlayerMachineGun);
                            break;
                        }

                        if (!_rocketGunAttack)
                        {
                            ChangeState(HelicopterAiState.AttackPlayerRocketGun);
                            break;
                        }
                    }
                    ApplyRotation();
                    if (_currentDistanceToTarget < _attackDistance * 2f)
                    {
                        MoveVertical(_minHeight);
                    }
                    else
                    {
                        MoveVertical(_maxHeight);
                    }

                    break;

                case HelicopterAiState.AttackPlayerMachineGun:
                    // Slows toward zero by the start speed per second, so a helicopter at full
                    // speed stops within about a second while firing.
                    _navMeshAgent.speed = Mathf.MoveTowards(_navMeshAgent.speed, 0, _startNavMeshAgentSpeed * Time.deltaTime);
                    // The gun aims at the centre of the player's collider bounds, not at the
                    // pivot.
                    _machineGun.transform.LookAt(_attackTargetCollider.bounds.center);
                    _machineGun.Attack(_attackTarget.transform);

                    if (_currentDistanceToTarget > _attackDistance * 2f)
                    {
                        ChangeState(HelicopterAiState.GoToPlayer);
                    }

                    // The weapon fires for _attackTime seconds. When time runs out, the flag stops
                    // GoToPlayer from picking it again, and the rocket gun follows.
                    if (_attackTimer < _attackTime)
                    {
                        _attackTimer += Time.deltaTime;
                    }
                    else
                    {
                        _machinegunAttack = true;
                        ChangeState(HelicopterAiState.AttackPlayerRocketGun);
                    }

                    ApplyRotation(true);
                    MoveVertical(_minHeight);
                    break;

                case HelicopterAiState.Reposition:
                    _navMeshAgent.speed = _startNavMeshAgentSpeed;
                    _navMeshAgent.SetDestination(_attackTarget.transform.position + _repositionDirection);
                    ApplyRotation(true);
                    MoveVertical(_minHeight);

                    // Reposition ends within 1 unit of the chosen point around the player, and
                    // then the rocket gun fires.
                    if (Vector3.Distance(_transform.position, _attackTarget.transform.position + _repositionDirection) < 1f)
                    {
                        ChangeState(HelicopterAiState.AttackPlayerRocketGun);
                    }

                    break;

                case HelicopterAiState.AttackPlayerRocketGun:
                    _navMeshAgent.speed = Mathf.MoveTowards(_navMeshAgent.speed, 0, _startNavMeshAgentSpeed * Time.deltaTime);
                    _rocketGun.transform.LookAt(_attackTargetCollider.bounds.center);
                    _rocketGun.Attack(_attackTarget.transform);

                    if (_currentDistanceToTarget > _attackDistance * 2f)
                    {
                        ChangeState(HelicopterAiState.GoToPlayer);
                    }

                    if (_attackTimer < _attackTime)
                    {
                        _attackTimer += Time.deltaTime;
                    }
                    else
                    {
                        _rocketGunAttack = true;
                        ChangeState(HelicopterAiState.Return);
                    }

                    ApplyRotation(true);
                    MoveVertical(_minHeight);
                    break;

                case HelicopterAiState.Return:
                    // Regains the start speed at the same rate it was lost.
                    _navMeshAgent.speed = Mathf.MoveTowards(_navMeshAgent.speed, _startNavMeshAgentSpeed, _startNavMeshAgentSpeed * Time.deltaTime);
                    _navMeshAgent.SetDestination(_startPosition);

                    // Altitude climbs toward 1000 at _verticalSpeed. With the default 1 unit per
                    // second from a height of 15, it takes 285 seconds to reach 300 and be pushed
                    // to the generator.
                    if (_navMeshAgent.baseOffset >= 300)
                    {
                        GetComponentInParent<EnemyGenerator>().PushUnit(_unit);
                    }

                    ApplyRotation();
                    MoveVertical(1000);
                    break;
            }
        }
    }

    private void ChangeState(HelicopterAiState state)
    {
        _state = state;
        // Every state change restarts the attack timer.
        _attackTimer = 0;

        switch (state)
        {
            case HelicopterAiState.GoToPlayer:
                // A random point on the unit sphere, scaled by the attack distance with y dropped,
                // gives an offset at most _attackDistance long. For example, (0.6, 0.8, 0) at
                // distance 20 becomes (12, 0, 0).
                _repositionDirection = Vector3.Scale(Random.onUnitSphere * _attackDistance, new Vector3(1f, 0f, 1f));


                break;
            case HelicopterAiState.AttackPlayerMachineGun:

                break;
            case HelicopterAiState.Reposition:

                _repositionDirection = Vector3.Scale(Random.onUnitSphere * _attackDistance, new Vector3(1f, 0f, 1f));


                break;

            case HelicopterAiState.AttackPlayerRocketGun:

                break;

            case HelicopterAiState.Return:

                break;

            default:
                throw new System.ArgumentOutOfRangeException(nameof(state), state, null);
        }
    }

    private void ApplyRotation(bool zero = false)
    {
        // With zero set, the tilt target is zero, so the body levels out while it turns toward the
        // player.
        var verticalAngle = zero ? 0f : _maxVerticalAngle;
        var horizontalAngle = zero ? 0f : _maxHorizontalAngle;

        var speed = _helicopterTransform.InverseTransformDirection(_navMeshAgent.velocity);

        if (zero)
        {
            // Yaws the root toward the player at 20 degrees per second.
            _lookRotation = Quaternion.LookRotation(_attackTarget.transform.position - _navMeshAgentPosition);
            _transform.rotation = Quaternion.RotateTowards(_transform.rotation, _lookRotation, 20f * Time.deltaTime);
        }

        // The pitch target is forward speed over start speed, clamped to 0..1, times the maximum
        // angle. A speed of 5 out of 10 with a 20 degree maximum gives 10 degrees, approached
        // gradually by Slerp with t = deltaTime.
        var targetRotation = Quaternion.Slerp
                             (
                                 _helicopterTransform.localRotation,
                                 Quaternion.Euler
                                 (
                                     new Vector3
                                     (
                                         Mathf.Clamp(speed.z / _startNavMeshAgentSpeed, 0f, 1f) * verticalAngle,
                                         0f,
                                         0f
                                     )
                                 ),
                                 1 * Time.deltaTime
                             );

        _helicopterTransform.localRotation = targetRotation;
    }

    private void OnDrawGizmos()
    {
        if (_attackTarget)
        {
            Gizmos.DrawCube(_attackTarget.transform.position + _repositionDirection, Vector3.one);
        }
    }

    private void MoveVertical(float targetHeight)
    {
        // Altitude moves toward the target at _verticalSpeed units per second without
        // overshooting.
        _navMeshAgent.baseOffset = Mathf.MoveTowards(_navMeshAgent.baseOffset, targetHeight, _verticalSpeed * Time.deltaTime);
    }
}
