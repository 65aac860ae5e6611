/*
 * Spins the object about rotationDir at speed degrees per second, paused while the ball is dying
 * or a switch is running.
 */
using UnityEngine;


public class RotationSpikesController : MonoBehaviour

{

    public float speed = 30f;

    public Vector3 rotationDir = Vector3.back;



    // Update is called once per frame

    void Update()
    {
        if (!SphereMovement.isDeading&&!SwitchController.isSwithing)
        {
            transform.Rotate(rotationDir, speed * Time.deltaTime);
        }

    }

}
