/*
 * Shows a badge counting new skins under a UI parent, placed at the screen position of the skinned
 * object's collider bottom-left corner. Start finds the SkinnedObject, checks it and the parent,
 * subscribes to window, skin, selection and camera events, and shows the badge if new skins exist.
 * After the world map window closes, the next vault window opening reshows the badge. Showing a
 * skin destroys the badge, and selecting a model hides it. A camera animation that ends naturally
 * with nothing selected shows it again.
 */
using Skins;
using UnityEngine;

public class NewSkinAllertController : MonoBehaviour
{
    [SerializeField] 
    private RectTransform parent;
    
    private SkinnedObject target;

    private NewSkinAllert allertInstance;
    
    private const string skinAllertName = "NewSkinAllert";

    void Start()
    {
        InitNewSkinAllert();
        // Validate must follow InitNewSkinAllert, and both must come before the subscriptions
        // below, which dereference target.
        Validate();

        WindowManager.Instance.OnWindowClosed+= OnWindowClosed;
        target.OnSkinShown += SkinShown;

        Selectable.ModelSelectionController.Instance.OnSelectionChanged += NewSelected;

        VaultWindowCamera.Instance.OnCameraFinishedAnimation += OnCameraAnimationEnded;

        if (target.HasNewSkins())
        {
            ShowAllert();
        }
    }

    private void OnWindowClosed(Window window)
    {
        if (window.name == "WorldMapWindow")
        {
            // Subscribes on every map close, once; the handler unsubscribes once it shows the
            // badge.
            WindowManager.Instance.OnWindowOpened -= OnWindowOpened;
            WindowManager.Instance.OnWindowOpened += OnWindowOpened;
        }
    }

    private void OnWindowOpened(Window window)
    {
        // While there are no new skins, the handler stays subscribed and checks again on later
        // window openings.
        if (window.name == "VaultWindow" && target.HasNewSkins())
        {
            ShowAllert();
            WindowManager.Instance.OnWindowOpened -= OnWindowOpened;
        }
    }

    private void SkinShown()
    {
        CloseAllert();
    }

    private void ShowAllert()
    {
        int newSkinAmnout = target.GetNewSkinsCount();

        // The prefab is loaded from Resources only when no instance exists. After CloseAllert
        // destroys the badge, the next show creates a new one.
        if (allertInstance == null)
        {
            NewSkinAllert allertPrefab = Resources.Load<NewSkinAllert>(skinAllertName);
            allertInstance = Instantiate(allertPrefab, parent);
        }

        Collider coll = target.GetComponent<Collider>();
        // Subtracting the x and y extents from the bounds centre gives the bottom-left corner in
        // world space at the centre's depth. Camera.main then maps it to screen pixels.
        Vector3 bottomLeftCorner  = coll.bounds.center - new Vector3(coll.bounds.extents.x, coll.bounds.extents.y, 0);

        allertInstance.transform.position = Camera.main.WorldToScreenPoint(bottomLeftCorner);
        allertInstance.SetNewSkinAmount(newSkinAmnout);
        // As the first sibling, the badge is drawn before, and so behind, the parent's other
        // children.
        allertInstance.transform.SetAsFirstSibling();
    }

    private void CloseAllert()
    {
        if (allertInstance != null)
            Destroy(allertInstance.gameObject);
    }

    private void InitNewSkinAllert()
    {
        if (target == null)
            target = GetComponent<SkinnedObject>();
    }

    private void Validate()
    {
        if (target == null)
            throw new System.Exception($"{gameObject.name} has no SkinnedObject attached to it");
        if (parent == null)
            throw new System.Exception($"{gameObject.name} has no parent property");
    }

    private void NewSelected(Selectable.ISelectableItem model)
    {
        if (model != null && allertInstance != null)
        {
            // The badge is only hidden here, so OnCameraAnimationEnded can show it again without
            // reloading.
            allertInstance.gameObject.SetActive(false);
        }
    }

    private void OnCameraAnimationEnded(bool naturally)
    {
        if (naturally &&  allertInstance !=null && Selectable.ModelSelectionController.Instance.Selected == null)
        {
            allertInstance.gameObject.SetActive(true);
        }
    }
}
