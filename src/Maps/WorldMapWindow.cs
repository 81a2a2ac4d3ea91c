using UnityEngine;
using UnityEngine.UI;

namespace Maps
{
    /// <summary>
    /// The world map window; its back button returns to the vault, which replaces it as the main
    /// window.
    /// </summary>
    public class WorldMapWindow : Window
    {
        [SerializeField]
        private Button _backButton;

        private void Start()
        {
            _backButton.onClick.AddListener(BackButtonClick);
        }

        private void BackButtonClick()
        {
            WindowManager.Instance.ShowVaultWindow();
        }
    }
}
