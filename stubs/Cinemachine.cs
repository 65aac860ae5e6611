// Plain stand-in for Cinemachine's virtual camera, so that the game's scripts run here; not
// Cinemachine. Only its priority.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority = 10;
    }
}
