/*
 * Holds only a serialized scene number and delay; there is no behaviour here.
 */
using UnityEngine;

public class LoadSceneDelay : MonoBehaviour {

    [SerializeField] private int _sceneNum = 1;
    [SerializeField] private float _delay = 19f;

}
