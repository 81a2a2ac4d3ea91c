using UnityEngine;

// Projectile weapon: launches its Bullet prefab along its forward axis once per ReloadTime.
public class RocketGun : Weapon
{
    [SerializeField] private Bullet _bulletPrefab;
    [SerializeField] private LayerMask _damageMask;
    [SerializeField] private float _launchSpeed = 60f;
    [SerializeField] private float _bulletLifeTime = 5f;

    private float _fireTimer;

    private void Update()
    {
        if (_fireTimer < ReloadTime)
        {
            _fireTimer += Time.deltaTime;
        }
    }

    public override void Attack(Transform target)
    {
        if (_fireTimer < ReloadTime)
        {
            return;
        }

        _fireTimer = 0;

        var bullet = Instantiate(_bulletPrefab, transform.position, transform.rotation);
        bullet.Setup(Damage, _damageMask);
        bullet.GetComponent<Rigidbody>().velocity = transform.forward * _launchSpeed;
        // A rocket that hits nothing is removed after its life time.
        Destroy(bullet.gameObject, _bulletLifeTime);
    }
}
