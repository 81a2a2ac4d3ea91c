/*
 * Loading screen that copies LevelLoader.LoadingProgress into a slider and a percentage text every
 * frame, and keeps itself drawn above its siblings. When the active scene is Level1, it also shows
 * a summary panel with the stored energy percentage and the kill and destroy counts. Otherwise
 * that panel is hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoaderWindow : Window
{
	[SerializeField]
	private Slider _loadingSlider;

	[SerializeField]
	private Text _percentageText;

	[SerializeField]
	private RectTransform _customInfoPanel;

	[SerializeField]
	private Text _energyPercentage;

	[SerializeField]
	private Text _killedUnitsValue;

	[SerializeField]
	private Text _killedTanksValue;

	[SerializeField]
	private Text _killedHulksValue;

	[SerializeField]
	private Text _killedHelicoptersValue;

	[SerializeField]
	private Text _destroyedBuildingsValue;

	private float targetValue;

	private void Start()
	{
		if (SceneManager.GetActiveScene().name == "Level1")
		{
			float requiredEnergyCount = GameData.Instance.GetRequiredEnergyCount(GameData._childLevels);
			// Stored energy as a percentage of the energy required for the last child level, e.g. 30
			// of 120 shows "25%".
			float energyPercent = Game.StoredEnergy / requiredEnergyCount * 100f;

			_customInfoPanel.gameObject.SetActive(true);
			_energyPercentage.text = string.Format("{0}%", energyPercent.ToString("0"));
			// Rifle and bazooka soldier kills are added together into one displayed count.
			_killedUnitsValue.text = (Game.KilledUnits[UnitType.RifleSoldier] + Game.KilledUnits[UnitType.BazookaSoldier])
				.ToString();
			_killedTanksValue.text = Game.KilledUnits[UnitType.Tank].ToString();
			_killedHulksValue.text = Game.KilledUnits[UnitType.Hulk].ToString();
			_killedHelicoptersValue.text = Game.KilledUnits[UnitType.Helicopter].ToString();
			_destroyedBuildingsValue.text = Game.DestroyedBuildings.ToString();
		}
		else
		{
			_customInfoPanel.gameObject.SetActive(false);
		}
	}

	protected override void Update()
	{
		base.Update();
		SetValue(LevelLoader.LoadingProgress);
		_loadingSlider.value = targetValue;
		// Moving to the last sibling every frame keeps the loader rendered above windows opened
		// after it.
		transform.SetAsLastSibling();
	}

	public void SetValue(float value)
	{
		targetValue = value;
		// The text is clamped to 0–100, while the slider gets the raw value. For example, 0.456
		// shows 45% because the int cast truncates.
		_percentageText.text = string.Format("{0}%", Mathf.Clamp((int)(value * 100f), 0, 100));
	}
}
