/*
 * Shows a modal alert: Show loads the AlertWindow prefab from Resources, instantiates it,
 * localizes the text key through XLocalization, registers its canvas as frontmost with UIManager
 * and wires OK to Close, which unregisters the canvas before destroying the object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlertWindow : MonoBehaviour
{
    public Button okButton;
    public Text alertText;

    public static AlertWindow Show(string text)
    {
        AlertWindow prefab = Resources.Load<AlertWindow>("AlertWindow");
        AlertWindow alert = Instantiate(prefab);

        text = XLocalization.Get(text);

        UIManager.SetToFront(alert.GetComponent<Canvas>());
        alert.transform.localScale = Vector3.one;
        alert.transform.SetAsLastSibling();

        alert.okButton.onClick.AddListener(() =>
        {
            alert.Close();
        });

        alert.alertText.text = text;
        return alert;
    }

    private void Close()
    {
        UIManager.Remove(GetComponent<Canvas>());
        Destroy(gameObject);
    }


}
