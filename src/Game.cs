/*
 * Keeps the running totals for one city session and turns gameplay events into rage, XP, energy,
 * analytics events and game-state changes. Awake stores the instance and caches the health and
 * controller components of the object tagged "Player". Start then zeroes most session counters,
 * seeds KilledUnits with every UnitType, bumps SessionIndex and subscribes to the player's death.
 * The kill, building and energy handlers add to the static totals, and GetParameters packs these
 * into an analytics payload. ApplyStoredEnergy and ApplyStoredXP move the totals into GameData and
 * clear them; Start never resets StoredEnergy or StoredXp.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UIMarker;

public class Game : MonoBehaviour {
	public static Dictionary<UnitType, int> KilledUnits = new Dictionary<UnitType, int>();

	private static GameObject _player;
	private static BigzillaHealth _playerHealth;
	private static BZCharacterController _playerController;
	private static Game _instance;
    private GameState _currentState;

	public static GameObject Player {
		get { return _player; }
	}

	public static BigzillaHealth PlayerHealth {
		get { return _playerHealth; }
	}

	public static BZCharacterController PlayerController {
		get { return _playerController; }
	}

	public static Game Instance {
		get { return _instance; }
	}

    /// <summary>
    /// The setter raises OnChangeCurrentState only when the value actually differs, so assigning
    /// the same state twice notifies listeners once.
    /// </summary>
    public GameState CurrentState { 
        get { return _currentState; }
        private set { 
            if(_currentState != value) {
                _currentState = value;
                if(OnChangeCurrentState != null) {
                    OnChangeCurrentState.Invoke(_currentState);
                }
            }           
        }
    }

	public Action<GameState> OnChangeCurrentState;

	static int _killedUnitsCount;
	static int _destroyedBuildings;
	static float _storedEnergy;
	static int _storedXP;
	static float _lostHp;

	[SerializeField] private Transform _playerSpawnPoint;
	private UITargetMarker _marker;

	public static int JumpCount;
	public static int DestroyedSmallElectrostations;
	public static float StoredRage;
	public static int RageMaxCount;
	/// <summary>
	/// SessionIndex goes up in every Start and is never reset here, so it counts city starts and is
	/// reported as "count_city".
	/// </summary>
	public static int SessionIndex;


	public static int KilledUnitsCount { get { return _killedUnitsCount; } set{ _killedUnitsCount = value; } }
	public static int DestroyedBuildings { get { return _destroyedBuildings; } set{ _destroyedBuildings = value; } }

	public static float StoredEnergy {
		get { return _storedEnergy; }
		set {  _storedEnergy = value; }
	}

	public static int StoredXp { get { return _storedXP; }
		set {  _storedXP = value; } }

	public static float LostHp { get { return _lostHp; }
		set {  _lostHp = value; } }

	void Awake() {
        _instance = this;
		InitPlayer();
	}

	/// <summary>
	/// The KilledUnits lookups here use the indexer, so they need every key that Start seeds;
	/// calling this before Start would throw KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, object> GetParameters() {
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();
		eventParameters.Add("undergrounds", JumpCount);
		eventParameters.Add("tanks", KilledUnits[UnitType.Tank]);
		eventParameters.Add("soldiers", KilledUnits[UnitType.RifleSoldier]);
		eventParameters.Add("rockets", KilledUnits[UnitType.BazookaSoldier]);
		eventParameters.Add("giants", KilledUnits[UnitType.Hulk]);
		eventParameters.Add("helicopters", KilledUnits[UnitType.Helicopter]);
		eventParameters.Add("powerplants", DestroyedSmallElectrostations);
		eventParameters.Add("houses", DestroyedBuildings);
		eventParameters.Add("energy", StoredEnergy);
		eventParameters.Add("rages", StoredRage);
		eventParameters.Add("exps", StoredXp);
		eventParameters.Add("count_rage", RageMaxCount);
		eventParameters.Add("count_city", SessionIndex);
		eventParameters.Add("hp", LostHp);
		return eventParameters;
	}

	// Use this for initialization
	void Start () {
        JumpCount = 0;
		KilledUnitsCount = 0;

		KilledUnits.Clear();
		// Seeding each enum value with zero lets GetParameters and OnKillUnit read any unit type
		// without a missing-key check.
		foreach (UnitType type in Enum.GetValues(typeof(UnitType))) {
			KilledUnits.Add(type, 0);
		}

		DestroyedSmallElectrostations = 0;
		DestroyedBuildings = 0;
		StoredRage = 0;
		RageMaxCount = 0;
		LostHp = 0;
		SessionIndex++;

		PlayerHealth.OnBigZillaDie += OnBigZillaDie;
		// The start events go out half a second after Start through Invoke rather than
		// immediately.
		Invoke(nameof(SendAnalitycs),0.5f);
	}

	void SendAnalitycs() {
		MediatorUnityAnalytics.SendEvent("first_start_city", null, true);
		MediatorUnityAnalytics.SendEvent("start_city", null, false);
	}

	void OnBigZillaDie() {
		WindowManager.Instance.ShowRestoreHPDialogWindow();
	}

	void InitPlayer() {
		_player = GameObject.FindGameObjectWithTag("Player");
		_playerHealth = _player.GetComponent<BigzillaHealth>();
		_playerController = _player.GetComponent<BZCharacterController>();
	}

	public void OnKillUnit(EnemyUnit unit) {
		_killedUnitsCount++;
		// This is checked on every kill, so the tutorial request is made on the third kill and
		// again on each later one.
		if(_killedUnitsCount > 2) {
            Tutorial.Instance.AddTutorial("ArmyTutorial2",false);
		}

        PlayerHealth.AddRage( GameData.Instance.GetRageCountFromUnit() );
        _storedXP += GameData.Instance.GetUnitRewardXp( unit.UnitType);

		// This fallback only runs for a type that was added to UnitType after Start seeded the
		// dictionary.
		if(KilledUnits.ContainsKey(unit.UnitType)) { KilledUnits[unit.UnitType]++; }
		else { KilledUnits.Add(unit.UnitType, 1); }

		switch(unit.UnitType) {
			case UnitType.RifleSoldier:
				MediatorUnityAnalytics.SendEvent("first_kill_soldier", null, true);
				MediatorUnityAnalytics.SendEvent("kill_soldier", null, false);
				break;
			case UnitType.BazookaSoldier:
				MediatorUnityAnalytics.SendEvent("first_kill_rocket", null, true);
				MediatorUnityAnalytics.SendEvent("kill_rocket", null, false);
				break;
			case UnitType.Tank:
				MediatorUnityAnalytics.SendEvent("first_kill_tank", null, true);
				MediatorUnityAnalytics.SendEvent("kill_tank", null, false);
				break;
			case UnitType.Hulk:
				MediatorUnityAnalytics.SendEvent("first_kill_giant", null, true);
				MediatorUnityAnalytics.SendEvent("kill_giant", null, false);
				break;
			case UnitType.Helicopter:
				MediatorUnityAnalytics.SendEvent("first_kill_helicopter", null, true);
				MediatorUnityAnalytics.SendEvent("kill_helicopter", null, false);
				break;
		}
	}

	public void OnDestroyBuilding(DestructibleBuilding building) {

		// Example: a capsule height of 2 with a y scale of 3 gives 6, so a building whose collider
		// bounds are 5 tall is reported as small. A building without a collider sends no house
		// event but still counts toward the totals below.
		float playerHeight = PlayerController.Capsule.height * Player.transform.localScale.y;
		Collider buildingCollider = building.gameObject.GetComponent<Collider>();
		if(buildingCollider) {
			if(playerHeight > buildingCollider.bounds.size.y) {
				MediatorUnityAnalytics.SendEvent("small_house", null, false);
				MediatorUnityAnalytics.SendEvent("first_small_house", null, true);
			} else {
				MediatorUnityAnalytics.SendEvent("big_house", null, false);
				MediatorUnityAnalytics.SendEvent("first_big_house", null, true);
			}
		}

		_destroyedBuildings++;
		PlayerHealth.AddRage( GameData.Instance.GetRageCountFromBuilding() );
		_storedXP += GameData.Instance.GetUnitRewardXp( UnitType.Building);
	}

	public void OnStoreEnergy(Electrostation electrostation)
	{
		// A main electrostation switches the state to ReturnOffer before its energy is added.
		if (electrostation.Main) CurrentState = GameState.ReturnOffer;
		_storedEnergy += electrostation.EnergyCount;
		// Example: with 90 stored, an EnergyCount of 20 and a MaxEnergy of 100, the total is
		// clamped to 100, yet the next line still passes the full 20 to the player.
		_storedEnergy = Mathf.Clamp(_storedEnergy, 0, PlayerHealth.MaxEnergy);
		_playerHealth.OnStoreEnergy(electrostation.EnergyCount);
		
		
		// Several stores within the two-second delay each schedule ShowMarker, so ShowMarker
		// checks again and spawns only one marker.
		if(_marker) { return; }

		Invoke(nameof(ShowMarker), 2.0f);
	}

	void ShowMarker() {
		if(_marker != null) { return; }
		_marker = UITargetMarker.SpawnMarker( WindowManager.Instance.GetComponent<RectTransform>(), _playerSpawnPoint, 10000, 0f, UITargerMarkerColor.green);
	}

	public void EndGameAdsOfferSuccess() {
		// The bonus is a quarter of current health, not of maximum health: 40 current health adds
		// 10.
		PlayerHealth.AddHealth( PlayerHealth.CurrentHealth * 0.25f);
	}

	public bool GoToVault(bool reset = false) {
		PlayerPrefs.Save();
		if(reset) {
			// The Penalty multiplier is applied before GetParameters runs, so "energy" and "exps"
			// report the reduced values.
			StoredEnergy *= GameData.Instance.Penalty;
			StoredXp = (int)( StoredXp * GameData.Instance.Penalty );
			MediatorUnityAnalytics.SendEvent("finish_city_die",GetParameters(), false);
		}

		WindowManager.Instance.OpenWindow("LoadingWindowNoBar");
		
		LevelLoader.LoadLevel("Menu");
		return true;
	}

	void LoadMenuLevel() {
		LevelLoader.LoadLevel("Menu");
	}

	public bool GoToVaultDiscard() {
		CurrentState = GameState.Main;
		return true;
	}

	public static void ApplyStoredEnergy() {
        // The cast truncates, so 12.7 stored energy adds 12, and the fraction is lost when the
        // total is zeroed.
        GameData.Instance.ChildCurrentXP += (int)_storedEnergy;
        _storedEnergy = 0;
	}

	public void RestorePlayerHP() {
		PlayerHealth.CurrentHealth = PlayerHealth.MaxHealth;
		GameData.Instance.PlayerHealth = PlayerHealth.MaxHealth;
		PlayerHealth.IsDie = false;
	}

	public static void ApplyStoredXP() {
        GameData.Instance.PlayerCurrentXP += _storedXP;
        _storedXP = 0;
        // Besides moving XP into GameData, this also clears the kill and building counters.
        _killedUnitsCount = 0;
        _destroyedBuildings = 0;
    }

	public void EndGame() {
		// Calls made within two seconds of the level load are ignored, so the state stays
		// unchanged.
		if(Time.timeSinceLevelLoad > 2f) CurrentState = GameState.End;
	}

	public bool QuickReturnDiscard() {
        CurrentState = GameState.Return;
        return true;
	}
}
