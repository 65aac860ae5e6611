/*
 * Drives the level's goal sphere. It bobs like a moving platform until the ball's trigger calls
 * Success with the ball's color. It then stops, writes the next level to the JSON save file, and
 * brightens its material by that color for 1.3 seconds. After that it messages the Canvas to show
 * the success panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using LitJson;

public class ScuessSphere : MonoBehaviour
{

    public Material mat;

    public float hight = 2;

    public float speed = 0.5f;

    Vector3 originPos;

    Vector3 moveDir;

    bool isStopMove;

    Color targetColor;

    float endTime = 1.3f;

    float curTime;
    void Start()
    {
        moveDir = Vector3.up;
        originPos = transform.position;

        // Renderer.material gives this renderer its own material instance, so tinting leaves the
        // shared asset alone.
        mat = GetComponent<MeshRenderer>().material;
    }

    void Update()
    {
        if(!isStopMove)
        {
            if (transform.position.y >= originPos.y + hight)
            {
                moveDir = Vector3.down;
            }
            else if (transform.position.y <= originPos.y - hight)
            {
                moveDir = Vector3.up;
            }
            transform.Translate(moveDir * speed * Time.deltaTime);
        }else
        {
            curTime += Time.deltaTime;
            // Past endTime, the success message is sent again on every later frame.
            if (curTime < endTime)
            {
                Color temp = mat.GetColor("_DiffuseColor");

                // Adds the color times frame time per channel, so over 1.3 seconds a pure red ball
                // raises red by about 1.3.
                temp += new Color(targetColor.r * Time.deltaTime, targetColor.g * Time.deltaTime, targetColor.b * Time.deltaTime, 1);

                mat.SetColor("_DiffuseColor", temp);
            }else
            {
                //发送消息到canvas打开成功回调

                GameObject.Find("Canvas").SendMessage("ShowSucessPanel");

            }
         
        }
    }

    public void Success(Color color)
    {
        targetColor = color;

        isStopMove = true;

        // Saves the next level's offset, which matches LoadLevel's menu index + n only when the
        // menu is build index 0; replaying an earlier level keeps the higher level reached.
        SaveByJson(Mathf.Max(MainUIManager.curMaxLevel, SceneManager.GetActiveScene().buildIndex+1));


    }

    /// <summary>
    /// Overwrites the whole save file with only the given level.
    /// </summary>
    void SaveByJson(int value)
    {
        //文件信息
        FileInfo file = new FileInfo(Path.Combine(Application.persistentDataPath, "JsonData.Json"));



        SaveDate temp = new SaveDate()
        {
            curMaxLevel = value
        };



        //将Json对象转换成字符串
        string jsonStr = JsonMapper.ToJson(temp);



        //利用文件信息来创建.Json文件,并且返回了一个StreamWriter
        StreamWriter sw = file.CreateText();



        //写入Json字符串
        sw.Write(jsonStr);

        //关闭
        sw.Close();

        //销毁
        sw.Dispose();
    }



}
