using UnityEngine;
using UnityEngine.UI;

// Activates the player's ability with the given id on click; the button is interactable and the
// fill image full only when the ability is ready.
[RequireComponent(typeof(Button))]
public class AbilityButton : MonoBehaviour
{
    [SerializeField] private string _abilityId;
    [SerializeField] private Image _readinessImage;

    private Button _button;
    private Ability _ability;

    private void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(OnClick);
    }

    private void Update()
    {
        var ability = GetAbility();
        if (ability == null || ability.Data == null)
        {
            return;
        }

        _button.interactable = ability.Data.IsReady;
        if (_readinessImage)
        {
            _readinessImage.fillAmount = ability.Data.Readiness;
        }
    }

    private void OnClick()
    {
        var ability = GetAbility();
        if (ability != null)
        {
            ability.Activate();
        }
    }

    private Ability GetAbility()
    {
        if (_ability == null && Game.Player != null)
        {
            _ability = Game.Player.GetComponent<IAbilityController>().GetAbility(_abilityId);
        }
        return _ability;
    }
}
