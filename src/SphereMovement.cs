/*
 * Controls the player ball through a CharacterController. Start sets up three types, red, green
 * and blue, which differ in material, jumps per landing and gravity direction; blue falls upward.
 * Each frame the script reads the static button flags and counts hits of three short rays toward
 * endPos through IsGround. Two or more hits mean standing, one means on an edge, none means in the
 * air. Touching a cone sets the shared isDeading flag, fades the ball toward grey for a second,
 * then returns it to the position saved by SwitchController.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;



public class SphereMovement : MonoBehaviour
{

    public CharacterController sphereController;

    public float verVel;

    //重力
    public float gravity = 1.0f;

    //移动速度
    public float moveSpeed = 2.0f;

    //跳跃速度
    public float jumpSpeed = 5.0f;


    float endTime = 1.0f;

   
    /// <summary>
    /// Index into sphereType: 0 red, 1 green, 2 blue.
    /// </summary>
    public int curType;

    /// <summary>
    /// Per-second color change during the death fade, chosen so each channel reaches 0.25 in one
    /// second.
    /// </summary>
    Vector3 difference;

    float curTime;

    /// <summary>
    /// Static, so RestartController and the spike rotation read it too.
    /// </summary>
    public static bool isDeading;

    float horizontal;


    [Header("材质")]

    public Material redMat;

    public Material greenMat;

    public Material blueMat;






    /// <summary>
    /// Jumps left before the next landing; refilled from the type's jumpCount while grounded.
    /// </summary>
    int jumpCount;



    bool jumpPressed;

    public SphereTpye[] sphereType = new SphereTpye[3];

    /// <summary>
    /// startPos and endPos bound the ground rays; headPos is kept opposite endPos for the ceiling
    /// ray.
    /// </summary>
    Transform startPos;

    Transform endPos;
    Transform headPos;
    Transform leftPos;
    Transform rightPos;

    /// <summary>
    /// Vertical velocity; y accumulates gravity each airborne frame.
    /// </summary>
    Vector3 moveDirection;

    /// <summary>
    /// Hit flags from the most recent IsGround call, in order left, middle, right.
    /// </summary>
    bool[] rayIsCollision = new bool[3];
    // Use this for initialization
    void Start()
    {
        sphereController = GetComponent<CharacterController>();

        startPos = transform.Find("startPos");
        endPos = transform.Find("endPos");

        headPos = transform.Find("headPos");
        leftPos = transform.Find("leftPos");
        rightPos = transform.Find("rightPos");


        sphereType[0].material = redMat;
        sphereType[0].jumpCount = 1;
        sphereType[0].gravityDir = 1;
        sphereType[0].mass = 1;


        // Green is the only type with two jumps, which is what lets the airborne jump branch fire.
        sphereType[1].material = greenMat;
        sphereType[1].jumpCount = 2;
        sphereType[1].gravityDir = 1;
        sphereType[1].mass = 0;


        sphereType[2].material = blueMat;
        sphereType[2].jumpCount = 1;
        sphereType[2].gravityDir = -1;
        sphereType[2].mass = 1;

        // Applies the inspector-chosen curType and places endPos and headPos for its gravity.
        SetSphereType(curType);
    }

    // Update is called once per frame
    void Update()
    {

        // While dying, the controller is disabled, so the movement block below is skipped.
        if (isDeading)
        {
            SetSphereController(false);
            curTime += Time.deltaTime;
            // Red (1,0,0) has difference (-0.75,0.25,0.25), so after one second of frames its
            // color is about (0.25,0.25,0.25).
            if (curTime < endTime)
            {
                Color temp = GetComponent<MeshRenderer>().material.GetColor("_DiffuseColor");

                temp.r += difference.x * Time.deltaTime;
                temp.g += difference.y * Time.deltaTime;
                temp.b += difference.z * Time.deltaTime;

                GetComponent<MeshRenderer>().material.SetColor("_DiffuseColor", temp);
            }
            else
            {
                isDeading = false;

                curTime = 0;

                SetSpherePosition();
            }
        }

        if (sphereController.enabled)
        {

            // Left wins when both buttons are held.
            if (LelfMovementBtn.isleftBtnDown)
            {
                horizontal = -1;
            }
            else if (rightMovementBtn.isrightBtnDown)
            {
                horizontal = 1;
            }
            else
            {
                horizontal = 0;
            }


            Vector3 temp = new Vector3(horizontal,0,0);



            //检测头部碰撞

            if (Physics.Raycast(startPos.transform.position, headPos.transform.position - startPos.transform.position, (headPos.transform.position - startPos.transform.position).magnitude))
            {
                // The ray runs toward headPos, the side away from gravity; a hit replaces any jump
                // speed with a unit push back toward gravity, down for red and green.
                Debug.Log("头部碰撞");
                if (headPos.localPosition.y > 0)
                {
                    moveDirection = Vector3.down;
                }else if (headPos.localPosition.y < 0)
                {
                    moveDirection = Vector3.up;
                }
            }

            //落地检测


            if (IsGround() >= 2)
            {
                // Refilling on every grounded frame means jumps only count down once the ball
                // leaves the ground.
                jumpCount = sphereType[curType].jumpCount;
            }

     

            



            // Needs a jump left; with exactly one ray hit, neither branch below fires.
            if (JumpBtnDwon.isjumpBtnDown&&jumpCount>0)
            {
                jumpPressed = true;


                // Jump speed is signed by gravityDir, so blue jumps downward, away from its
                // ceiling.
                if(IsGround() >= 2 && jumpPressed)
                {
                    Debug.Log("跳");
                    moveDirection.y = jumpSpeed * sphereType[curType].gravityDir;

                    sphereController.Move(moveDirection*Time.deltaTime);
                    jumpCount--;
                    jumpPressed = false;
                    // Clearing the shared flag consumes the press, so holding the button gives one
                    // jump; the next one needs a new press.
                    JumpBtnDwon.isjumpBtnDown = false;
                }


                else if (jumpPressed && jumpCount > 0 && IsGround()==0)
                {
                    // Reached only in mid-air with no ray hit, and only green has a second jump to
                    // spend there.
                    Debug.Log("二段跳");
                    moveDirection.y = jumpSpeed * sphereType[curType].gravityDir;

                    sphereController.Move(moveDirection * Time.deltaTime);
                    jumpCount--;
                    jumpPressed = false;
                    JumpBtnDwon.isjumpBtnDown = false;
                }
       
            }


            //执行下落

            if (IsGround() <= 1)
            {
                Vector3 tempv = Vector3.zero;
                // On an edge, pushes toward a side whose ray missed, sliding the ball off; if only
                // the middle ray hits, the right check runs last and wins.
                if(IsGround() == 1 )
                {
                    if(!rayIsCollision[0])
                    {
                        Debug.Log("斜向");
                        tempv = Vector3.left;
                    }
                    if (!rayIsCollision[2])
                    {
                        Debug.Log("斜向");
                        tempv = Vector3.right;
                    }
                }


                Debug.Log("下降");
                // Speed builds up: with gravity 1, a red ball's downward speed grows by 1 per
                // second in the air, while the edge push adds a steady 1 unit per second sideways.
                moveDirection.y -= gravity * Time.deltaTime * sphereType[curType].gravityDir;

                sphereController.Move((moveDirection+tempv) * Time.deltaTime);
            }
            else
            {
                // Resets to a small push toward the surface so the ball stays grounded; gravityDir
                // points it up for blue.
                moveDirection = Vector3.down * sphereType[curType].gravityDir;
                Debug.LogError("到地面了");
            }

            //执行水平方向移动
            sphereController.Move(transform.TransformDirection( temp * moveSpeed * Time.deltaTime));
        }





    }

    //设置当前类型
    public void SetSphereType(int value)
    {
        // Leaves jumpCount untouched; zeroing moveDirection drops any fall speed carried over from
        // the previous type.
        curType = value;

        GetComponent<MeshRenderer>().material = sphereType[curType].material;

        Vector3 temp = endPos.transform.localPosition;

        if (curType == 2)//蓝球向上
        {
            // Blue gets endPos above the centre and headPos below it; an endPos y of -0.6 becomes
            // 0.6, and headPos becomes -0.6.
            temp.y = Mathf.Abs(temp.y);
            transform.Find("endPos").localPosition = temp;
            transform.Find("headPos").localPosition = -temp;
        }
        else//红绿都是向下
        {
            temp.y = -Mathf.Abs(temp.y);
            transform.Find("endPos").localPosition = temp;
            transform.Find("headPos").localPosition = -temp;
        }
        moveDirection = Vector3.zero;

    }

    /// <summary>
    /// Returns 0 to 3 and rewrites rayIsCollision, which the falling code reads right after calling
    /// it. Offsets are along world x, so they don't turn with the ball.
    /// </summary>
    public int IsGround()
    {
        RaycastHit hit;

        int num = 0;

        Vector3[] pos = { new Vector3(-0.5f, 0, 0), new Vector3(0, 0, 0), new Vector3(0.5f, 0, 0) };


        for (int i = 0; i < 3; i++)
        {
            Vector3 start = startPos.transform.position + pos[i];
            Vector3 end = endPos.transform.position + pos[i];


            Debug.DrawLine(start, end, Color.red);

            if (Physics.Raycast(start, end - start, out hit, (end - start).magnitude))
            {
                rayIsCollision[i] = true;
                num++;

            }
            else
            {
                rayIsCollision[i] = false;
            }
        }


        return num;
    }

    public void SetSphereController(bool value)
    {
        sphereController.enabled = value;
    }


    /// <summary>
    /// Runs when the death fade ends; savePos is applied as a local position, then the type
    /// material's color undoes the fade.
    /// </summary>
    public void SetSpherePosition()
    {
        Debug.Log("动画结束");
        transform.localPosition = SwitchController.savePos;
        SetSphereController(true);

        //更新小球材质
        Color temp = sphereType[curType].material.GetColor("_DiffuseColor");

        GetComponent<MeshRenderer>().material.SetColor("_DiffuseColor",temp);
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.LogError("触发器");
        // Disabling the controller stops all input handling; the goal then takes the current
        // type's color.
        if (other.tag == "SuccessSphere")
        {
            Debug.LogError("胜利了");

            ///关闭小球控制器 
            SetSphereController(false);

            //向小球发送颜色
            other.GetComponent<ScuessSphere>().Success(sphereType[curType].material.GetColor("_DiffuseColor"));
        }

        if(other.tag == "Cone")
        {
            // Static flag that also drives RestartController's death count.
            isDeading = true;
            Color temp = sphereType[curType].material.GetColor("_DiffuseColor");

            // Rate per second toward 0.25 per channel, used by the fade in Update.
            difference.x = 0.25f - temp.r;
            difference.y = 0.25f - temp.g;
            difference.z = 0.25f - temp.b;

            Debug.LogError("碰到刺了");
           
        }

        if(other.tag == "RedCanPush")
        {
            Debug.LogError("红推");

            // Only red pushes red boxes. The box becomes a trigger on layer 2, Unity's Ignore
            // Raycast layer, so the ball's rays pass through it, and the ball's collider grows to
            // radius 2.
            if (curType == 0)
            {
                other.GetComponent<BoxCollider>().isTrigger = true;
                other.gameObject.layer = 2;
                GetComponent<SphereCollider>().radius = 2;
                redBox = other.transform;
            }
        }


        if (other.tag == "GreenCanPush")
        {
            Debug.LogError("绿推");

            // Same as for red boxes, but only a green ball pushes green ones.
            if (curType == 1)
            {
                other.GetComponent<BoxCollider>().isTrigger = true;
                other.gameObject.layer = 2;
                GetComponent<SphereCollider>().radius = 2;
                greenBox = other.transform;
            }
        }


    }

    /// <summary>
    /// Any trigger exit restores both stored boxes: solid again, on Default layer 0, with the
    /// radius back to 0.65.
    /// </summary>
    void OnTriggerExit(Collider other)
    {

        if(redBox != null)
        {
            redBox.GetComponent<BoxCollider>().isTrigger = false;
            redBox.gameObject.layer = 0;
            GetComponent<SphereCollider>().radius = 0.65f;
            redBox = null;
        }

        if (greenBox != null)
        {
            greenBox.GetComponent<BoxCollider>().isTrigger = false;
            greenBox.gameObject.layer = 0;
            GetComponent<SphereCollider>().radius = 0.65f;
            greenBox = null;
        }

        Debug.LogError("结束了");
    }

    Transform redBox;
    Transform greenBox;


    /// <summary>
    /// Puts the three material assets back to pure red, green and blue when the ball is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        redMat.SetColor("_DiffuseColor", new Color(1f, 0, 0, 1));
        greenMat.SetColor("_DiffuseColor", new Color(0, 1, 0, 1));
        blueMat.SetColor("_DiffuseColor", new Color(0, 0, 1f, 1));
    }
}
