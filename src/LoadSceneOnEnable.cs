/*
 * When enabled, asks the scene's `InitGame` to end the cutscene.
 */
using UnityEngine;

public class LoadSceneOnEnable : MonoBehaviour
{

    [SerializeField] private int _levelIndex = 1;

    private void OnEnable()
    {
        FindObjectOfType<InitGame>().EndCutscene();
    }
}
