using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollow : MonoBehaviour
{

    // The target we are following
    public Transform target;
    private Vector3 offset;
    // The distance in the x-z plane to the target
    public float distance = 10.0f;
    // the height we want the camera to be above the target
    public float height = 5.0f;

    void Start()
    {
        // The offset is fixed at Start, so later changes to height or distance have no effect. It
        // is along world z, not along the target's facing.
        offset = new Vector3(0.0f, height, distance);
    }

    void FixedUpdate()
    {
        // Early out if we don't have a target
        if (!target)
            return;
        // Runs in FixedUpdate, so the camera moves at the physics rate.
        transform.position = target.position + offset;
        transform.LookAt(target);
    }
}
