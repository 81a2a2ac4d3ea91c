/*
 * Drives the player's creature from outside calls to Move. Move takes a direction and a jump flag,
 * turns the direction into local space, finds the ground with a raycast, and hands off to one of
 * three handlers that set the Rigidbody velocity. The same call feeds the animator. StartJump and
 * InGround take an int and switch between surface and underground modes, resizing the capsule and
 * starting an oxygen countdown. Speeds, oxygen time and ability data come from GameData in Awake,
 * in Start and on every physics step.
 */
using System.Collections.Generic;
using UIMarker;
using UnityEngine;

public class BZCharacterController : MonoBehaviour, IAbilityController
{
    [SerializeField] private float _moveSpeed;
    [SerializeField] private float _turnSpeed;
    [SerializeField] private float _groundCheckDistance;
    [SerializeField] private float _gravityMultiplier;
    [SerializeField] private float _jumpPower;
    [SerializeField] private LayerMask _groundMask;

    private BigZillaState _state;

    /// <summary>
    /// Keeps the inspector ray length, copied in InitComponents, so the airborne handler can
    /// restore it after a jump shortens the ray.
    /// </summary>
    private float _origGroundCheckDistance;
    private Vector3 _moveVector;
    private Vector3 _groundNormal;
    /// <summary>
    /// _isGrounded is refreshed by the raycast on each Move call. _inGround is the underground
    /// mode, set only by InGround, and Move checks it before _isGrounded.
    /// </summary>
    private bool _isGrounded;
    private bool _inGround;
    private float _forwardAmount;
    private float _turnAmount = 1f;
    /// <summary>
    /// Seconds of underground time left. Entering the ground refills it from _maxOxygenTime, and
    /// HandleInGroundMovement counts it down.
    /// </summary>
    private float _oxygenTime;
    private float _maxOxygenTime;
    public bool IsInGround { get { return _inGround; } }
    public float OxygenTime { get { return _oxygenTime; } }
    public float MaxOxygenTime { get { return _maxOxygenTime; } }

    private Rigidbody _rigidbody;
    private Animator _animator;
    private Transform _transform;
    private CapsuleCollider _capsule;
    private float _startCapsuleHeight;
    private float _startCapsuleRadius;
    public CapsuleCollider Capsule { get { return _capsule; } }

    [SerializeField] private AttackDamageAbility _handAttackAbility;
    [SerializeField] private AttackDamageAbility _jumpAttackAbility;
    [SerializeField] private Ability _inGroundAbility;
    [SerializeField] private CollisionDamageAbility _collisionDamageAbility;

    private List<Ability> _abilities = new List<Ability>();
    private FootStepController _footStepController;

    private int _forwardHash;
    private int _turnHash;
    private int _onGroundHash;
    private int _attackHash;
    private int _moveSpeedMultiplierHash;
    private int _attackSpeedMultiplierHash;
    private int _jumpSpeedMultiplierHash;
    private int _jumpHash;
    private int _inGroundHash;
    
    private UITargetMarker _marker;

    private void Awake()
    {
        InitComponents();
        InitiliazeAbilities();
    }

    private void Start()
    {
        // The hashes must exist before UpdateParameters, which writes the animation speed
        // multipliers through them.
        AnimatorStringsToHash();
        UpdateParameters();
    }

    private void FixedUpdate()
    {
        // The speed is re-read on every physics step, so reaching or leaving max rage changes it
        // on the next step.
        if (Game.PlayerHealth.RageMax)
        {
            _moveSpeed = GameData.Instance.GetBigzillaSpeed() * GameData.Instance.RageSpeedMultiplier;
        }
        else
        {
            _moveSpeed = GameData.Instance.GetBigzillaSpeed();
        }

        // Animation speed is movement speed divided by 9, so a speed of 18 gives a multiplier of
        // 2.
        _animator.SetFloat(_moveSpeedMultiplierHash, _moveSpeed / 9f);
    }

    public void Move(Vector3 move, bool jump)
    {
        // Input longer than 1 is cut to unit length. Shorter input keeps its size and scales
        // forward speed.
        if (move.magnitude > 1f) move.Normalize();

        move = transform.InverseTransformDirection(move);

        // The ground check runs before the projection, so the plane used is this step's hit
        // normal, or straight up when nothing was hit.
        CheckGroundStatus();

        move = Vector3.ProjectOnPlane(move, _groundNormal);

        // The turn amount is the angle to the input in radians. Straight right, local (1,0,0),
        // gives atan2(1,0) ≈ 1.57 and forward 0, so the character turns in place.
        _turnAmount = Mathf.Atan2(move.x, move.z);
        _forwardAmount = move.z;

        ApplyExtraTurnRotation();

        if (_inGround)
        {
            HandleInGroundMovement(move);
        }
        else if (_isGrounded)
        {
            HandleGroundedMovement(move, jump);
        }
        else
        {
            HandleAirborneMovement();
        }

        UpdateAnimator(move);
    }

    /// <summary>
    /// Only 0 and 1 are handled. Any other value changes nothing.
    /// </summary>
    public void StartJump(int state)
    {
        switch (state)
        {
            case 0:
                _state = BigZillaState.GoInGround;
                break;
            case 1:
                _state = BigZillaState.GoOnGround;
                _footStepController.CreateInOutGroundEffect();
                break;
        }
    }

    public void InGround(int state)
    {
        // 1 enters underground mode. Any other value leaves it.
        if (state == 1)
        {
            Game.JumpCount++;
            _inGround = true;
            _oxygenTime = _maxOxygenTime;
            _marker = UITargetMarker.SpawnMarker(
                WindowManager.Instance.GetComponent<RectTransform>(),
                transform,
                10000f,
                0f,
                UITargerMarkerColor.player);
            _state = BigZillaState.InGround;
            _footStepController.CreateInOutGroundEffect();
        }
        else
        {
            if (_marker)
                Destroy(_marker.gameObject);

            _inGround = false;
            _state = BigZillaState.OnGround;
            _inGroundAbility.Data.ResetCooldown();
        }
        // Underground the capsule is 3 high, centred 1.5 up, with radius 1, so its bottom stays at
        // the pivot. Surfacing restores the saved height and radius, centred at half the start
        // height.
        _capsule.height = state == 1 ? 3f : _startCapsuleHeight;
        _capsule.center = state == 1 ? Vector3.up * 1.5f : Vector3.up * _startCapsuleHeight / 2f;
        _capsule.radius = state == 1 ? 1f : _startCapsuleRadius;
    }

    private void InitComponents()
    {
        _animator = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody>();
        _transform = GetComponent<Transform>();
        _capsule = GetComponent<CapsuleCollider>();
        _startCapsuleHeight = _capsule.height;
        _startCapsuleRadius = _capsule.radius;
        // All rotation axes are frozen, so physics never turns the body. Yaw comes only from
        // ApplyExtraTurnRotation through the Transform.
        _rigidbody.constraints =
           RigidbodyConstraints.FreezeRotationX
         | RigidbodyConstraints.FreezeRotationZ
         | RigidbodyConstraints.FreezeRotationY;
        _origGroundCheckDistance = _groundCheckDistance;

        _footStepController = GetComponent<FootStepController>();

    }

    private void AnimatorStringsToHash()
    {
        _forwardHash = Animator.StringToHash("forward");
        _turnHash = Animator.StringToHash("turn");
        _onGroundHash = Animator.StringToHash("onGround");
        _attackHash = Animator.StringToHash("attack");
        _moveSpeedMultiplierHash = Animator.StringToHash("moveSpeedMultiplier");
        _attackSpeedMultiplierHash = Animator.StringToHash("AttackAnimationSpeed");
        _jumpSpeedMultiplierHash = Animator.StringToHash("JumpAnimationSpeed");
        _jumpHash = Animator.StringToHash("jump");
        _inGroundHash = Animator.StringToHash("inGround");
    }

    private void UpdateParameters()
    {
        // These replace the inspector values for speed and turn speed, and FixedUpdate keeps
        // replacing _moveSpeed afterwards.
        _moveSpeed = GameData.Instance.GetBigzillaSpeed();
        _turnSpeed = GameData.Instance.GetBigzillaTurnSpeed();

        _animator.SetFloat(_moveSpeedMultiplierHash, _moveSpeed / 9f);
        _animator.SetFloat(_attackSpeedMultiplierHash, GameData.Instance.AttackAnimationSpeed);
        _animator.SetFloat(_jumpSpeedMultiplierHash, GameData.Instance.JumpAnimationSpeed);
        _maxOxygenTime = GameData.Instance.GetOxygenTime();
    }

    private void HandleAirborneMovement()
    {
        // Physics already applies normal gravity, so only the surplus is added. With a multiplier
        // of 2, the added force vector equals Physics.gravity once more.
        var extraGravityForce = Physics.gravity * _gravityMultiplier - Physics.gravity;
        _rigidbody.AddForce(extraGravityForce);

        // While rising, the ray is cut to 0.01 so the ground just left is not found again. Once
        // falling, the full length returns.
        _groundCheckDistance = _rigidbody.velocity.y < 0 ? _origGroundCheckDistance : 0.01f;
    }

    private void HandleGroundedMovement(Vector3 move, bool jump)
    {
        // This handler acts only while animator layer 0 is in the state named Grounded. In any
        // other state the velocity is left as it was.
        if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Grounded"))
        {
            if (jump)
            {
                // A jump keeps the horizontal velocity and sets the vertical part to _jumpPower.
                // The 0.1 check length lasts until the airborne handler next sets it.
                _rigidbody.velocity = new Vector3(_rigidbody.velocity.x, _jumpPower, _rigidbody.velocity.z);
                _isGrounded = false;
                _animator.applyRootMotion = false;
                _groundCheckDistance = 0.1f;
            }
            else
            {
                // Replaces the whole velocity, including the vertical part, with forward input
                // along the facing direction. Sideways input only turns the character.
                _rigidbody.velocity = _transform.forward * move.z * _moveSpeed;
            }
        }
    }

    private void HandleInGroundMovement(Vector3 move)
    {
        _animator.applyRootMotion = false;
        _rigidbody.velocity = _transform.forward * move.z * _moveSpeed * 0.75f;

        // The countdown subtracts fixedDeltaTime per call, so it matches real seconds only when
        // Move runs once per physics step. At zero, SwitchInGround is called on every call until
        // InGround clears _inGround.
        if (_oxygenTime > 0)
        {
            _oxygenTime -= Time.fixedDeltaTime;
        }
        else
        {
            SwitchInGround();
        }
    }

    public void SwitchInGround()
    {
        // Sets the animator flag to the opposite of the current mode. The mode itself changes only
        // when InGround is later called.
        _animator.SetBool(_inGroundHash, !_inGround);
    }

    private void UpdateAnimator(Vector3 move)
    {
        _animator.SetFloat(_forwardHash, _forwardAmount, 0.1f, Time.deltaTime);
        _animator.SetFloat(_turnHash, _turnAmount, 0.1f, Time.deltaTime);
        _animator.SetBool(_onGroundHash, _isGrounded);
        _animator.SetBool(_jumpHash, false);
    }

    /// <summary>
    /// Because this handler exists, the Animator gives root motion to script, and the empty body
    /// drops it. Position changes come from Rigidbody velocity and the ground snap.
    /// </summary>
    private void OnAnimatorMove()
    {
    }

    private void ApplyExtraTurnRotation()
    {
        // The yaw rate in degrees per second is the turn amount times _turnSpeed. A turn of 1.57
        // at turn speed 180 gives about 283 degrees per second.
        transform.Rotate(0, _turnAmount * _turnSpeed * Time.deltaTime, 0);
    }

    private void CheckGroundStatus()
    {
        RaycastHit hitInfo;

        // The ray starts 0.1 above the pivot so it still hits the ground the pivot rests on, and
        // it reaches _groundCheckDistance down from there.
        if (Physics.Raycast(transform.position + (Vector3.up * 0.1f), Vector3.down, out hitInfo, _groundCheckDistance, _groundMask.value))
        {
            _groundNormal = hitInfo.normal;
            _isGrounded = true;
            _animator.applyRootMotion = true;
            // A hit snaps the character onto the hit point.
            transform.position = hitInfo.point;
        }
        else
        {
            _isGrounded = false;
            _groundNormal = Vector3.up;
        }
    }

    public Ability GetAbility(string id)
    {
        // Returns the first ability whose id matches, or null if none does.
        return _abilities.Find(a => a.AbilityId == id);
    }

    public void InitiliazeAbilities()
    {
        // GetComponentsInChildren also returns components on this object, and the list is appended
        // to, not cleared.
        _abilities.AddRange(
            GetComponentsInChildren<Ability>());

        // Hand and jump attack values come from GameData, except the fixed 0.1 s hand cooldown and
        // the fixed collision damage of 100.
        var handAttackData = new AttackAbilityData
        {
            Damage = GameData.Instance.GetBigzillaAttackDamage(),
            DamageRadius = GameData.Instance.GetBigzillaAttackRadius(),
            Cooldown = 0.1f
        };
        _handAttackAbility.SetData(handAttackData);

        var jumpAttackData = new AttackAbilityData
        {
            DamageRadius = GameData.Instance.GetPlayerJumpAttackRadius(),
            Damage = GameData.Instance.GetPlayerJumpAttackDamage(),
            Cooldown = GameData.Instance.JumpAttackCoolDown
        };
        _jumpAttackAbility.SetData(jumpAttackData);

        var inGroundData = new InGroundAbilityData()
        {
            Cooldown = GameData.Instance.InGroundAbilityCooldown
        };
        _inGroundAbility.SetData(inGroundData);

        var collisionData = new CollisionDamageAbilityData()
        {
            Damage = 100f
        };
        _collisionDamageAbility.SetData(collisionData);
    }
}
