/*
 * Drives space switching. Pressing the tap button while the ball is grounded freezes ball control,
 * raises the switch camera and spawns four virtual copies of the ball around the origin, one per
 * side. Each copy gets a ball type and a blocked flag from raycasts. While switching, A/D or the
 * side buttons turn this whole object 90 degrees around the world Y axis and change the selected
 * copy, and colour messages go to canvas. Pressing tap again moves the ball onto the selected
 * copy, adopts its type, destroys the copies and lowers the camera. Every frame Update also fades
 * the wall, background and arrow materials and, when a Prompt child exists, steps a prompt
 * sequence.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

// 空间切换相关
public class SwitchController : MonoBehaviour
{
    public GameObject canvas;
    public CinemachineVirtualCamera playerCam;
    public CinemachineVirtualCamera switchCam;
    public SphereMovement sphere;
    public GameObject virtualSphere;
    public GameObject backGround;
    /// <summary>
    /// When false, arrow1 stays hidden and copies 0 and 2 are deactivated during a switch; isArrow2
    /// does the same for arrow2 and copies 1 and 3.
    /// </summary>
    public bool isArrow1 = true;
    public bool isArrow2 = true;
    [Header("箭头")]
    public GameObject arrow1;
    public GameObject arrow2;
    /// <summary>
    /// Child named Prompt; isPrompt records whether Start found it, and every prompt step is
    /// skipped when it is false.
    /// </summary>
    private GameObject prompt;
    private bool isPrompt = false;
    /// <summary>
    /// Prompt stage: 1 before the first accepted switch, 2 after it, advanced again by
    /// DisablePromptPanel.
    /// </summary>
    private int promptSteps = 1;

    [Header("材质")]
    public Material[] WallMatArray = new Material[wallCount];
    public const int wallCount = 2;
    public Material BackGroundMat;
    public Material ArrowMat;

    /// <summary>
    /// Turn speed in degrees per second; its sign picks the direction. curAngle counts degrees
    /// turned so far and starts at 90, so nothing turns until a left or right input resets it to 0.
    /// </summary>
    private float angle = 100.0f;
    private float curAngle = 90.0f;
    //盒子x与z坐标轴的偏移
    private float offsetX = 13.735f;
    //箭头对应的盒子与箭头的偏移
    private float offsetY = 4.964f;
    // 虚拟空间列表
    private List<SpaceSphere> sphereList;
    // 切换状态
    public static bool isSwithing;
    // 切换旋转完毕
    private bool isRotation;
    // 选择的空间有障碍物
    private bool isInCollision;
    // 现在所在的空间
    private int curSpace;
    // 选择的空间
    private int selectSpace;
    /// <summary>
    /// Seconds since the last SpaceSwitch call, also counting from level start; endtime is the
    /// delay before Update acts on the new state.
    /// </summary>
    float curtime;
    float endtime = 2.12f;
    //从现实空间立即切换到虚拟空间，球在切换的瞬间会与要切换空间的障碍物进行碰撞，这就导致球被卡在障碍物中，所以这个bool数据用来进行对位置进行保存
    private bool isSwitchSpace;
    /// <summary>
    /// Ball position last known to be settled: set in Start, taken from the selected copy on a
    /// switch, and refreshed once the ball is grounded again.
    /// </summary>
    public static Vector3 savePos;

    // Start is called before the first frame update
    void Start()
    {
        // Restores normal time, since UIManager's menu, success and tips panels set timeScale to 0
        // and its restart reloads the scene without resetting it.
        Time.timeScale = 1.0f;
        // The static flag outlives a restart or exit made while a switch was open.
        isSwithing = false;
        sphereList = new List<SpaceSphere>();
        try
        {
            // Find returns null when there is no Prompt child, so reading gameObject throws and
            // the catch leaves isPrompt false.
            prompt = transform.Find("Prompt").gameObject;
            isPrompt = true;
        }
        catch
        {
            Debug.LogError("不用提示");
        }
        savePos = sphere.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // Input is read before the rotation step, so a turn started this frame already advances in
        // the same frame.
        ProcessController();
        // Each frame adds |angle|*dt until 90 degrees are reached; the last step is cut short so
        // that every turn is exactly 90 degrees.
        if (curAngle < 90)
        {
            // E.g. at 60 fps each step is 100/60 ≈ 1.67 degrees, so a full turn takes 0.9 s of
            // game time.
            float step = Mathf.Min(Mathf.Abs(angle * Time.deltaTime), 90 - curAngle);
            curAngle += step;
            transform.RotateAround(Vector3.zero, Vector3.up, angle < 0 ? -step : step);
        }
        else
        {
            // Clearing isRotation lets ProcessController accept the next left or right input and
            // re-read the selected copy's state.
            isRotation = false;
            // In prompt stage 2, once this object has turned away from a yaw of 0, the second
            // prompt is scheduled.
            if (isPrompt == true && promptSteps == 2 && transform.localEulerAngles.y != 0)
            {
                Invoke("DisablePromptPanel", 0.7f);
            }
        }
        //当发送空间切换时，球在现实空间才会被切换到对应的虚拟空间中，而球只有在接触地面时才算切换完毕
        if (isSwitchSpace == true && sphere.IsGround() >= 2)
        {
            // Until the ball lands, savePos keeps the selected copy's position set in
            // SwitchSpherePosition.
            savePos = sphere.transform.localPosition;
            isSwitchSpace = false;
        }
        if (isSwithing == true)
        {
            // Counting from the curtime = 0 reset in SpaceSwitch, the switch camera's Camera
            // component is enabled only after 2.12 s, and left/right input waits for it.
            curtime += Time.deltaTime;
            if (curtime > endtime)
            {
                switchCam.GetComponent<Camera>().enabled = true;
            }
        }
        if (isSwithing == false)
        {
            // Out of a switch, once 2.12 s have passed this block runs every frame: arrows hidden,
            // ball control on and the Prompt child shown. It also runs from level start.
            curtime += Time.deltaTime;
            if (curtime > endtime)
            {
                arrow1.SetActive(false);
                arrow2.SetActive(false);
                sphere.SetSphereController(true);

                if (isPrompt == true)
                {
                    prompt.SetActive(true);
                    if (promptSteps == 2)
                    {
                        Invoke("DisablePromptPanel", 0.7f);
                    }
                }
            }
        }
        SetMaterial();
    }

    private void ProcessController()
    {
        // The tap flag is cleared here only when the switch is accepted; while the ball is not
        // grounded or the selected copy is blocked it stays set until pointer up, so a held press
        // fires as soon as conditions allow.
        if (TapBtnDown.istapBtnDown)
        {
            if (sphere.IsGround() >= 2 && !isInCollision)
            {
                TapBtnDown.istapBtnDown = false;
                if (isPrompt)
                {
                    // The first accepted press opens OnePromptPanel and moves to stage 2; later
                    // presses close it.
                    if (promptSteps == 1)
                    {
                        GameObject.Find("Canvas").transform.Find("OnePromptPanel").gameObject.SetActive(true);
                        promptSteps++;
                    }
                    else
                    {
                        GameObject.Find("Canvas").transform.Find("OnePromptPanel").gameObject.SetActive(false);
                    }
                }
                SpaceSwitch();
            }
        }
        if (isSwithing)
        {
            if (!isRotation)
            {
                // Turns are accepted only after Update has enabled the switch camera's Camera, so
                // input in the first 2.12 s of a switch is ignored.
                if ((Input.GetKeyDown(KeyCode.A) || LeftSwitchBtnDown.isleftSwitchBtnDown == true) && switchCam.GetComponent<Camera>().enabled == true)
                {
                    LeftSwitchBtnDown.isleftSwitchBtnDown = false;
                    // Steps left with wrap-around: from 0, --selectSpace gives -1, then 4 - 1 = 3
                    // and % 4 keeps 3; from 2 it simply gives 1.
                    selectSpace = (--selectSpace < 0 ? 4 - Mathf.Abs(selectSpace) : selectSpace) % 4;
                    angle = 100.0f;
                    // Resetting curAngle to 0 starts a new 90-degree turn in Update; isRotation
                    // blocks further input until that turn ends.
                    curAngle = 0f;
                    isRotation = true;
                    if (isPrompt == true && promptSteps == 2)
                    {
                        GameObject.Find("Canvas").transform.Find("OnePromptPanel").gameObject.SetActive(false);
                    }
                }
                else if (Input.GetKeyDown(KeyCode.D) || RigthSwitchBtnDown.isrigthSwitchBtnDown == true)
                {
                    if (switchCam.GetComponent<Camera>().enabled == true)
                    {
                        RigthSwitchBtnDown.isrigthSwitchBtnDown = false;
                        // Steps right with wrap-around, e.g. 3 becomes 0; the negative angle turns
                        // the other way.
                        selectSpace = (selectSpace + 1) % 4;
                        angle = -100.0f;
                        curAngle = 0f;
                        isRotation = true;
                        if (isPrompt == true && promptSteps == 2)
                        {
                            GameObject.Find("Canvas").transform.Find("OnePromptPanel").gameObject.SetActive(false);
                        }
                    }
                }
                // Refreshed every frame while no turn is running, so isInCollision follows the
                // selected copy and gates the tap check above.
                isInCollision = sphereList[selectSpace].isInCollision;
                // Sends a string such as "False1", the blocked flag then the type digit;
                // UIManager.SetRightSwitchColor matches that exact format to enable or grey out
                // the tap button.
                canvas.SendMessage("SetRightSwitchColor", sphereList[selectSpace].isInCollision.ToString() + sphereList[selectSpace].sphereType.ToString());
            }
        }
    }

    /// <summary>
    /// 空间切换
    /// </summary>
    public void SpaceSwitch()
    {
        // Entering: the copies are built from the ball's position and curSpace, so curSpace must
        // still name the space the ball is in.
        if (!isSwithing)
        {
            // 关闭球的控制器
            sphere.SetSphereController(false);
            //改变摄像机优先级 
            switchCam.Priority = 11;
            // 创建虚拟空间
            CreateVirtualSphere();
            // 设置切换UI按键
            canvas.SendMessage("SetRightSwitchEnable", "True");
            // Restarting curtime delays the switch camera's Camera by endtime.
            curtime = 0;
            if (isPrompt)
            {
                prompt.SetActive(false);
            }
        }
        else
        {
            // 切回现实空间
            // 将小球的位置放到与虚拟空间相对应的位置
            SwitchSpherePosition();
            // 清除虚拟球列表
            ClearSphereList();
            //改变摄像机优先级 
            switchCam.Priority = 9;
            curtime = 0;
            // Disabling the Camera component means the next switch again waits endtime before it
            // turns on and before left/right input is accepted.
            switchCam.GetComponent<Camera>().enabled = false;
            // Leaving on a blocked copy is prevented earlier by the isInCollision check, so curSpace
            // only takes reachable indices.
            curSpace = selectSpace;
            // 设置切换UI按键
            canvas.SendMessage("SetRightSwitchEnable", "False");
        }
        // Arrows are shown both on entering and on leaving; after leaving, Update hides them again
        // once endtime passes.
        if (isArrow1)
        {
            arrow1.SetActive(true);
        }
        if (isArrow2)
        {
            arrow2.SetActive(true);
        }
        // Toggled last, so every branch above sees the state from before this call.
        isSwithing = !isSwithing;
    }
    /// <summary>
    /// 创建虚拟空间球体
    /// </summary>
    private void CreateVirtualSphere()
    {
        // startPos is chosen so that the copy at index curSpace lands on the ball; e.g. curSpace
        // 1, ball at (20, y, 3): startPos (3, y, 20), copy 2 at (3, y, -20), copy 3 at (-20, y,
        // 3), copy 1 at (20, y, 3).
        Vector3 startPos = GetStartPos();
        GameObject virtualSphere1 = Instantiate(virtualSphere);
        virtualSphere1.transform.parent = transform;
        virtualSphere1.name = "空间0";
        virtualSphere1.transform.localPosition = startPos;
        // The opposite copy goes to the far side: z > 0 gives -20, otherwise 20, e.g. z 20 becomes
        // -20.
        startPos.z = startPos.z > 0 ? -20 : 20;
        GameObject virtualSphere2 = Instantiate(virtualSphere);
        virtualSphere2.transform.parent = transform;
        virtualSphere2.name = "空间2";
        virtualSphere2.transform.localPosition = startPos;
        // Swapping x and z moves the next copy onto a neighbouring side.
        float x = startPos.x;
        startPos.x = startPos.z;
        startPos.z = x;
        GameObject virtualSphere3 = Instantiate(virtualSphere);
        virtualSphere3.transform.parent = transform;
        virtualSphere3.name = "空间3";
        virtualSphere3.transform.localPosition = startPos;
        startPos.x = startPos.x > 0 ? -20 : 20;
        GameObject virtualSphere4 = Instantiate(virtualSphere);
        virtualSphere4.transform.parent = transform;
        virtualSphere4.name = "空间1";
        virtualSphere4.transform.localPosition = startPos;

        //让空间看向同向的另一个空间
        virtualSphere1.transform.LookAt(virtualSphere2.transform);
        virtualSphere2.transform.LookAt(virtualSphere1.transform);
        virtualSphere3.transform.LookAt(virtualSphere4.transform);
        virtualSphere4.transform.LookAt(virtualSphere3.transform);
        //储存空间
        SpaceSphere temp = new SpaceSphere();
        temp.sphere = virtualSphere1;
        // List order differs from creation order: index 0 holds copy 1, index 1 copy 4, index 2
        // copy 2 and index 3 copy 3, matching their names, so opposite copies are i and (i + 2) %
        // 4. temp is a struct, so each Insert stores its own copy with isInCollision false.
        sphereList.Insert(sphereList.Count, temp);
        temp.sphere = virtualSphere4;
        sphereList.Insert(sphereList.Count, temp);
        temp.sphere = virtualSphere2;
        sphereList.Insert(sphereList.Count, temp);
        temp.sphere = virtualSphere3;
        sphereList.Insert(sphereList.Count, temp);

        //设置箭头的活跃状态
        //不显示现在空间的盒子
        sphereList[curSpace].sphere.SetActive(false);
        //禁用箭头 一定要写在for之前设置空间的类型 因为在不同空间进行了不用的显示更改 会影响设置空间的位置
        if (!isArrow1)
        {
            arrow1.SetActive(false);
            sphereList[0].sphere.SetActive(false);
            sphereList[2].sphere.SetActive(false);
        }
        if (!isArrow2)
        {
            arrow2.SetActive(false);
            sphereList[1].sphere.SetActive(false);
            sphereList[3].sphere.SetActive(false);
        }
        // arrow1 follows copy 0 in x and y, and arrow2 follows copy 1 in z and y, shifted by
        // offsetX and offsetY; each keeps its own remaining coordinate.
        arrow1.transform.localPosition = new Vector3(offsetX + sphereList[0].sphere.transform.localPosition.x, sphereList[0].sphere.transform.localPosition.y - offsetY, arrow1.transform.localPosition.z);
        arrow2.transform.localPosition = new Vector3(arrow2.transform.localPosition.x, sphereList[1].sphere.transform.localPosition.y - offsetY, -offsetX + sphereList[1].sphere.transform.localPosition.z);
        //设置其他空间的类型
        for (int i = 0; i < sphereList.Count; i++)
        {
            // Types are set relative to the ball's curType; e.g. curSpace 2, curType 0: copies 0
            // and 1 get -1, wrapped to 2, copy 3 gets 1 and copy 2 keeps 0.
            if (i != curSpace)
            {
                if (curSpace == 0 || curSpace == 1)
                {
                    if (curSpace == 0)
                    {
                        if (Mathf.Abs(curSpace - i) == 1)
                        {
                            SetVirtualSphereType(i, sphere.curType - 1);
                        }
                        else
                        {
                            SetVirtualSphereType(i, sphere.curType + 1);
                        }
                        continue;
                    }
                    else
                    {
                        if ((curSpace - i) == 1)
                        {
                            SetVirtualSphereType(i, sphere.curType - 1);
                        }
                        else
                        {
                            SetVirtualSphereType(i, sphere.curType + 1);
                        }
                        continue;
                    }
                }
                else if (curSpace == 2)
                {
                    if ((curSpace - i) > 0)
                    {
                        SetVirtualSphereType(i, sphere.curType - 1);
                    }
                    else
                    {
                        SetVirtualSphereType(i, sphere.curType + 1);
                    }
                    continue;
                }
                else
                {
                    if ((curSpace - i) == 1)
                    {
                        SetVirtualSphereType(i, sphere.curType + 1);
                    }
                    else
                    {
                        SetVirtualSphereType(i, sphere.curType - 1);
                    }
                    continue;
                }
            }
            else
            {
                // The copy under the ball gets the ball's own type; it stays hidden, but its type
                // is still recorded.
                SetVirtualSphereType(i, sphere.curType);
            }
        }

        //判断空间碰撞
        JudgeSpaceCollision();

    }

    /// <summary>
    /// Must run before ClearSphereList in SpaceSwitch, since it reads the selected copy's transform
    /// and type from sphereList.
    /// </summary>
    private void SwitchSpherePosition()
    {
        // Choosing the current copy again changes nothing: the ball keeps its position, rotation
        // and type.
        if (selectSpace != curSpace)
        {
            // Flags the move so Update refreshes savePos once the ball is grounded.
            isSwitchSpace = true;
            savePos = sphereList[selectSpace].sphere.transform.localPosition;
            //改变球的位置
            sphere.transform.localPosition = sphereList[selectSpace].sphere.transform.localPosition;
            //改变球的角度
            sphere.transform.localRotation = sphereList[selectSpace].sphere.transform.localRotation;
            //改变球的类型
            sphere.SetSphereType(sphereList[selectSpace].sphereType);
            //改变UI上的显示
            canvas.SendMessage("SetMovementColor", sphereList[selectSpace].sphereType.ToString());
            //设置是否切换空间
            GetComponent<RestartController>().IsSwitchSpace(true);
        }

    }

    /// <summary>
    /// Resets the shared materials' _AlphaScale to the out-of-switch values (walls and background
    /// 1, arrows 0), because SetMaterial writes to these Material objects themselves rather than to
    /// per-renderer copies.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < wallCount; i++)
        {
            WallMatArray[i].SetFloat("_AlphaScale", 1.0f);
        }
        BackGroundMat.SetFloat("_AlphaScale", 1.0f);
        ArrowMat.SetFloat("_AlphaScale", 0.0f);
    }

    /// <summary>
    /// 设置虚拟空间方块的类型
    /// </summary>
    /// <param name="index">空间列表索引</param>
    /// <param name="stype">类型</param>
    private void SetVirtualSphereType(int index, int stype)
    {
        // The List indexer returns a copy of the struct, so the copy is edited and written back;
        // assigning sphereList[index].sphereType directly would not compile.
        SpaceSphere temp = sphereList[index];
        // Wraps the type into 0..2: -1 gives 3 - 1 = 2, 3 gives 0, and 1 stays 1.
        temp.sphereType = stype < 0 ? 3 - Mathf.Abs(stype) % 3 : Mathf.Abs(stype) % 3;
        sphereList[index] = temp;
        // The copy's renderer takes the material for that type from the ball's sphereType table.
        sphereList[index].sphere.GetComponent<MeshRenderer>().material = sphere.sphereType[sphereList[index].sphereType].material;
    }

    /// <summary>
    /// 根据空间旋转角度返回虚拟空间起始位置
    /// </summary>
    /// <returns></returns>
    private Vector3 GetStartPos()
    {
        // Maps the ball's position in curSpace back to the spot for copy 0; CreateVirtualSphere
        // then repeats the same flips and swaps, and the copy at curSpace ends on the ball.
        Vector3 startPos = sphere.transform.localPosition;
        switch (curSpace)
        {
            case 1:
                {
                    float x = startPos.x;
                    startPos.x = startPos.z;
                    startPos.z = x;
                    break;
                }
            case 2:
                {
                    startPos.z = startPos.z > 0 ? -20 : 20;
                    break;
                }
            case 3:
                {
                    startPos.x = startPos.x > 0 ? -20 : 20;
                    float x = startPos.x;
                    startPos.x = startPos.z;
                    startPos.z = x;
                    break;
                }
            default: break;
        }
        return startPos;
    }

    /// <summary>
    /// 判断空间碰撞
    /// </summary>
    private void JudgeSpaceCollision()
    {
        // Casts rays from copy i toward its opposite copy (i + 2) % 4 and marks that opposite copy
        // as blocked on any hit. The i that is opposite curSpace is skipped, so the copy under the
        // ball is never marked.
        for (int i = 0; i < sphereList.Count; i++)
        {
            // 对面空间 不进行发射
            if ((i + 2) % 4 != curSpace)
            {
                // Even and odd i use different offset axes, and which axes depends on whether
                // curSpace is even or odd; each case gives four parallel rays offset 0.5 units
                // along two axes.
                if ((i + 1) % 2 != 0)
                {
                    Vector3[] launchPos = new Vector3[4];
                    if (curSpace == 0 || curSpace == 2)
                    {
                        launchPos[0] = new Vector3(0.5f, 0f, 0f);
                        launchPos[1] = new Vector3(-0.5f, 0f, 0f);
                        launchPos[2] = new Vector3(0f, 0.5f, 0f);
                        launchPos[3] = new Vector3(0f, -0.5f, 0f);
                    }
                    else
                    {
                        launchPos[0] = new Vector3(0f, 0f, 0.5f);
                        launchPos[1] = new Vector3(0f, 0f, -0.5f);
                        launchPos[2] = new Vector3(0f, 0.5f, 0f);
                        launchPos[3] = new Vector3(0f, -0.5f, 0f);
                    }

                    for (int j = 0; j < launchPos.Length; j++)
                    {
                        // Each ray starts one unit from copy i toward the target and ends at the
                        // target's centre plus the same offset, so it spans the gap between the
                        // pair.
                        Vector3 dir = sphereList[(i + 2) % 4].sphere.transform.position + launchPos[j] - (sphereList[i].sphere.transform.position + launchPos[j]);
                        dir = dir.normalized;
                        if (LuanchRaycast(sphereList[i].sphere.transform.position + launchPos[j] + dir, sphereList[(i + 2) % 4].sphere.transform.position + launchPos[j]))
                        {
                            // Written back for the same struct-copy reason as in
                            // SetVirtualSphereType; one hit is enough, so the remaining offsets
                            // are skipped.
                            SpaceSphere temp = sphereList[(i + 2) % 4];
                            temp.isInCollision = true;
                            sphereList[(i + 2) % 4] = temp;
                            break;
                        }
                    }
                }
                else
                {
                    Vector3[] launchPos = new Vector3[4];
                    if (curSpace == 0 || curSpace == 2)
                    {
                        launchPos[0] = new Vector3(0f, 0f, 0.5f);
                        launchPos[1] = new Vector3(0f, 0f, -0.5f);
                        launchPos[2] = new Vector3(0f, 0.5f, 0f);
                        launchPos[3] = new Vector3(0f, -0.5f, 0f);
                    }
                    else
                    {
                        launchPos[0] = new Vector3(0.5f, 0f, 0f);
                        launchPos[1] = new Vector3(-0.5f, 0f, 0f);
                        launchPos[2] = new Vector3(0f, 0.5f, 0f);
                        launchPos[3] = new Vector3(0f, -0.5f, 0f);
                    }

                    for (int j = 0; j < launchPos.Length; j++)
                    {
                        Vector3 dir = sphereList[(i + 2) % 4].sphere.transform.position + launchPos[j] - (sphereList[i].sphere.transform.position + launchPos[j]);
                        dir = dir.normalized;
                        if (LuanchRaycast(sphereList[i].sphere.transform.position + launchPos[j] + dir, sphereList[(i + 2) % 4].sphere.transform.position + launchPos[j]))
                        {
                            SpaceSphere temp = sphereList[(i + 2) % 4];
                            temp.isInCollision = true;
                            sphereList[(i + 2) % 4] = temp;
                            break;
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// 发射射线去检测碰撞
    /// </summary>
    /// <param name="startPos">起始位置</param>
    /// <param name="endPos">终止位置</param>
    /// <returns></returns>
    private bool LuanchRaycast(Vector3 startPos, Vector3 endPos)
    {
        Debug.DrawLine(startPos, endPos, Color.red);
        // True if any collider lies on the segment; the ray's length equals the segment's length,
        // so nothing beyond endPos counts. The drawn line shows only in the Scene view.
        if (Physics.Raycast(startPos, endPos - startPos, (endPos - startPos).magnitude))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fades run at one alpha unit per second of game time, so they stop while timeScale is 0.
    /// </summary>
    private void SetMaterial()
    {
        if (!isSwithing)
        {
            // Out of a switch, the walls and background fade in toward 1 and the arrows fade out
            // toward 0.
            backGround.SetActive(true);
            float bgTime = BackGroundMat.GetFloat("_AlphaScale");
            // Only the first wall material is read, and every wall is written with that same
            // value, which keeps all walls in step.
            float wallTime = WallMatArray[0].GetFloat("_AlphaScale");
            float arTime = ArrowMat.GetFloat("_AlphaScale");
            if (wallTime < 1.0f)
            {
                for (int i = 0; i < wallCount; i++)
                {
                    WallMatArray[i].SetFloat("_AlphaScale", wallTime + Time.deltaTime);
                }
            }
            if (bgTime < 1.0f)
            {
                BackGroundMat.SetFloat("_AlphaScale", bgTime + Time.deltaTime);
            }
            if (arTime > 0.0f)
            {
                ArrowMat.SetFloat("_AlphaScale", arTime - Time.deltaTime);
            }
        }
        else
        {
            // During a switch, the walls fade down to 0.4, the background to 0 and is then
            // deactivated, and the arrows rise to 0.8.
            float bgTime = BackGroundMat.GetFloat("_AlphaScale");
            float wallTime = WallMatArray[0].GetFloat("_AlphaScale");
            float arTime = ArrowMat.GetFloat("_AlphaScale");
            if (wallTime > 0.4f)
            {
                for (int i = 0; i < wallCount; i++)
                {
                    WallMatArray[i].SetFloat("_AlphaScale", wallTime - Time.deltaTime);
                }
            }
            if (bgTime > 0.0f)
            {
                BackGroundMat.SetFloat("_AlphaScale", bgTime - Time.deltaTime);
            }
            else
            {
                backGround.SetActive(false);
            }
            if (arTime < 0.8f)
            {
                ArrowMat.SetFloat("_AlphaScale", arTime + Time.deltaTime);
            }
        }
    }
    /// <summary>
    /// 清空球体列表
    /// </summary>
    private void ClearSphereList()
    {
        // Destroy takes effect at the end of the frame; Clear empties the list so the next
        // CreateVirtualSphere refills indices 0 to 3 with fresh flags.
        for (int i = 0; i < sphereList.Count; i++)
        {
            Destroy(sphereList[i].sphere);
        }
        sphereList.Clear();
    }

    /// <summary>
    /// Shows TwoPromptPanel and the tips button, and moves promptSteps past 2, which stops both
    /// Update checks from scheduling this again.
    /// </summary>
    private void DisablePromptPanel()
    {
        GameObject.Find("Canvas").transform.Find("TwoPromptPanel").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform.Find("GamePanel/tipsBtn").gameObject.SetActive(true);
        promptSteps++;
    }
}
