/*
 * Drives the main nest screen. Start wires every button, subscribes to tutorial-step and
 * window-closed events, and fills the sliders, labels and ability buttons from GameData,
 * WorldMapManager and LowHealthController. After that the view is refreshed in three ways: Update
 * re-reads captured cities, regeneration time, upgrade-button visibility and health each frame; a
 * repeating invoke refreshes the map highlight every second; and tutorial or window-closed events
 * re-run UpdateButtons. Most buttons only open other windows or load Level1, while the ads button
 * restores full health through a rewarded video. OnDestroy removes the three event subscriptions
 * that Start adds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VaultWindow : Window
{
    [SerializeField]
    private Button _startButton;
    [SerializeField]
    private Button _mapButton;
    [SerializeField]
    private Text _capturedCitiesText;

    [SerializeField]
    private GameObject _levelSliderContainer;
    [SerializeField]
    private HandySlider _levelSlider;
    [SerializeField]
    private Text _timeText;
    [SerializeField]
    private Button _adsButton;
    [SerializeField]
    private GameObject _childSliderContainer;
    [SerializeField]
    private HandySlider _childSlider;
    [SerializeField]
    private HandySlider _healthSlider;
    [SerializeField]
    private Text _levelText;

    [SerializeField]
    private GameObject _abilitiesContainer;
    [SerializeField]
    private Button _speedButton;
    [SerializeField]
    private Button _heightButton;
    [SerializeField]
    private Button _resistanceButton;
    [SerializeField]
    private Button _upSpeedButton;
    [SerializeField]
    private Button _upHeightButton;
    [SerializeField]
    private Button _upResistanceButton;
    [SerializeField]
    private Text _abilitiesPointsText;

    [SerializeField]
    private Button _levelButton;
    [SerializeField]
    private Button _childButton;
    [SerializeField]
    private Text _delayedChildText;

    /// <summary>
    /// Holds the last regeneration time, in whole seconds, that was written to _timeText.
    /// UpdateLowHealthTime compares against it so the label is reformatted only when the second
    /// changes, and Start passes it to the health notification.
    /// </summary>
    private float _seconds;

    [SerializeField]
    private List<string> _windowsCallUpdateOnClose = new List<string>();

    [SerializeField]
    private HighlightImage _healthSliderHandleHighlight;
    [SerializeField]
    private HighlightImage _mapButtonHighlightImage;

    private void Start()
    {
        InitCommandButtons();

        // These three subscriptions keep this window in the singletons' event lists, and OnDestroy
        // removes exactly these three, so any new subscription here needs a matching removal
        // there.
        Tutorial.Instance.OnStepStarted += OnStepStarted;
        Tutorial.Instance.OnStepCompleted += OnStepEnded;
        WindowManager.Instance.OnWindowClosed += OnClosedWindow;
        UpdateButtons();
        UpdateSlidersValue(true);
        UpdateHealthSlider(true);
        UpdateLevelText();
        // Must run before the notification call, because this is what stores the current
        // regeneration time in _seconds.
        UpdateLowHealthTime();

        NotifyController.SetNotificationStatic(NotificationType.health, (int)_seconds);

        // UpdateMapButton is called by name through InvokeRepeating, first after one second and
        // then every second, so renaming that method breaks this call without a compile error.
        InvokeRepeating("UpdateMapButton", 1f, 1f);

        MediatorUnityAnalytics.SendEvent("first_open_nest", null, true);
        MediatorUnityAnalytics.SendEvent("open_nest", null, false);
    }

    private void InitCommandButtons()
    {
        InitAdsButton();
        _startButton.onClick.AddListener(StartButtonClick);
        _mapButton.onClick.AddListener(MapButtonClick);

        _speedButton.onClick.AddListener(SpeedButtonClick);
        _heightButton.onClick.AddListener(HeightButtonClick);
        _resistanceButton.onClick.AddListener(ResistanceButtonClick);
        _upSpeedButton.onClick.AddListener(UpSpeedButtonClick);
        _upHeightButton.onClick.AddListener(UpHeightButtonClick);
        _upResistanceButton.onClick.AddListener(UpResistanceButtonClick);

        // The level and child buttons only open hint windows and change no data.
        _levelButton.onClick.AddListener(() => WindowManager.Instance.OpenWindow("LevelButtonHintWindow"));
        _childButton.onClick.AddListener(() => WindowManager.Instance.OpenWindow("ChildButtonHintWindow"));
    }

    private void InitAdsButton()
    {
        _adsButton.onClick.AddListener(OnAdsButtonClick);
    }

    private void OnAdsButtonClick()
    {
        // If there is no AdsManager instance, the click does nothing. If the rewarded video is not
        // ready, the no-internet window is shown instead and no analytics are sent.
        if(AdsManager.Instance != null)
        {
            if(!AdsManager.IsReadyRewardedVideoStatic(PrilaVo.AdvertisingManager.UnityPlacementIDs.rewardedVideo))
            {
                WindowManager.Instance.ShowNoInternetWindow();
                return;
            }

            // OnRestoreAdsShowed is passed as the reward callback, so health is restored when
            // AdsManager invokes it, not at this call.
            AdsManager.Instance.ShowRewardedVideo(OnRestoreAdsShowed, PrilaVo.AdvertisingManager.UnityPlacementIDs.hpRecoveryNest);
            MediatorUnityAnalytics.SendEvent("RV_hpRecoveryNest", null, false);
            MediatorUnityAnalytics.SendEvent("first_RV_hp_recovery_nest", null, true);
        }
    }

    private void OnRestoreAdsShowed()
    {
        // Resets health to the start value, then updates the slider with SetValue rather than
        // PushValue.
        GameData.Instance.PlayerHealth = GameData.Instance.GetBigzillaStartHealth();
        UpdateHealthSlider(false);
    }

    private void OnStepStarted(TutorialStep tutorialStep)
    {
        // Each section is revealed as soon as its tutorial step starts. UpdateButtons later
        // derives the same visibility from GetTutorialProgress, so both places must use identical
        // step IDs.
        switch(tutorialStep.ID)
        {
            case "VaultWindowTutorial2":
                {
                    _childSliderContainer.SetActive(true);
                    break;
                }
            case "VaultWindowTutorial2.2":
                {
                    _levelSliderContainer.SetActive(true);
                    break;
                }
            case "VaultWindowTutorial3":
                {
                    _abilitiesContainer.SetActive(true);
                    break;
                }
            case "VaultWindowTutorial3.2":
                {
                    _mapButton.gameObject.SetActive(true);
                    break;
                }
        }
    }

    private void OnStepEnded(TutorialStep step)
    {
        UpdateButtons();
    }

    private void OnDestroy()
    {
        WindowManager.Instance.OnWindowClosed -= OnClosedWindow;
        Tutorial.Instance.OnStepStarted -= OnStepStarted;
        Tutorial.Instance.OnStepCompleted -= OnStepEnded;
    }

    /// <summary>
    /// Runs after any window closes, so ability counts, level text and the XP bar pick up changes
    /// made inside dialogs opened from here.
    /// </summary>
    private void OnClosedWindow(Window window)
    {
        UpdateButtons();
        UpdateLevelText();
        UpdateLevelSliderValue(false);
    }

    private void UpdateMapButton()
    {
        // The highlight is on whenever GetRewardedCound returns more than zero; for example, 2
        // enables it and 0 disables it.
        _mapButtonHighlightImage.enabled = WorldMapManager.Instance.GetRewardedCound() > 0;
    }

    private void UpdateButtons()
    {
        // Each container's visibility follows GetTutorialProgress for the same step that reveals
        // it in OnStepStarted.
        _childSliderContainer.SetActive(Tutorial.Instance.GetTutorialProgress("VaultWindowTutorial2"));
        _delayedChildText.text = GameData.Instance.ChildsCount.ToString();

        _levelSliderContainer.SetActive(Tutorial.Instance.GetTutorialProgress("VaultWindowTutorial2.2"));

        _mapButton.gameObject.SetActive(true);

        UpdateMapButton();

        _abilitiesContainer.SetActive(Tutorial.Instance.GetTutorialProgress("VaultWindowTutorial3"));

        UpdateUpgradeButtons();

        // The plain and the upgrade variant of each ability button show the same current value,
        // because UpdateUpgradeButtons decides which of the two is visible.
        _speedButton.GetComponentInChildren<Text>(true).text = GameData.Instance.SpeedAbility.ToString();
        _upSpeedButton.GetComponentInChildren<Text>(true).text = GameData.Instance.SpeedAbility.ToString();

        _heightButton.GetComponentInChildren<Text>(true).text = GameData.Instance.HeightAbility.ToString();
        _upHeightButton.GetComponentInChildren<Text>(true).text = GameData.Instance.HeightAbility.ToString();

        _resistanceButton.GetComponentInChildren<Text>(true).text = GameData.Instance.ResistanceAbility.ToString();
        _upResistanceButton.GetComponentInChildren<Text>(true).text = GameData.Instance.ResistanceAbility.ToString();

        // The points label appears only with at least one unspent point. With 3 points, it shows
        // the localized description, a space and then 3.
        _abilitiesPointsText.gameObject.SetActive(GameData.Instance.AbilityPoints >= 1);

        _abilitiesPointsText.text = string.Format("{0} {1}", XLocalization.Get("UpHeightDialogWindowDescription"), GameData.Instance.AbilityPoints);
    }

    /// <summary>
    /// With 0 points only the hint buttons show, and above 0 only the upgrade-dialog buttons show;
    /// a negative count would hide both sets.
    /// </summary>
    private void UpdateUpgradeButtons()
    {
        _speedButton.gameObject.SetActive(GameData.Instance.AbilityPoints == 0);
        _heightButton.gameObject.SetActive(GameData.Instance.AbilityPoints == 0);
        _resistanceButton.gameObject.SetActive(GameData.Instance.AbilityPoints == 0);

        _upSpeedButton.gameObject.SetActive(GameData.Instance.AbilityPoints > 0);
        _upResistanceButton.gameObject.SetActive(GameData.Instance.AbilityPoints > 0);
        _upHeightButton.gameObject.SetActive(GameData.Instance.AbilityPoints > 0);
    }

    private void UpdateSlidersValue(bool force)
    {
        UpdateChildSliderValue(force);
        UpdateLevelSliderValue(force);
    }

    private void UpdateLevelText()
    {
        // Adds one to PlayerLevel, so a stored level of 0 displays as 1.
        _levelText.text = string.Format("{0} {1}", GameData.Instance.PlayerLevel + 1, XLocalization.Get("Level"));
    }

    private void UpdateLevelSliderValue(bool force)
    {
        // Computes progress inside the current level: XP above the previous threshold divided by
        // the gap between the two thresholds. For example, with thresholds 100 and 300 and 150 XP,
        // the slider gets (150 - 100) / 200 = 0.25.
        float currentRequiredExperience = GameData.Instance.GetRequiredExperienceCount(GameData.Instance.PlayerLevel);
        float previousRequiredExperience = GameData.Instance.GetRequiredExperienceCount(GameData.Instance.PlayerLevel - 1);
        float persentage = (GameData.Instance.PlayerCurrentXP - previousRequiredExperience) / (currentRequiredExperience - previousRequiredExperience);
        if(force)
        {
            _levelSlider.PushValue(persentage);
        }
        else
        {
            _levelSlider.SetValue(persentage);
        }

        // Repeats the points-label logic from UpdateButtons, so the two copies must be kept in
        // step.
        _abilitiesPointsText.gameObject.SetActive(GameData.Instance.AbilityPoints >= 1);

        _abilitiesPointsText.text = string.Format("{0} {1}", XLocalization.Get("UpHeightDialogWindowDescription"), GameData.Instance.AbilityPoints);
    }

    private void UpdateChildSliderValue(bool force)
    {
        int currnetEnergy = GameData.Instance.ChildCurrentXP;
        float requiredEnergy = GameData.Instance.GetRequiredEnergyCount(GameData._childLevels);
        // requiredEnergy is a float, so the int XP is divided in floating point: 30 of 120 gives
        // 0.25, not integer 0.
        float persentage = currnetEnergy / requiredEnergy;
        if(force)
        {
            _childSlider.PushValue(persentage);
        }
        else
        {
            _childSlider.SetValue(persentage);
        }
    }

    private void StartButtonClick()
    {
        MediatorUnityAnalytics.SendEvent("press_button_to_city", null, false);
        // VaultWindowFirstLaunch loads the same scene name.
        LevelLoader.LoadLevel("Level1");
    }

    private void MapButtonClick()
    {
        WindowManager.Instance.ShowWorldMap();
    }

    private void SpeedButtonClick()
    {
        WindowManager.Instance.OpenWindow("VaultSpeedAbilityButtonHintWindow");
    }

    private void HeightButtonClick()
    {
        WindowManager.Instance.OpenWindow("VaultHeightAbilityButtonHintWindow");
    }

    private void ResistanceButtonClick()
    {
        WindowManager.Instance.OpenWindow("VaultResistanceAbilityButtonHintWindow");
    }

    private void UpSpeedButtonClick()
    {
        WindowManager.Instance.ShowUpSpeedDialogWindow();
    }

    private void UpHeightButtonClick()
    {
        WindowManager.Instance.ShowUpHeightDialogWindow();
    }

    private void UpResistanceButtonClick()
    {
        WindowManager.Instance.ShowUpResistanceDialogWindow();
    }

    private void Update()
    {
        UpdateCapturedCitiesText();
        UpdateLowHealthTime();
        UpdateUpgradeButtons();
        // The ads button stays visible until regeneration progress reaches 0.999.
        _adsButton.gameObject.SetActive(LowHealthController.Instance.RegenerationProgress < 0.999f);

        // Health is pushed again every frame to follow regeneration, except while the slider
        // reports Animating.
        if(!_healthSlider.Animating)
        {
            UpdateHealthSlider(true);
        }
    }

    private void UpdateHealthSlider(bool force)
    {
        if(force)
        {
            _healthSlider.PushValue(GameData.Instance.GetPlayerHealthPersentage());
        }
        else
        {
            _healthSlider.SetValue(GameData.Instance.GetPlayerHealthPersentage());
        }
    }

    private void UpdateLowHealthTime()
    {
        // Fractional time is truncated. The label is hidden at 0 and reformatted only when the
        // whole-second value differs from _seconds; for example, 125 seconds becomes 2 minutes and
        // 5 seconds, shown as 02:05.
        int seconds = (int)LowHealthController.Instance.GetRegenerationTime();
        _timeText.gameObject.SetActive(seconds > 0);
        if((int)_seconds != seconds)
        {
            _seconds = seconds;
            int minutes = seconds / 60;
            seconds = seconds - minutes * 60;
            string minutesText = string.Empty;
            string secondsText = string.Empty;
            // Pads each part to two digits; a minute count of 100 or more prints all of its
            // digits.
            if(minutes < 10)
            {
                minutesText = "0" + minutes.ToString();
            }
            else
            {
                minutesText = minutes.ToString();
            }
            if(seconds < 10)
            {
                secondsText = "0" + seconds.ToString();
            }
            else
            {
                secondsText = seconds.ToString();
            }
            _timeText.text = string.Format("{0}:{1}", minutesText, secondsText);
        }
    }

    private void UpdateCapturedCitiesText()
    {
        _capturedCitiesText.text = string.Format("{0}", WorldMapManager.Instance.GetCapturedCount());
    }
}
