/*
 * Ties a world-map button to the CityData at _index that WorldMapManager holds. Awake subscribes
 * to the data's type and time events and draws the current state, and OnDestroy removes both
 * handlers. Each state update activates only the view that matches the capture progress and
 * refreshes the timer text. A click acts only when the city is available or captured; processing
 * and done cities ignore clicks.
 */
using System.Collections.Generic;
using LootBox;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A city on the world map: shows its CityData's state and time left; a click starts a capture
/// (or shows the no-offspring hint) when available, and collects the reward when captured.
/// </summary>
[RequireComponent(typeof(Button))]
public class CityButton : MonoBehaviour
{
    [SerializeField]
    private int _index;

    [SerializeField]
    private GameObject _availableView;
    [SerializeField]
    private GameObject _processingView;
    [SerializeField]
    private GameObject _capturedView;
    [SerializeField]
    private GameObject _doneView;
    [SerializeField]
    private Text _timeText;

    [SerializeField]
    private GameAction.GameAction _noChildAction;
    [SerializeField]
    private List<GameAction.GameAction> _captureActions = new List<GameAction.GameAction>();
    [SerializeField]
    private List<GameAction.GameAction> _collectActions = new List<GameAction.GameAction>();

    private CityData data;

    public CityData Data
    {
        get { return data; }
    }

    private void Awake()
    {
        // WorldMapManager.Instance must be usable by the time this Awake runs.
        data = WorldMapManager.Instance.GetCityData(_index);
        data.OnTypeChanged += UpdateState;
        data.OnTimeChanged += UpdateTime;
        GetComponent<Button>().onClick.AddListener(OnClick);
        // The current state is drawn at once instead of waiting for a change event.
        UpdateState();
    }

    private void OnDestroy()
    {
        // Removing both handlers means that later changes to data no longer call into this
        // destroyed button.
        data.OnTypeChanged -= UpdateState;
        data.OnTimeChanged -= UpdateTime;
    }

    private void OnClick()
    {
        switch (data.CaptureProgress)
        {
            case CityCaptureProgress.available:
                // With no offspring, only _noChildAction runs and the capture actions are skipped.
                if (GameData.Instance.ChildsCount > 0)
                {
                    Execute(_captureActions);
                }
                else
                {
                    _noChildAction.Execute();
                }
                break;
            case CityCaptureProgress.captured:
                // The loot is created first, and then the collect actions run in list order.
                LootController.Instance.CreateLoot();
                Execute(_collectActions);
                break;
        }
    }

    private void Execute(List<GameAction.GameAction> actions)
    {
        foreach (var action in actions)
        {
            action.Execute();
        }
    }

    private void UpdateState()
    {
        _availableView.SetActive(data.CaptureProgress == CityCaptureProgress.available);
        _processingView.SetActive(data.CaptureProgress == CityCaptureProgress.processing);
        _capturedView.SetActive(data.CaptureProgress == CityCaptureProgress.captured);
        _doneView.SetActive(data.CaptureProgress == CityCaptureProgress.done);
        UpdateTime();
    }

    /// <summary>
    /// Whole seconds left as mm:ss, shown only while the capture runs.
    /// </summary>
    private void UpdateTime()
    {
        // The cast truncates: 125.9 seconds becomes 125, which is shown as "02:05"; minutes do not
        // wrap, so 3600 seconds shows "60:00".
        int seconds = (int)data.Seconds;
        _timeText.gameObject.SetActive(data.CaptureProgress == CityCaptureProgress.processing);
        // The text is set even while it is hidden, so it is already current when the processing
        // view appears.
        _timeText.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }
}
