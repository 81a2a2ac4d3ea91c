/*
 * Runs a melee enemy that guards the spot where it was enabled. On each physics step it finds the
 * player by tag and chases while the player is inside the guard radius measured from that spot.
 * When close, it stops and triggers its hand and jump attack abilities; otherwise it walks back
 * home. Movement goes through a NavMeshAgent, and its stats come from GameData.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class HulkAIController : MonoBehaviour, IAbilityController
{
    private NavMeshAgent _navMeshAgent;

    private GameObject _attackTarget;
    private Collider _attackTargetCollider;

    private Transform _transform;

    private bool _attackTargetNear;
    private bool _attackTargetInGuardZone;

    private Transform _aimHelper;
    private Animator _animator;
    private float _attackDistance;
    private float _guardDistance;
    private float _currentDistanceToTarget;
    private EnemyUnit _unit;
    private Vector3 _startPosition;

    private Rigidbody _rigidbody;

    [SerializeField] private AttackDamageAbility _handAttack;
    [SerializeField] private AttackDamageAbility _jumpAttack;
    private float _forwardAmount;

    private List<Ability> _abilities = new List<Ability>();

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _unit = GetComponent<EnemyUnit>();
        _navMeshAgent = GetComponent<NavMeshAgent>();
        _transform = GetComponent<Transform>();
        _animator = GetComponent<Animator>();
        // Attack distance is 10 with up to 5% jitter, giving 9.5 to 10.5. The guard distance of 50
        // is replaced from GameData in Start.
        _attackDistance = 10f;

        _attackDistance += Random.Range(-_attackDistance * 0.05f, _attackDistance * 0.05f);
        _guardDistance = 50f;

        InitiliazeAbilities();
    }

    private void Start()
    {
        _startPosition = _transform.position;
        _navMeshAgent.Warp(_startPosition);
        _navMeshAgent.speed = GameData.Instance.HulkSoldierMoveSpeed;
        _unit.MaxHealth = GameData.Instance.HulkSoldierHealth;
        _unit.CurrentHealth = _unit.MaxHealth;
        _guardDistance = GameData.Instance.HulkSoldierGuardDistance;
    }

    private void OnEnable()
    {
        // Re-enabling makes the current position the new guard centre.
        _startPosition = transform.position;
        _navMeshAgent.Warp(transform.position);
    }

    public void Move(Vector3 position)
    {
        _navMeshAgent.isStopped = false;
        _navMeshAgent.SetDestination(position);
    }

    public void Attack(Transform target)
    {
        _transform.LookAt(_attackTarget.transform.position);

        // Both abilities are activated on every physics step while in range, with the cooldowns
        // set in InitiliazeAbilities.
        _handAttack.Activate();
        _jumpAttack.Activate();
    }

    public void Stop()
    {
        _navMeshAgent.isStopped = true;
        _navMeshAgent.ResetPath();
    }

    private void FixedUpdate()
    {
        // Rigidbody velocity is cleared on each step so physics does not push the agent-driven
        // body.
        _rigidbody.velocity = Vector3.zero;

        if(_unit.IsDead)
        {
            Stop();
            return;
        }

        // The normalized agent velocity has length 1 when moving and 0 when still. The animator's
        // forward value ramps between them at 2 per second, so a full change takes 0.5 s.
        _forwardAmount = Mathf.MoveTowards(_animator.GetFloat("forward"), _navMeshAgent.velocity.normalized.magnitude, 2f * Time.deltaTime);

        _animator.SetFloat("forward", _forwardAmount);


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
        // The guard check is measured from the start position, so a chasing hulk turns back as
        // soon as the player leaves that circle, however close the player is.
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
                Attack(_attackTarget.transform);
            }
        }
        else if (Vector3.Distance(_transform.position, _startPosition) < _navMeshAgent.stoppingDistance)
        {
            Stop();
        }
        else
        {
            Move(_startPosition);
        }
    }

    public Ability GetAbility(string id)
    {
        return _abilities.Find(a => a.AbilityId == id);
    }

    public void InitiliazeAbilities()
    {
        _abilities.AddRange(
            GetComponentsInChildren<Ability>());

        // The hand attack radius is fixed at 5. All other values come from GameData.
        var handAttackData = new AttackAbilityData
        {
            Damage = GameData.Instance.HulkSoldierAttackDamage,
            DamageRadius = 5f,
            Cooldown = GameData.Instance.HulkSoldierAttackCooldown
        };
        _handAttack.SetData(handAttackData);

       
        var jumpAttackData = new AttackAbilityData
        {
            DamageRadius = GameData.Instance.HulkSoldierJumpAttackRadius,
            Damage = GameData.Instance.HulkSoldierJumpAttackDamage,
            Cooldown = GameData.Instance.HulkSoldierJumpAttackCooldown
        };
        _jumpAttack.SetData(jumpAttackData);
    }
}
