/*
 * Closes on a left click when CloseOnClick is set, but only after a 0.5 s grace period. The timing
 * uses unscaled time, so Time.timeScale has no effect on it.
 */
using UnityEngine;

public class HintWindow : Window
{
	public bool CloseOnClick;

	private float _showedTime;

	private float _clickProtectionTime = 0.5f;

	private void Start()
	{
		_showedTime = Time.unscaledTime;
	}

	protected override void Update()
	{
		base.Update();
		if (Input.GetMouseButtonDown(0) && CloseOnClick && Time.unscaledTime > _showedTime + _clickProtectionTime)
		{
			Close();
		}
	}

	public void Close()
	{
		WindowManager.Instance.CloseWindow(this);
	}
}
