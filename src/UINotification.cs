/*
 * Shows a short-lived notification panel from the UINotification prefab in Resources, with an
 * optional icon and a localized message. UINotificationParameters sets its placement, size and
 * entrance animation. ShowNotification instantiates the prefab and calls Setup. Setup wires the
 * click callbacks, schedules an optional timed close, positions the panel and tweens it into
 * place. The notification closes by destroying its own object: after a timer, on a click on the
 * panel or this object, or, when requested, on any left mouse press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class UINotification : MonoBehaviour,IPointerClickHandler  {
    /// <summary>
    /// The prefab loaded by this name must have a UINotification component on its root for
    /// Resources.Load to return it.
    /// </summary>
    private const string PREFAB_NAME = "UINotification";

    public RectTransform notificationPanel;
    public Image icon;
    public Text message;
    

    /// <summary>
    /// Callback run just before the notification closes when it is clicked; it may be null.
    /// </summary>
    UINotificationClickHandler onClick;
    /// <summary>
    /// When true, Update closes the notification on any left mouse press anywhere on screen.
    /// </summary>
    bool hideOnClickOnScreen;

    /// <summary>
    /// A showTime of 0 or less keeps the notification open until it is clicked. Null parameters
    /// default to TopSmall. A missing prefab only logs an error and shows nothing.
    /// </summary>
    public static void ShowNotification(Sprite icon,string message,float showTime = 0, bool hideOnClickOnScreen = false,UINotificationClickHandler onClick = null,UINotificationParameters parameters = null)
    {
        UINotification prefab = Resources.Load<UINotification>(PREFAB_NAME);
        if(prefab != null)
        {
            UINotification notification = Instantiate(prefab);
            notification.Setup(icon, message, showTime, hideOnClickOnScreen, onClick, parameters ?? UINotificationParameters.TopSmall);
        }
        else
        {
            Debug.LogError("[UINotification] Missing prefab");
        }
        
    }

    void Setup(Sprite icon, string message, float showTime = 0, bool hideOnClickOnScreen = false, UINotificationClickHandler onClick = null, UINotificationParameters parameters = null)
    {
        if (icon != null)
            this.icon.sprite = icon;
        // message is treated as a localization key; XLocalization.Get returns the key itself when
        // no entry is found, so plain text also shows as given.
        this.message.text = XLocalization.Get(message);
        this.hideOnClickOnScreen = hideOnClickOnScreen;

        this.onClick = onClick;

        if (showTime > 0)
            StartCoroutine(CloseDelayed(showTime));

        // Clicking the panel's Button runs the captured onClick parameter and then closes,
        // matching OnPointerClick.
        notificationPanel.GetComponent<Button>().onClick.AddListener(() => { if (onClick != null) onClick(); Close(); });



        // Pivot and both anchors are set to the same point with zero offset. The panel then sits
        // flush against the top edge, center or bottom edge of its parent, centered horizontally.
        switch (parameters.anchoredTo)
        {
            case UINotificationParameters.NotificationAchor.TOP:
                notificationPanel.pivot = new Vector2(0.5f, 1);
                notificationPanel.anchorMax = new Vector2(0.5f, 1);
                notificationPanel.anchorMin = new Vector2(0.5f, 1);
                notificationPanel.anchoredPosition = Vector3.zero;
                break;
            case UINotificationParameters.NotificationAchor.MIDDLE:
                notificationPanel.pivot = new Vector2(0.5f, 0.5f);
                notificationPanel.anchorMax = new Vector2(0.5f, 0.5f);
                notificationPanel.anchorMin = new Vector2(0.5f, 0.5f);
                notificationPanel.anchoredPosition = Vector3.zero;
                break;
            case UINotificationParameters.NotificationAchor.BOTTOM:
                notificationPanel.pivot = new Vector2(0.5f, 0);
                notificationPanel.anchorMax = new Vector2(0.5f, 0);
                notificationPanel.anchorMin = new Vector2(0.5f, 0);
                notificationPanel.anchoredPosition = Vector3.zero;
                break;
            default:
                break;
        }

        // Size is set before the start offsets below, because they read sizeDelta. finalPosition
        // is the resting place the tween moves back to.
        notificationPanel.sizeDelta = parameters.size;
        Vector3 finalPosition = notificationPanel.position;

        // Each FROM case shifts the start position by one panel size, e.g. FROMTOP with TopSmall
        // starts 100 higher. NONE and ALPHA leave it in place, so the tween below has no distance
        // to cover.
        switch (parameters.startAnim)
        {
            case UINotificationParameters.AnimationType.NONE:
                break;
            case UINotificationParameters.AnimationType.FROMBOTTOM:
                notificationPanel.position = new Vector2(notificationPanel.position.x,notificationPanel.position.y - notificationPanel.sizeDelta.y);
                break;
            case UINotificationParameters.AnimationType.FROMLEFT:
                notificationPanel.position = new Vector2(notificationPanel.position.x - notificationPanel.sizeDelta.x, notificationPanel.position.y);
                break;
            case UINotificationParameters.AnimationType.FROMRIGHT:
                notificationPanel.position = new Vector2(notificationPanel.position.x + notificationPanel.sizeDelta.x, notificationPanel.position.y);
                break;
            case UINotificationParameters.AnimationType.FROMTOP:
                notificationPanel.position = new Vector2(notificationPanel.position.x,notificationPanel.position.y + notificationPanel.sizeDelta.y);
                break;
            case UINotificationParameters.AnimationType.ALPHA:
                break;
            default:
                break;
        }
        // The move lasts one second with an elastic ease and ignores time scale, so it still plays
        // while timeScale is 0.
        LeanTween.move(notificationPanel.gameObject, finalPosition, 1).setEase(LeanTweenType.easeOutElastic).setIgnoreTimeScale(true);
    }



    public void Close()
    {
        Destroy(gameObject);
    }

    IEnumerator CloseDelayed(float time)
    {
        // A realtime wait, so a timed notification still closes while timeScale is 0.
        yield return new WaitForSecondsRealtime(time);
        Close();
    }

    /// <summary>
    /// Handles clicks that reach this object through the EventSystem: runs the callback, then
    /// destroys the notification.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick();
        }
        Close();
    }

    public delegate void UINotificationClickHandler();


    private void Update()
    {
        // GetMouseButton is true on every frame the button is held, so the notification closes on
        // the first such frame.
        if (Input.GetMouseButton(0) && hideOnClickOnScreen)
        {
            Close();
        }
          
    }
}

/// <summary>
/// Options for where a notification anchors, its size and how it enters. Each static preset returns
/// a new instance, so a caller can change one without affecting later uses.
/// </summary>
public class UINotificationParameters
{
    public enum NotificationAchor
    {
        TOP,
        MIDDLE,
        BOTTOM
    }

    public enum AnimationType
    {
        NONE,
        FROMTOP,
        FROMLEFT,
        FROMRIGHT,
        FROMBOTTOM,
        ALPHA
    }

    public NotificationAchor anchoredTo;
    public AnimationType startAnim;
    public Vector2 size;

    public UINotificationParameters(Vector2 size, NotificationAchor anchoredTo, AnimationType startAnim)
    {
        this.size = size;
        this.anchoredTo = anchoredTo;
        this.startAnim = startAnim;
    }

    /// <summary>
    /// Small presets are 400×100 and Big presets 400×200. Top and bottom presets slide in from
    /// their own edge; middle presets do not move.
    /// </summary>
    public static UINotificationParameters TopSmall
    {
        get
        {
            return new UINotificationParameters(
                new Vector2(400, 100),
                NotificationAchor.TOP,
                AnimationType.FROMTOP);
        }
    }

    public static UINotificationParameters TopBig
    {
        get
        {
            return new UINotificationParameters(
                new Vector2(400, 200),
                NotificationAchor.TOP,
                AnimationType.FROMTOP);
        }
    }

    public static UINotificationParameters BottomSmall
    {
        get
        {
            return new UINotificationParameters(
                new Vector2(400, 100),
                NotificationAchor.BOTTOM,
                AnimationType.FROMBOTTOM);
        }
    }

    public static UINotificationParameters BottomBig
    {
        get
        {
            return new UINotificationParameters(
                new Vector2(400, 200),
                NotificationAchor.BOTTOM,
                AnimationType.FROMBOTTOM);
        }
    }

    public static UINotificationParameters MiddleSmall
    {
        get
        {
            return new UINotificationParameters(
                new Vector2(400, 100),
                NotificationAchor.MIDDLE,
                AnimationType.NONE);
        }
    }

    public static UINotificationParameters MiddleBig
    {
        get
        {
            return new UINotificationParameters(
                new Vector2(400, 200),
                NotificationAchor.MIDDLE,
                AnimationType.NONE);
        }
    }
}
