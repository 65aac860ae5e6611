/*
 * Once IsSwitchSpace opens a watch window, counts ball deaths within it; the fourth death reloads
 * the current scene. The window lasts 5 seconds, drops to 3 after each counted death, and ends
 * early once the ball is alive and grounded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartController : MonoBehaviour
{

    bool isSwitch;
    public float curTime;
    public float endTime = 5;

  
    // Update is called once per frame
    void Update()
    {
        if (isSwitch)
        {
            curTime += Time.deltaTime;
            if (curTime <= endTime)
            {
                // Follows the death flag and schedules SetDead only when it turns on, so one death
                // is counted once.
                if (isDead != SphereMovement.isDeading)
                {
                    isDead = SphereMovement.isDeading;
                    if (isDead)
                    {
                        // Counting waits one second; SetDead then reopens the watch even if the
                        // window closed during the delay.
                        Invoke("SetDead", 1.0f);
                    }

                }
            }
            else
            {
                isSwitch = false;
            }


            // Grounded here means at least two of the ball's three ground rays hit.
            if (!SphereMovement.isDeading&&GetComponent<SwitchController>().sphere.IsGround() >= 2)
            {
                isSwitch = false;
                Debug.LogError("结束判断");
            }
        }
    }

    public void IsSwitchSpace(bool value)
    {
        deadingNum = 0;
        curTime = 0;
        endTime = 5;
        isSwitch = value;
    }

    int deadingNum;

    bool isDead;

    public void SetDead()
    {
        deadingNum++;

        Debug.LogError("死亡次数: " + deadingNum);

        curTime = 0;

        endTime = 3;
        // Deaths one to three reopen a 3-second watch; the fourth stops watching and reloads.
        if (deadingNum >= 4)
        {
            isSwitch = false;

            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {

            isSwitch = true;
        }
    }
}
