/*
 * Creates and destroys UI windows as children of this object and serves as a scene-wide access
 * point through a static instance. Windows are instantiated from prefabs, either looked up by name
 * in Resources or passed in directly. One window flagged as main is tracked, and opening another
 * main window closes the tracked one. Dialog windows receive a DialogWindowContext of texts and
 * bool callbacks. The Show methods build these contexts. The private callbacks update GameData,
 * play rewarded videos through AdsManager, send analytics events and send the player to the vault.
 * Listeners learn of each open and close through OnWindowOpened and OnWindowClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.AdvertisingManager;
using UnityEngine;

/// <summary>
/// Manages opening and closing of windows
/// </summary>
public class WindowManager : MonoBehaviour, IWindowManager
{
    /// <summary>
    /// Instance of WindowManager
    /// </summary>
    private static WindowManager _instance;

	/// <summary>
	/// Current MainWindow reference
	/// </summary>
	private Window _currentMainWindow;

    /// <summary>
    /// Preloaded windows
    /// </summary>
    [SerializeField] private List<Window> _preloadedWindows = new List<Window>();

    /// <summary>
    /// Instance of WindowManager
    /// </summary>
    public static WindowManager Instance
    {
        get { return _instance; }
    }
	
	/// <summary>
	/// Getter for current main window
	/// </summary>
	public Window CurrentMainWindow
	{
		get { return _currentMainWindow; }
	}

    /// <summary>
    /// WindowOpened event 
    /// </summary>
    public event Action<Window> OnWindowOpened;
    /// <summary>
    /// WindowClosed event
    /// </summary>
    public event Action<Window> OnWindowClosed;

    /// <summary>
    /// Init
    /// </summary>
    private void Awake()
    {
        // Each Awake overwrites the static reference, so with several managers the last one woken
        // becomes Instance.
        _instance = this;
        // Paired with the unsubscribe in OnDestroy, so that LevelLoader's static event no longer
        // calls a destroyed manager.
        LevelLoader.OnStartLoadingLevelAsync += OnStartLoadingLevelAsync;
    }

    /// <summary>
    /// Load preloaded windows
    /// </summary>
    private void Start()
    {
        // Languages is initialised first, ahead of instantiating any preloaded window.
        Languages.Init();
        foreach (var window in _preloadedWindows)
        {
            // Each entry is a prefab reference and goes through the normal open path, so a main
            // one becomes CurrentMainWindow.
            OpenWindow(window);
        }
    }

    /// <summary>
    /// Deinit
    /// </summary>
    private void OnDestroy()
    {
        LevelLoader.OnStartLoadingLevelAsync -= OnStartLoadingLevelAsync;
    }

    /// <summary>
    /// Start loading 
    /// </summary>
    private void OnStartLoadingLevel()
    {
        OpenWindow("LoadingWindowNoBar");
    }

    /// <summary>
    /// Start loading 
    /// </summary>
    private void OnStartLoadingLevelAsync()
    {
        // Runs when LevelLoader starts an async load; the window is found in Resources under this
        // name.
        OpenWindow("LoadingWindow");
    }

    /// <summary>
    /// Opening window by windows id
    /// </summary>
    public Window OpenWindow(string windowId)
    {
        // Resources.Load returns null when no Window asset exists at that path. The error is
        // logged and the null result is still passed on.
        var windowResource = Resources.Load<Window>(windowId);

        if (windowResource == null)
        {
            Debug.LogError(string.Format("Window with id {0} not found.", windowId));
        }

        return OpenWindow(windowResource);
    }

    /// <summary>
    /// Opening window by window prefab
    /// </summary>
    public Window OpenWindow(Window window)
    {
        // Parented under the manager, with the local scale forced to one whatever the prefab's or
        // parent's scale.
        var windowRef = Instantiate(window, transform);
        windowRef.transform.localScale = Vector3.one;
        // Unity adds a (Clone) suffix to instantiated names. Copying the prefab name back lets
        // CloseWindow(string) and the Show window name checks find this instance.
        windowRef.gameObject.name = window.gameObject.name;

		// IsMain is read from the prefab. The old main window is closed before the new one is
		// recorded, and the implicit bool test is false for a window that is already destroyed.
		if (window.IsMain)
		{
			if (_currentMainWindow)
			{
				CloseWindow(_currentMainWindow);
			}

			_currentMainWindow = windowRef;
		}

        if (OnWindowOpened != null)
        {
            OnWindowOpened(windowRef);
        }
        return windowRef;
    }

    /// <summary>
    /// Opening window by windows id
    /// </summary>
    public DialogWindow OpenDialogWindow(string windowId, DialogWindowContext context)
    {
        var windowResource = Resources.Load<DialogWindow>(windowId);

        if (windowResource == null)
        {
            Debug.LogError(string.Format("Window with id {0} not found.", windowId));
        }

        return OpenDialogWindow(windowResource, context);
    }

    public DialogWindow OpenDialogWindow(string windowID)
    {
        DialogWindow windowRef = null;
        // Only these four ids are handled; any other id leaves windowRef null.
        switch (windowID)
        {
            case "25Window":
                windowRef = ShowAdsOfferDialogWindow();
                break;
            case "TakeEnergyDialogWindow":
                windowRef = ShowTakeEnergyWindow();
                break;
            case "TakeXPDialogWindow":
                windowRef = ShowXPDialogWindow();
                break;
            case "RaiseChildDialogWindow":
                windowRef = ShowRaiseChildDialogWindow();
                break;
        }

        // The Show methods open through the prefab overload, which already raises OnWindowOpened,
        // so for these ids listeners are notified twice. For an unmatched id, null is raised and
        // returned.
        if (OnWindowOpened != null)
        {
            OnWindowOpened(windowRef);
        }

        return windowRef;
    }

	
    /// <summary>
    /// Opening window by window prefab
    /// </summary>
    public DialogWindow OpenDialogWindow(DialogWindow window, DialogWindowContext context)
    {
        var windowRef = Instantiate(window, transform);
        windowRef.transform.localScale = Vector3.one;
        // Moved to the end of the sibling list, so it draws above the other windows under this
        // parent.
        windowRef.transform.SetAsLastSibling();
        windowRef.gameObject.name = window.gameObject.name;

        // The context is applied before listeners hear of the window. Dialogs never change
        // CurrentMainWindow.
        windowRef.Show(context);

        if (OnWindowOpened != null)
        {
            OnWindowOpened(windowRef);
        }

        return windowRef;
    }

    /// <summary>
    /// Closing window by windows id
    /// </summary>
    public void CloseWindow(string windowId)
    {
        // GetComponentsInChildren without true skips inactive windows. Names match because
        // OpenWindow copies the prefab name, and every active match is closed.
        var windows = GetComponentsInChildren<Window>().Where(w => w.gameObject.name == windowId);

        foreach (var window in windows)
        {
            CloseWindow(window);
        }
    }

    /// <summary>
    /// Open no internet message
    /// </summary>
    public DialogWindow ShowNoInternetWindow()
    {
        // The first and fourth texts are empty and no callbacks are given; only the second and
        // third texts are set.
        var windowContext = new DialogWindowContext(string.Empty, "NoInternetWindowQuestion", "NoInternetWindowAcceptButton", string.Empty, null, null);
        return Instance.OpenDialogWindow("OneButtonDialogWindow", windowContext);
    }

    public DialogWindow ShowUpResistanceDialogWindow()
    {
        // The current ability point count is appended after a space, so with 3 points the
        // localized description ends in 3.
        var description = string.Format("{0} {1}", XLocalization.Get("UpResistanceDialogWindowDescription"), GameData.Instance.AbilityPoints);
        var windowContext = new DialogWindowContext("UpResistanceDialogWindowQuestion", description,
            "UpResistanceDialogWindowAcceptButtonText", "UpResistanceDialogWindowDiscardButtonText", UpResistanceOnAccept);
        return Instance.OpenDialogWindow("UpResistanceDialogWindow", windowContext);
    }

    private bool UpResistanceOnAccept(Window window)
    {
        // With no points left nothing changes, but true is still returned, so the dialog closes
        // itself.
        if (GameData.Instance.AbilityPoints > 0)
        {
            MediatorUnityAnalytics.SendEvent("first_upgrade_skill", null, true);
            MediatorUnityAnalytics.SendEvent("first_upgrade_defence", null, true);
            MediatorUnityAnalytics.SendEvent("upgrade_defence", null, false);

            GameData.Instance.ResistanceAbility++;
            GameData.Instance.AbilityPoints--;
            SoundPlayer.Instance.Play("Reward");
            CloseWindow(window);
        }
        return true;
    }

    public DialogWindow ShowRestoreHPDialogWindow()
    {
        var windowContext = new DialogWindowContext("RestoreHPDialogWindowQuestion", string.Empty,
            "RestoreHPDialogWindowAcceptButton", "RestoreHPDialogWindowDiscardButton", RestoreHPAccept, RestoreHPDiscard);
        return Instance.OpenDialogWindow("RestoreHPDialogWindow", windowContext);
    }

    private bool RestoreHPDiscard(Window window)
    {
        // Declining the restore passes true to GoToVault, while the other vault paths in this
        // class pass false.
        Game.Instance.GoToVault(true);
        return true;
    }

    private bool RestoreHPAccept(Window window)
    {
        // Readiness is checked on the rewardedVideo placement. If no video is ready, the
        // no-internet dialog opens instead.
        if (!AdsManager.IsReadyRewardedVideoStatic(UnityPlacementIDs.rewardedVideo))
        {
            Instance.ShowNoInternetWindow();
            return false;
        }

        // Analytics, HP restoration and closing the dialog all happen inside the callback given to
        // ShowRewardedVideo.
        AdsManager.Instance.ShowRewardedVideo(()=>
        {
            MediatorUnityAnalytics.SendEvent("first_RV_hp_recovery_city", null, true);
            MediatorUnityAnalytics.SendEvent("RV_hpRecoveryCity", null, false);

            Game.Instance.RestorePlayerHP();
            CloseWindow(window);
        }, UnityPlacementIDs.hpRecoveryCity);

        // Returns false on both paths; the window is closed only from inside the reward callback.
        return false;
    }

    public DialogWindow ShowUpHeightDialogWindow()
    {
        var description = string.Format("{0} {1}", XLocalization.Get("UpHeightDialogWindowDescription"), GameData.Instance.AbilityPoints);
        var windowContext = new DialogWindowContext("UpHeightDialogWindowQuestion", description,
            "UpHeightDialogWindowAcceptButtonText", "UpHeightDialogWindowDiscardButtonText", UpHeightOnAccept);
        return Instance.OpenDialogWindow("UpHeightDialogWindow", windowContext);
    }

    private bool UpHeightOnAccept(Window window)
    {
        if (GameData.Instance.AbilityPoints > 0)
        {
            // Health is kept as a fraction across the upgrade. For example, 50 out of a start
            // health of 100 gives 0.5, and if the start health then reads 120, PlayerHealth
            // becomes 60.
            float previousHealth = GameData.Instance.PlayerHealth / GameData.Instance.GetBigzillaStartHealth();

            GameData.Instance.HeightAbility++;
            GameData.Instance.AbilityPoints--;

            GameData.Instance.PlayerHealth = GameData.Instance.GetBigzillaStartHealth() * previousHealth;

            SoundPlayer.Instance.Play("Reward");

            MediatorUnityAnalytics.SendEvent("first_upgrade_skill", null, true);
            MediatorUnityAnalytics.SendEvent("first_upgrade_force", null, true);
            MediatorUnityAnalytics.SendEvent("upgrade_force", null, false);

            CloseWindow(window);
        }
        return true;
    }

    public DialogWindow ShowUpSpeedDialogWindow()
    {
        var description = string.Format("{0} {1}", XLocalization.Get("UpSpeedDialogWindowDescription"), GameData.Instance.AbilityPoints);
        var windowContext = new DialogWindowContext("UpSpeedDialogWindowQuestion", description,
            "UpSpeedDialogWindowAcceptButtonText", "UpSpeedDialogWindowDiscardButtonText", UpSpeedOnAccept);
        return Instance.OpenDialogWindow("UpSpeedDialogWindow", windowContext);
    }

    private bool UpSpeedOnAccept(Window window)
    {
 
        if (GameData.Instance.AbilityPoints > 0)
        {
            MediatorUnityAnalytics.SendEvent("first_upgrade_skill", null, true);
            MediatorUnityAnalytics.SendEvent("first_upgrade_speed", null, true);
            MediatorUnityAnalytics.SendEvent("upgrade_speed", null, false);

            GameData.Instance.SpeedAbility++;
            GameData.Instance.AbilityPoints--;

            SoundPlayer.Instance.Play("Reward");
            
            CloseWindow(window);
        }
        return true;
    }


    public DialogWindow ShowQuickEndGameDialogWindow()
    {
        // The goal is the energy required for the final child level, so a stored amount of 300
        // against 1000 shows 30%.
        float needEnergy = 0f;
        needEnergy += GameData.Instance.GetRequiredEnergyCount(GameData._childLevels);
        float percents = (Game.StoredEnergy / needEnergy) * 100f;

        // Any nonzero share below 1% is shown as 1% instead of rounding to 0, so 0.3 becomes 1.
        if (percents > 0 && percents < 1)
        {
            percents = 1;
        }

        // The 0 format string rounds to a whole number, so 45.6 prints as 46.
        var description = string.Format("{0}: {1}%", XLocalization.Get("QuickEndGameDescription"), percents.ToString("0"));

        var windowContext = new DialogWindowContext("QuickEndGameQuestion", description,
            "QuickEndGameAcceptButtonText", "QuickEndGameDiscardButtonText", QuickReturnToVaultAccept, QuickReturnToVaultDiscard);
        return Instance.OpenDialogWindow("ReturnToVaultDialogWindow", windowContext);
    }


    private DialogWindow ShowTakeEnergyWindow()
    {
        float needEnergy = 0f;
        needEnergy += GameData.Instance.GetRequiredEnergyCount(GameData._childLevels);
        float percents = (Game.StoredEnergy / needEnergy) * 100f;

        if (percents > 0 && percents < 1)
        {
            percents = 1;
        }

        string text = XLocalization.Get("TakeEnergyWindowQuestion");

        // Replaces the {percent} placeholder in the localized question with the number wrapped in
        // a rich-text size tag.
        string question = text.Replace("{percent}", "<size=56>" + percents.ToString("0") + "%" + "</size>");

        var windowContext = new DialogWindowContext(question, string.Empty,
            "TakeEnergyWindowAccept", string.Empty, TakeEnergyCallback);

        return Instance.OpenDialogWindow("TakeEnergyDialogWindow", windowContext);
    }

    public bool TakeEnergyCallback(Window window)
    {
        // Always returns true and has no other effect.
        return true;
    }

    private DialogWindow ShowAdsOfferDialogWindow()
    {
        float needEnergy = 0f;
        needEnergy += GameData.Instance.GetRequiredEnergyCount(GameData._childLevels);
        float stored = Game.StoredEnergy;
        float percents = (stored / needEnergy) * 100f;

        if (percents > 0 && percents < 1)
        {
            percents = 1;
        }

        string questionText = XLocalization.Get("25windowquestion");

        string question = questionText.Replace("{percent}", percents.ToString("0") + "%");

        // Previews the result of EndGameAdsOfferCallback, which multiplies StoredEnergy by the
        // same bonus. For example, 200 of 1000 with a bonus of 2 reads 20% in the question and 40%
        // here. Unlike the question's value, this one is not raised to 1% when small.
        float withRV = stored * GameData.Instance.AdsEnergyBonus;
        float percentsRV = (withRV / needEnergy) * 100f;
        
        string text = XLocalization.Get("25windowdescription");
        string description = text.Replace("{percent}", "<size=56>" + percentsRV.ToString("0") + "%" + "</size>");

        var windowContext = new DialogWindowContext(question, description,
            "25windowaccept", "25windowdiscard", EndGameAdsOfferCallback);

        return Instance.OpenDialogWindow("25Window", windowContext);
    }

    private DialogWindow ShowXPDialogWindow()
    {
        float nextLevelXp = GameData.Instance.GetRequiredExperienceCount(GameData.Instance.PlayerLevel);
        float previousLevelXp = GameData.Instance.GetRequiredExperienceCount(GameData.Instance.PlayerLevel - 1);
        // Subtracting the cumulative thresholds gives the XP span of the current level: 300 minus
        // 200 is 100, so 25 stored XP shows 25%.
        float needXp = nextLevelXp - previousLevelXp;
        float percents = (Game.StoredXp / needXp) * 100f;

        if (percents > 0 && percents < 1)
        {
            percents = 1;
        }

        string text = XLocalization.Get("TakeXPWindowQuestion");

        string question = text.Replace("{percent}", percents.ToString("0") + "%");

        var windowContext = new DialogWindowContext(question, string.Empty,
            "TakeXPWindowAccept", string.Empty, AcceptXPCallback);

        return Instance.OpenDialogWindow("TakeXPDialogWindow", windowContext);
    }

    public bool AcceptXPCallback(Window window)
    {
        return true;
    }

    public DialogWindow ShowEndGameDialogWindow()
    {
        var windowContext = new DialogWindowContext("EndGameQuestion", string.Empty,
            "EndGameAcceptButtonText", "EndGameDiscardButtonText", GoToVaultCallback, GoToVaultDiscardCallback);
        return Instance.OpenDialogWindow("EndGameDialogWindow", windowContext);
    }

    public DialogWindow ShowRaiseChildDialogWindow()
    {
        var windowContext =  new DialogWindowContext("RaiseChildWindowQuestion", "RaiseChildWindowDescription",
            "RaiseChildWindowAcceptButtonText", string.Empty, GoToWorldMap);
        return Instance.OpenDialogWindow("RaiseChildDialogWindow",
            windowContext);
    }

    public Window ShowWorldMap()
    {
        // Needs a main window to be open, since its name is read. If the map is already the main
        // window, it is returned without reopening or sending analytics.
        if (CurrentMainWindow.name != "WorldMapWindow")
        {
            MediatorUnityAnalytics.SendEvent("first_open_map", null, true);
            MediatorUnityAnalytics.SendEvent("open_map", null, false);

            return Instance.OpenWindow("WorldMapWindow");
        }

        return CurrentMainWindow;
    }

    public Window ShowVaultWindow()
    {
        // Same check as ShowWorldMap. Opening replaces the main window only if the VaultWindow
        // prefab is flagged IsMain.
        if (CurrentMainWindow.name != "VaultWindow")
        {
            return Instance.OpenWindow("VaultWindow");
        }

        return CurrentMainWindow;
    }

    public Window ShowModelWindow()
    {
        if (CurrentMainWindow.name != "ModelDescriptionWindow")
        {
            return Instance.OpenWindow("ModelDescriptionWindow");
        }

        return CurrentMainWindow;
    }

    private bool GoToWorldMap(Window window)
    {
        // Always returns true with no other effect.
        return true;
    }

    private bool QuickReturnToVaultAccept(Window window)
    {
        // Same flow as RestoreHPAccept: readiness is checked first, and the analytics and vault
        // trip run only inside the reward callback, on the fastTravel placement.
        if (!AdsManager.IsReadyRewardedVideoStatic(UnityPlacementIDs.rewardedVideo))
        {
            Instance.ShowNoInternetWindow();
            return false;
        }

        AdsManager.Instance.ShowRewardedVideo(()=>
        {
           var parameters = Game.GetParameters();
           MediatorUnityAnalytics.SendEvent("first_fast_finish_city", parameters, true);
           MediatorUnityAnalytics.SendEvent("first_RV_fast_travel", parameters, true);
           MediatorUnityAnalytics.SendEvent("RV_fast_travel", null, false);
           MediatorUnityAnalytics.SendEvent("fast_finish_city", parameters, false);
            Game.Instance.GoToVault(false);
      
        }, UnityPlacementIDs.fastTravel);

        return false;
    }

    private bool QuickReturnToVaultDiscard(Window window)
    {
        // Returns whatever Game decides for a declined quick return.
        return Game.Instance.QuickReturnDiscard();
    }

    private bool EndGameAdsOfferCallback(Window window)
    {
        if (!AdsManager.IsReadyRewardedVideoStatic(UnityPlacementIDs.rewardedVideo))
        {
            Instance.ShowNoInternetWindow();
            return false;
        }

        AdsManager.Instance.ShowRewardedVideo(()=>
        {
            MediatorUnityAnalytics.SendEvent("RV_moreEnergy", null, false);
            MediatorUnityAnalytics.SendEvent("first_RV_more_energy", null, true);

            // Multiplies the stored energy by the bonus, which matches the preview shown by
            // ShowAdsOfferDialogWindow.
            Game.StoredEnergy *= GameData.Instance.AdsEnergyBonus;
            CloseWindow(window);
        }, UnityPlacementIDs.moreEnergy);

        return false;
    }

    private bool GoToVaultCallback(Window window)
    {
        var parameters = Game.GetParameters();
        MediatorUnityAnalytics.SendEvent("first_finish_city", parameters, true);
        MediatorUnityAnalytics.SendEvent("finish_city", parameters, false);

        // Analytics are sent before the trip, and the trip's result becomes the callback's return
        // value.
        return Game.Instance.GoToVault(false);
    }

    private bool GoToVaultDiscardCallback(Window window)
    {
        return Game.Instance.GoToVaultDiscard();
    }

    /// <summary>
    /// Closing window by window prefab
    /// </summary>
    public void CloseWindow(Window window)
    {
        // Unity's overloaded null check also skips windows that are already destroyed.
        if (window != null)
        {
            // Destroy is deferred to the end of the frame, so listeners still receive a live
            // window.
            Destroy(window.gameObject);

            if (OnWindowClosed != null)
            {
                OnWindowClosed(window);
            }
        }
    }
}
