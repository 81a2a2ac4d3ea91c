using System;
using UnityEngine;

public class RandomGameObjectActivator : MonoBehaviour
{
    /// <summary>
    /// Array of randomly activated objects
    /// </summary>
    [SerializeField] 
    private GameObject[] _gameObjects;
    
    // Start is called before the first frame update
    void Start()
    {
        // A null or empty array leaves every object unchanged.
        if (_gameObjects == null) return;
        if (_gameObjects.Length == 0) return;
        foreach (var gameObject in _gameObjects)
        {
            gameObject.SetActive(false);
        }

        // Range with int arguments excludes the maximum, so any index from 0 to Length-1 is
        // possible, and exactly one object ends up active.
        var go = _gameObjects[UnityEngine.Random.Range(0, _gameObjects.Length)];
        go.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
