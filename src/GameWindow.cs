/*
 * Drives the in-game HUD. Controls and gauges appear as tutorial steps are reached. Each frame,
 * the panels and oxygen slider follow the player controller, while the energy, rage and health
 * sliders are animated with LeanTween when their values change. Start sets the initial visibility
 * from saved tutorial progress and subscribes to step starts and the rage-down event, and later
 * steps switch elements on through OnStepStarted. Highlight images flash white and fade whenever a
 * tracked value moves, and they stay white while rage is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameWindow : Window
{
	[SerializeField]
	private Slider _energySlider;

	[SerializeField]
	private Slider _rageSlider;

	[SerializeField]
	private Slider _oxygenSlider;

	[SerializeField]
	private Slider _healthSlider;

	[SerializeField]
	private RectTransform _inGroundPanel;

	[SerializeField]
	private RectTransform _onGroundPanel;

	[SerializeField]
	private GameObject _energySliderContainer;

	[SerializeField]
	private GameObject _rageSliderContainer;

	[SerializeField]
	private GameObject _oxygenSliderContainer;

	[SerializeField]
	private GameObject _healthSliderContainer;

	[SerializeField]
	private AbilityButton _attackButton;

	[SerializeField]
	private AbilityButton _jumpAttackButton;

	[SerializeField]
	private GameObject _inGroundButton;

	[SerializeField]
	private GameObject _outGroundButton;

	[SerializeField]
	private Button _pauseButton;

	[SerializeField]
	private Image _energyHighlight;

	[SerializeField]
	private Image _energyIconHighlight;

	[SerializeField]
	private Image _rageHighlight;

	[SerializeField]
	private Image _rageIconHighlight;

	[SerializeField]
	private Image _healthIconHighlight;

	[SerializeField]
	private Image _healthSliderHighlight;

	private int previousJumpCount;

	/// <summary>
	/// These three hold the last energy, rage and health values that started a tween. Update starts
	/// a new tween only when the live value differs from them by more than 0.01.
	/// </summary>
	private float _previousEnergyCount;

	private float _previousRageCount;

	private float _previousHealthCount;

	/// <summary>
	/// Update sets the in-ground button's visibility to this flag every frame, so the flag decides
	/// whether that button shows.
	/// </summary>
	private bool _jumpButtonTutorialCompleted;

	private void Awake()
	{
	}

	private void Start()
	{
		// The visibility calls below mirror saved tutorial progress, so a resumed game shows what
		// earlier steps already unlocked.
		Tutorial.Instance.OnStepStarted += OnStepStarted;
		Tutorial.Instance.AddTutorial("HealthTutorial", false);
		Tutorial.Instance.AddTutorial("ElectrostationMarkerTutorial", false);
		_attackButton.gameObject.SetActive(Tutorial.Instance.GetTutorialProgress("BuildingTutorial"));
		_jumpAttackButton.gameObject.SetActive(Tutorial.Instance.GetTutorialProgress("BuildingTutorial"));
		_rageSliderContainer.gameObject.SetActive(Tutorial.Instance.GetTutorialProgress("RageTutorial"));
		_energySliderContainer.gameObject.SetActive(Tutorial.Instance.GetTutorialProgress("EnergyTutorial"));
		_oxygenSliderContainer.gameObject.SetActive(Tutorial.Instance.GetTutorialProgress("InGroundTutorial"));
		_outGroundButton.gameObject.SetActive(Tutorial.Instance.GetTutorialProgress("InGroundTutorial"));
		_pauseButton.onClick.AddListener(PauseButtonClick);
		// Both sliders start empty, so the first Update tweens them up from zero to the live
		// values.
		_energySlider.value = 0f;
		_rageSlider.value = 0f;
		Game.PlayerHealth.OnBigZillaRageDown += OnBigZillaRageDown;
		_jumpButtonTutorialCompleted = Tutorial.Instance.GetTutorialProgress("ArmyTutorial2");
	}

	private void OnBigZillaRageDown()
	{
		// Flashes the rage and health highlights from clear to white over 0.3 s legs, ping-ponged
		// with a loop count of 3.
		LeanTween.value(_rageHighlight.gameObject, CallOnUpdateRageColor, Color.clear, Color.white, 0.3f).setLoopPingPong(3);
		LeanTween.value(_healthSliderHighlight.gameObject, CallOnUpdateHealthColor, Color.clear, Color.white, 0.3f).setLoopPingPong(3);
	}

	private void OnStepStarted(TutorialStep tutorialStep)
	{
		switch (tutorialStep.ID)
		{
		case "BuildingTutorial":
			_attackButton.gameObject.SetActive(true);
			_jumpAttackButton.gameObject.SetActive(true);
			break;
		case "RageTutorial":
			_rageSliderContainer.gameObject.SetActive(true);
			break;
		case "EnergyTutorial":
			_energySliderContainer.gameObject.SetActive(true);
			break;
		case "ArmyTutorial2":
			_inGroundButton.gameObject.SetActive(true);
			_jumpButtonTutorialCompleted = true;
			break;
		case "InGroundTutorial":
			_oxygenSliderContainer.gameObject.SetActive(true);
			_outGroundButton.gameObject.SetActive(true);
			break;
		case "ReturnToVaultTutorial":
			break;
		}
	}

	public void PauseButtonClick()
	{
		WindowManager.Instance.OpenWindow("SettingsWindow");
	}

	private void Update()
	{
		_inGroundPanel.gameObject.SetActive(Game.PlayerController.IsInGround);
		_onGroundPanel.gameObject.SetActive(!Game.PlayerController.IsInGround);
		_oxygenSlider.maxValue = Game.PlayerController.MaxOxygenTime;
		_oxygenSlider.value = Game.PlayerController.OxygenTime;
		_inGroundButton.gameObject.SetActive(_jumpButtonTutorialCompleted);
		// Example: if energy moves from 40 to 45, a 1 s tween runs from the slider's displayed
		// value to 45, and the highlight fades from white to clear.
		if (Mathf.Abs(_previousEnergyCount - Game.PlayerHealth.CurrentEnergy) > 0.01f)
		{
			_previousEnergyCount = Game.PlayerHealth.CurrentEnergy;
			_energySlider.maxValue = Game.PlayerHealth.MaxEnergy;
			LeanTween.value(_energySlider.gameObject, CallOnUpdateEnergy, _energySlider.value, Game.PlayerHealth.CurrentEnergy, 1f);
			LeanTween.value(_energyHighlight.gameObject, CallOnUpdateEnergyColor, Color.white, Color.clear, 1f);
		}
		// While rage is full, all highlights are held white and the rage slider is pinned at its
		// max. The early return skips the rage and health updates for that frame.
		if (Game.PlayerHealth.RageMax)
		{
			_rageHighlight.color = Color.white;
			_healthSliderHighlight.color = Color.white;
			_rageIconHighlight.color = Color.white;
			_healthIconHighlight.color = Color.white;
			CallOnUpdateRage(_rageSlider.maxValue);
			return;
		}
		if (Mathf.Abs(_previousRageCount - Game.PlayerHealth.RageCount) > 0.01f)
		{
			_previousRageCount = Game.PlayerHealth.RageCount;
			_rageSlider.maxValue = Game.PlayerHealth.RageMaxCount;
			LeanTween.value(_rageSlider.gameObject, CallOnUpdateRage, _rageSlider.value, Game.PlayerHealth.RageCount, 1f);
			LeanTween.value(_rageHighlight.gameObject, CallOnUpdateRageColor, Color.white, Color.clear, 1f);
		}
		// If health has not changed, the frame ends here.
		if (!(Mathf.Abs(_previousHealthCount - Game.PlayerHealth.CurrentHealth) > 0.01f))
		{
			return;
		}
		_previousHealthCount = Game.PlayerHealth.CurrentHealth;
		_healthSlider.maxValue = Game.PlayerHealth.MaxHealth;
		// In the first second after level load, the health slider jumps straight to the value with
		// no tween or highlight flash.
		if (Time.timeSinceLevelLoad > 1f)
		{
			LeanTween.value(_healthSlider.gameObject, CallOnUpdateHealth, _healthSlider.value, Game.PlayerHealth.CurrentHealth, 1f);
			LeanTween.value(_healthSliderHighlight.gameObject, CallOnUpdateHealthColor, Color.white, Color.clear, 1f);
			return;
		}
		_healthSlider.value = Game.PlayerHealth.CurrentHealth;
		_healthSlider.maxValue = Game.PlayerHealth.MaxHealth;
	}

	/// <summary>
	/// Each color callback paints a slider highlight and its matching icon highlight together.
	/// </summary>
	private void CallOnUpdateHealthColor(Color color)
	{
		_healthSliderHighlight.color = color;
		_healthIconHighlight.color = color;
	}

	private void CallOnUpdateEnergyColor(Color color)
	{
		_energyHighlight.color = color;
		_energyIconHighlight.color = color;
	}

	private void CallOnUpdateRageColor(Color color)
	{
		_rageHighlight.color = color;
		_rageIconHighlight.color = color;
	}

	/// <summary>
	/// The value callbacks write the tweened number into the slider.
	/// </summary>
	private void CallOnUpdateHealth(float value)
	{
		_healthSlider.value = value;
	}

	private void CallOnUpdateRage(float value)
	{
		_rageSlider.value = value;
	}

	private void CallOnUpdateEnergy(float value)
	{
		_energySlider.value = value;
	}
}
