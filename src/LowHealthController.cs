using UnityEngine;

// Regenerates the player's health in the nest, from empty to full in _fullRegenerationTime
// seconds. A nest scene may hold one; otherwise it is created on first use.
public class LowHealthController : MonoBehaviour
{
    private static LowHealthController _instance;

    [SerializeField] private float _fullRegenerationTime = 600f;

    public static LowHealthController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LowHealthController>();
                if (_instance == null)
                {
                    _instance = new GameObject("LowHealthController").AddComponent<LowHealthController>();
                }
            }
            return _instance;
        }
    }

    // Follows the stored health, so a refill from a rewarded video shows at once.
    public float RegenerationProgress
    {
        get { return Mathf.Clamp01(GameData.Instance.GetPlayerHealthPersentage()); }
    }

    public float GetRegenerationTime()
    {
        return (1f - RegenerationProgress) * _fullRegenerationTime;
    }

    private void Update()
    {
        // Real time, so pausing windows in the nest don't hold it up.
        var maxHealth = GameData.Instance.GetBigzillaStartHealth();
        if (GameData.Instance.PlayerHealth < maxHealth)
        {
            GameData.Instance.PlayerHealth += maxHealth / _fullRegenerationTime * Time.unscaledDeltaTime;
        }
    }
}
