/*
 * Shows a first-launch screen whose city button saves a seen flag in PlayerPrefs and loads Level1.
 * Once the flag is set, Start opens VaultWindow and closes this window.
 */
using UnityEngine;
using UnityEngine.UI;

public class VaultWindowFirstLaunch : Window
{
    [SerializeField]
    private Button _cityButton;

    public bool AlreadySeen
    {
        get
        {
            // The key is the GameObject name plus a suffix, so renaming the object resets the
            // flag.
            return PlayerPrefs.GetInt(gameObject.name + "_alreadySeen", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(gameObject.name + "_alreadySeen", value ? 1 : 0);
        }
    }

    private void Start()
    {
        _cityButton.onClick.AddListener(CityButtonClick);
        if(AlreadySeen)
        {
            WindowManager.Instance.OpenWindow("VaultWindow");
            WindowManager.Instance.CloseWindow(this);
        }
    }

    public void CityButtonClick()
    {
        AlreadySeen = true;
        LevelLoader.LoadLevel("Level1");
    }
}
