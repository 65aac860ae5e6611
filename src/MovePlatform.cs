/*
 * Bobs the object between hight units above and below its start, at speed units per second, frozen
 * while the shared switching flag is on.
 */
using UnityEngine;

public class MovePlatform : MonoBehaviour
{
    public float hight = 2;

    public float speed = 0.5f;

    Vector3 originPos;

    Vector3 moveDir;

   

    void Start()
    {
        moveDir = Vector3.up;
        originPos = transform.position;
    }

    void Update()
    {
        if (!SwitchController.isSwithing)
        {
            // The direction flips only once a bound is crossed, so the platform can overshoot by
            // one frame's step.
            if (transform.position.y >= originPos.y + hight)
            {
                moveDir = Vector3.down;
            }
            else if (transform.position.y <= originPos.y - hight)
            {
                moveDir = Vector3.up;
            }
            transform.Translate(moveDir * speed * Time.deltaTime);
        }
    }

}
