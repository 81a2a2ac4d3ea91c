/*
 * Power plant building that yields energy when destroyed and shows a blue screen marker until
 * then. Start reads its energy amount from GameData, using a separate value for the main station,
 * and spawns the marker. DestroyObject removes the marker, sends OnStoreEnergy up the hierarchy,
 * hides the indicator and zeroes the energy. It then records analytics and lets
 * DestructibleBuilding break the model apart.
 */
using UIMarker;
using UnityEngine;

public class Electrostation : DestructibleBuilding
{
    [SerializeField]
    private bool _main;

    [SerializeField] 
    private GameObject _indicator;

    [SerializeField]
    private float _energyCount;

    private UITargetMarker _uiMarker;

    private float _distanceToPlayer;

    private Transform _transform;

    public bool Main
    {
        get { return _main; }
    }

    public float EnergyCount
    {
        get { return _energyCount; }
    }


    protected override void Start()
    {
        base.Start();
        if (_main)
        {
            _energyCount = GameData.Instance.GetBigElectrostationEnergyCount();
        }
        else
        {
            _energyCount = GameData.Instance.GetSmallElectrostationEnergyCount();
        }

        _transform = transform;

        if (_main)
        {
            // The main station passes 10000 where the others pass 75 as the third SpawnMarker
            // argument.
            _uiMarker = UITargetMarker.SpawnMarker(WindowManager.Instance.GetComponent<RectTransform>(), transform, 10000f, 0f, UITargerMarkerColor.blue);
        }
        else
        {
            _uiMarker = UITargetMarker.SpawnMarker(WindowManager.Instance.GetComponent<RectTransform>(),transform,75f,0f,UITargerMarkerColor.blue);
        }
    }



    private void OnTriggerEnter(Collider other)
    {

    }


    public override void DestroyObject()
    {
        // Checked before any cleanup, so the marker removal, message and analytics run only once.
        if (IsDead)
        {
            return;
        }
        if (_uiMarker != null)
        {
            Destroy(_uiMarker.gameObject);
        }
        // Receivers on this object and its ancestors are called synchronously with this station as
        // the argument, so they can still read EnergyCount before it is zeroed below.
        SendMessageUpwards("OnStoreEnergy", this, SendMessageOptions.DontRequireReceiver);
        _indicator.gameObject.SetActive(false);
        _energyCount = 0;
        if (_main)
        {
            MediatorUnityAnalytics.SendEvent("first_destroy_main_powerplant", null, true);
            MediatorUnityAnalytics.SendEvent("destroy_main_powerplant");
        }
        else
        {
            // Only small stations are counted in Game.DestroyedSmallElectrostations.
            Game.DestroyedSmallElectrostations++;
            MediatorUnityAnalytics.SendEvent("first_destroy_powerplant", null, true);
            MediatorUnityAnalytics.SendEvent("destroy_powerplant");
        }
        // The base call comes last; it marks the building dead and breaks it apart.
        base.DestroyObject();
    }
}
