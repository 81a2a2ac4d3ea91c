/*
 * Base window exposing pause and main flags. While a pausing window updates, it sets AppInfo
 * paused every frame, and disabling any window clears the pause.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
    [SerializeField]
    protected bool _pauseGame;
    [SerializeField]
    protected bool _isMain;

    public bool PauseGame
    {
        get
        {
            return _pauseGame;
        }
    }

    public bool IsMain
    {
        get
        {
            return _isMain;
        }
    }

    protected virtual void Update()
    {
        if(_pauseGame)
        {
            AppInfo.Instance.Pause = true;
        }
    }
    
    private void OnDisable()
    {
        AppInfo.Instance.Pause = false;
    }
}
