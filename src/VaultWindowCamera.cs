using System;
using UnityEngine;

/// <summary>
/// Moves the vault camera to the selected model and back to where it started when the selection
/// is cleared.
/// </summary>
public class VaultWindowCamera : MonoBehaviour
{
    private static VaultWindowCamera _instance;

    [SerializeField]
    private Vector3 _modelOffset = new Vector3(0f, 1f, -4f);

    [SerializeField]
    private float _moveTime = 0.5f;

    private Vector3 startPosition;

    private LTDescr moveAnimation;

    /// <summary>
    /// True when a move reached its end, false when a new move cut it short.
    /// </summary>
    public event Action<bool> OnCameraFinishedAnimation;

    public static VaultWindowCamera Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
        startPosition = transform.position;
    }

    private void Start()
    {
        Selectable.ModelSelectionController.Instance.OnSelectionChanged += OnSelectionChanged;
    }

    private void OnSelectionChanged(Selectable.ISelectableItem selected)
    {
        var model = selected as Selectable.SelectableModel;
        if (model != null)
        {
            MoveTo(model.transform.position + _modelOffset);
        }
        else
        {
            MoveTo(startPosition);
        }
    }

    private void MoveTo(Vector3 position)
    {
        if (moveAnimation != null)
        {
            LeanTween.cancel(moveAnimation.uniqueId);
            moveAnimation = null;
            FinishAnimation(false);
        }
        moveAnimation = LeanTween.move(gameObject, position, _moveTime).setIgnoreTimeScale(true).setOnComplete(() =>
        {
            moveAnimation = null;
            FinishAnimation(true);
        });
    }

    private void FinishAnimation(bool naturally)
    {
        if (OnCameraFinishedAnimation != null)
        {
            OnCameraFinishedAnimation(naturally);
        }
    }
}
