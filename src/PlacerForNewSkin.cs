/*
 * Places this element over the screen point of the collider center of the object SkinController
 * reports with new skins, then calls Fitter to mirror it.
 */
using UnityEngine;

public class PlacerForNewSkin : MonoBehaviour
{
	private Fitter fitter;
	private Skins.SkinnedObject placeTargert;

	private void Start ()
	{
		InitParams();

		if (placeTargert != null)
		{
			transform.position = Camera.main.WorldToScreenPoint(placeTargert.GetComponent<Collider>().bounds.center);

			fitter.Fit();
		}
	}

	private void InitParams()
	{
		fitter = GetComponent<Fitter>();
		placeTargert = Skins.SkinController.Instance.HasNewSkins();
	}
}
