// Stand-in for the Cardboard SDK's Cardboard component: the headset's VR mode switch.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public bool VRModeEnabled { get; set; }
}
