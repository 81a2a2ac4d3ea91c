/*
 * Holds a static level counter starting at zero; Start does nothing.
 */
using UnityEngine;

public class RaiseChildWindowActivator : MonoBehaviour
{
    static int _lastChildLevel = 0;

    private void Start()
    {
    }
}
