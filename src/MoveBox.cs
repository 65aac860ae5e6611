/*
 * Makes a box follow a given transform each frame, at the x distance measured when following
 * began.
 */
using UnityEngine;

public class MoveBox : MonoBehaviour
{

    Transform withTran;

    float offect;

   
    void Update()
    {
        if (withTran != null)
        {

            transform.localPosition = withTran.localPosition + new Vector3(offect,0,0);

        }
    }

    public void MoveWithSphere(Transform sphere)
    {
        withTran = sphere;
        // Box x 3 and sphere x 1 give 2; y and z are copied from the sphere.
        offect = transform.localPosition.x - withTran.localPosition.x;
    }

}
