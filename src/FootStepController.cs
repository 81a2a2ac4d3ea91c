using UnityEngine;

public class FootStepController : MonoBehaviour
{
    [SerializeField] private ParticleSystem _inOutGroundEffectPrefab;

    // Plays the burrow effect at the feet; it is removed when its particles end.
    public void CreateInOutGroundEffect()
    {
        var effect = Instantiate(_inOutGroundEffectPrefab, transform.position, Quaternion.identity);
        effect.Play();
        Destroy(effect.gameObject, effect.main.duration);
    }
}
