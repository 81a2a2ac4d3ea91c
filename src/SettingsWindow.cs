/*
 * Settings panel that toggles sound and music volume between 0 and 1 and stores the graphics
 * quality chosen in the dropdown. It also has a vault button that plays a rewarded video before
 * sending the player to the vault. Start binds every listener and sets each toggle's sprite and
 * localized ON/OFF label from the current volume. The toggle handlers flip the volume and refresh
 * those same visuals.
 */
using UnityEngine;
using PrilaVo.AdvertisingManager;
using UnityEngine.UI;

public class SettingsWindow : Window
{
    [SerializeField]
    private Button _soundButton;

    [SerializeField]
    private Button _musicButton;

    [SerializeField]
    private Sprite _onSprite;

    [SerializeField]
    private Sprite _offSprite;

    [SerializeField]
    private Text _soundButtonText;

    [SerializeField]
    private Text _musicButtonText;

    [SerializeField]
    private Dropdown _graphicsDropdown;

    [SerializeField]
    private Slider _vibrationSlider;

    [SerializeField]
    private Button _vaultButton;

    [SerializeField]
    private Button _closeButton;

    private void Start()
    {
        _soundButton.onClick.AddListener(OnChangeSoundSettings);
        _musicButton.onClick.AddListener(OnChangeMusicSettings);
        // The saved value is set before the listener is added, so setting up the dropdown does not
        // call OnChangeGraphicSettings.
        _graphicsDropdown.value = GTAQualitySettingsParams.SavedQualitySetting;
        _graphicsDropdown.onValueChanged.AddListener(OnChangeGraphicSettings);
        _vaultButton.onClick.AddListener(() => {
            // If no rewarded video is ready, the no-internet window opens and nothing else
            // happens.
            if (!AdsManager.IsReadyRewardedVideoStatic(UnityPlacementIDs.rewardedVideo))
            {
                WindowManager.Instance.ShowNoInternetWindow();
                return;
            }
            // The vault trip and both analytics events run only in the callback passed to
            // ShowRewardedVideo, with the same parameters but a different third argument for each
            // event.
            AdsManager.Instance.ShowRewardedVideo(() =>
            {
                Game.Instance.GoToVault(false);
                var param = Game.GetParameters();
                MediatorUnityAnalytics.SendEvent("first_fast_finish_city_menu", param, true);
                MediatorUnityAnalytics.SendEvent("fast_finish_city_menu", param, false);
            }, UnityPlacementIDs.fastTravel);
        });
        _closeButton.onClick.AddListener(Close);

        _soundButton.GetComponent<Image>().sprite = MSound.volume > 0 ? _onSprite : _offSprite;
        _musicButton.GetComponent<Image>().sprite = MMusic.volume > 0 ? _onSprite : _offSprite;
        _soundButtonText.text = MSound.volume > 0 ? XLocalization.Get("ON") : XLocalization.Get("OFF");
        _musicButtonText.text = MMusic.volume > 0 ? XLocalization.Get("ON") : XLocalization.Get("OFF");
    }

    protected override void Update()
	{
		base.Update();
	}

    private void Close()
    {
        WindowManager.Instance.CloseWindow(this);
    }

    public void OnChangeSoundSettings()
    {
        // Any volume above 0 counts as on, so 0.5 toggles to 0 and 0 toggles back to full volume
        // 1.
        MSound.volume = MSound.volume > 0f ? 0 : 1f;
        _soundButton.GetComponent<Image>().sprite = MSound.volume > 0f ? _onSprite : _offSprite;
        _soundButtonText.text = MSound.volume > 0f ? XLocalization.Get("ON") : XLocalization.Get("OFF");
    }

    public void OnChangeMusicSettings()
    {
        MMusic.volume = MMusic.volume > 0f ? 0 : 1f;
        _musicButton.GetComponent<Image>().sprite = MMusic.volume > 0 ? _onSprite : _offSprite;
        _musicButtonText.text = MMusic.volume > 0 ? XLocalization.Get("ON") : XLocalization.Get("OFF");
	}

    public void OnChangeGraphicSettings(int qualityLevel)
    {
        GTAQualitySettingsParams.SavedQualitySetting = qualityLevel;
    }
}
