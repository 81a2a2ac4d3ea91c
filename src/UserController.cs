using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

/// <summary>
/// Feeds camera-relative movement and the "InGround" button into the BZCharacterController on the
/// same object.
/// </summary>
public class UserController : MonoBehaviour
{
    private BZCharacterController _bzCharacter;
    private Transform m_Cam;                  // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward;             // The current forward direction of the camera
    private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
    private bool m_Jump;

    private void Start()
    {
        // get the transform of the main camera
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.", gameObject);
            // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
        }

        _bzCharacter = GetComponent<BZCharacterController>() ;
    }

    private void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("InGround"))
        {
            // The switch is only requested while the character already reports IsInGround.
            if (_bzCharacter.IsInGround)
            {
                _bzCharacter.SwitchInGround();
            }
        }
    }

    /// <summary>
    /// Input is read in FixedUpdate so Move runs at the physics rate.
    /// </summary>
    private void FixedUpdate()
    {
        // read inputs
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        float v = CrossPlatformInputManager.GetAxis("Vertical");

        // calculate move direction to pass to character
        if (m_Cam != null)
        {
            // calculate camera relative direction to move:
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
            // Forward is flattened onto the XZ plane, so a camera tilted down does not shorten
            // forward speed.
            m_Move = v * m_CamForward + h * m_Cam.right;
        }
        else
        {
            // we use world-relative directions in the case of no main camera
            m_Move = v * Vector3.forward + h * Vector3.right;
        }
        _bzCharacter.Move(m_Move, m_Jump);
        // m_Jump is cleared after every step; nothing shown sets it to true.
        m_Jump = false;
    }
}
