/*
 * Wires up the in-game canvas. Start looks up the panels and buttons by child path, hooks click
 * handlers for menu, return, restart, main menu, next level, tips and close, and hides the two
 * switch-direction buttons. Panels that pause set Time.timeScale to 0, and the buttons that close
 * them or leave the scene set it back to 1. SwitchController drives the rest through SendMessage
 * strings that show the switch buttons and tint the tap and movement buttons by ball type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// UI管理
public class UIManager : MonoBehaviour
{
    public SwitchController switchController;
    private GameObject GamePanel;
    private GameObject MenuPanel;
    private GameObject SucessPanel;
    private GameObject PromptPanel;

    private Button returnBtn;
    private Button mainBtn;
    private Button restartBtn;
    private Button mainBtn_success;
    private Button nextLevelBtn;
    private Button tapBtn;
    private Button leftSwitchBtn;
    private Button rigthSwitchBtn;
    private Button menuBtn;
    private Button tipsBtn;
    private Button closeBtn;
    private Button leftBtn;
    private Button rightBtn;
    private Button jumpBtn;

    [Header("材质")]
    public Material rightSwitchBtnMat;
    private bool isShowMenu = false;
    void Start()
    {
        // Each lookup throws if the path is missing, because gameObject or GetComponent is then
        // read from a null Transform.
        GamePanel = transform.Find("GamePanel").gameObject;
        MenuPanel = transform.Find("MenuPanel").gameObject;
        SucessPanel = transform.Find("SucessPanel").gameObject;
        PromptPanel = transform.Find("PromptPanel").gameObject;
        menuBtn = transform.Find("GamePanel/menuBtn").GetComponent<Button>();
        tipsBtn = transform.Find("GamePanel/tipsBtn").GetComponent<Button>();
        returnBtn = transform.Find("MenuPanel/returnBtn").GetComponent<Button>();
        mainBtn = transform.Find("MenuPanel/mainBtn").GetComponent<Button>();
        restartBtn = transform.Find("MenuPanel/restartBtn").GetComponent<Button>();
        mainBtn_success = transform.Find("SucessPanel/mainBtn").GetComponent<Button>();
        nextLevelBtn = transform.Find("SucessPanel/nextLevelBtn").GetComponent<Button>();
        tapBtn = transform.Find("GamePanel/tapBtn").GetComponent<Button>();
        leftSwitchBtn = transform.Find("GamePanel/leftSwitchBtn").GetComponent<Button>();
        rigthSwitchBtn = transform.Find("GamePanel/rigthSwitchBtn").GetComponent<Button>();
        leftBtn = transform.Find("GamePanel/leftBtn").GetComponent<Button>();
        rightBtn = transform.Find("GamePanel/rightBtn").GetComponent<Button>();
        jumpBtn = transform.Find("GamePanel/jumpBtn").GetComponent<Button>();
        closeBtn = transform.Find("PromptPanel/menuBg/closeBtn").GetComponent<Button>();
        // The switch-direction buttons stay hidden until SetRightSwitchEnable("True") arrives at
        // the start of a switch.
        leftSwitchBtn.gameObject.SetActive(false);
        rigthSwitchBtn.gameObject.SetActive(false);
        returnBtn.onClick.AddListener(ReturnBtnDown);
        mainBtn.onClick.AddListener(MainBtnDown);
        restartBtn.onClick.AddListener(RestartBtnDown);
        // The pause menu's and the success panel's main-menu buttons share one handler.
        mainBtn_success.onClick.AddListener(MainBtnDown);
        nextLevelBtn.onClick.AddListener(NextLevelBtnDown);
        tipsBtn.onClick.AddListener(TipsBtnBtnDown);
        closeBtn.onClick.AddListener(CloseBtnDown);
        menuBtn.onClick.AddListener(MenuBtnDown);

    }

    private void Update()
    {

    }

    /// <summary>
    /// 点击展示菜单按钮
    /// </summary>
    private void MenuBtnDown()
    {
        // timeScale 0 freezes physics and every deltaTime-based step, including SwitchController's
        // turns and material fades, until ReturnBtnDown.
        Time.timeScale = 0;
        GamePanel.SetActive(false);
        MenuPanel.SetActive(true);
    }
    /// <summary>
    /// 点击返回按钮
    /// </summary>
    private void ReturnBtnDown()
    {
        Time.timeScale = 1.0f;
        GamePanel.SetActive(true);
        MenuPanel.SetActive(false);
    }
    /// <summary>
    /// 点击主菜单按钮
    /// </summary>
    private void MainBtnDown()
    {
        Time.timeScale = 1.0f;
        // timeScale is global and survives a scene load, so it is reset before returning to build
        // index 0.
        SceneManager.LoadSceneAsync(0);
    }
    /// <summary>
    /// 点击重新开始按钮
    /// </summary>
    private void RestartBtnDown()
    {
        // timeScale is not reset here; SwitchController.Start sets it back to 1 in the reloaded
        // scene.
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
    }
    /// <summary>
    /// 展示胜利面板
    /// </summary>
    public void ShowSucessPanel()
    {
        // Pauses the game behind the success panel; both of its buttons restore timeScale before
        // loading a scene.
        Time.timeScale = 0;
        SucessPanel.SetActive(true);
    }
    /// <summary>
    /// 点击下一关按钮
    /// </summary>
    public void NextLevelBtnDown()
    {
        Time.timeScale = 1.0f;
        // 当前关卡加一
        if(SceneManager.GetActiveScene().buildIndex != 6)
        {
            // Build index 6 counts as the last level, so next level from it returns to index 0;
            // e.g. index 3 loads 4.
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + 1);
        }
        else
        {
            SceneManager.LoadSceneAsync(0);
        }

    }
    /// <summary>
    /// 点击提示按钮
    /// </summary>
    public void TipsBtnBtnDown()
    {
        // Pauses while the tips panel is open; CloseBtnDown resumes.
        Time.timeScale = 0;
        PromptPanel.SetActive(true);
    }
    /// <summary>
    /// 点击关闭提示面板按钮
    /// </summary>
    public void CloseBtnDown()
    {
        Time.timeScale = 1.0f;
        PromptPanel.SetActive(false);
    }

    /// <summary>
    /// 左右切换按钮设置
    /// </summary>
    /// <param name="canSwitch">能否可以切换</param>
    public void SetRightSwitchEnable(string canSwitch)
    {
        // Only the exact strings "True" and "False" have an effect; any other value leaves both
        // buttons as they are.
        if (canSwitch == "True")
        {
            leftSwitchBtn.gameObject.SetActive(true);
            rigthSwitchBtn.gameObject.SetActive(true);
            return;
        }
        if (canSwitch == "False")
        {
            leftSwitchBtn.gameObject.SetActive(false);
            rigthSwitchBtn.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// 切换按钮颜色
    /// </summary>
    /// <param name="collisionAndType">有没有障碍物与类型</param>
    public void SetRightSwitchColor(string collisionAndType)
    {
        // The argument is the blocked flag's bool text plus the type digit sent by
        // SwitchController; only "False0", "False1" and "False2" enable the tap button, each with
        // its own tint.
        if (collisionAndType == "False" + "0")
        {
            tapBtn.interactable = true;
            tapBtn.GetComponent<Image>().color = new Color(255.0f / 255, 58.0f / 225, 66.0f / 225);
            return;
        }
        if (collisionAndType == "False" + "1")
        {
            tapBtn.interactable = true;
            tapBtn.GetComponent<Image>().color = new Color(102.0f / 255, 255.0f / 255, 102.0f / 255);
            return;
        }
        if (collisionAndType == "False" + "2")
        {
            tapBtn.interactable = true;
            tapBtn.GetComponent<Image>().color = new Color(0.0f, 194.0f / 225, 1.0f);
            return;
        }
        // Anything else, such as a "True" prefix for a blocked copy, disables the tap button and
        // turns it grey.
        tapBtn.interactable = false;
        tapBtn.GetComponent<Image>().color = new Color(123.0f / 255, 123.0f / 255, 123.0f / 255);
    }

    /// <summary>
    /// 设置方向按钮颜色
    /// </summary>
    /// <param name="value">类型</param>
    public void SetMovementColor(string value)
    {
        // value is the type digit sent by SwitchSpherePosition; the left, right and jump buttons
        // take the tap button's tint for that type, and any other value leaves them unchanged.
        if (value == "0")
        {
            leftBtn.GetComponent<Image>().color = new Color(255.0f / 255, 58.0f / 225, 66.0f / 225);
            rightBtn.GetComponent<Image>().color = new Color(255.0f / 255, 58.0f / 225, 66.0f / 225);
            jumpBtn.GetComponent<Image>().color = new Color(255.0f / 255, 58.0f / 225, 66.0f / 225);
            return;
        }
        if (value == "1")
        {
            leftBtn.GetComponent<Image>().color = new Color(102.0f / 255, 255.0f / 255, 102.0f / 255);
            rightBtn.GetComponent<Image>().color = new Color(102.0f / 255, 255.0f / 255, 102.0f / 255);
            jumpBtn.GetComponent<Image>().color = new Color(102.0f / 255, 255.0f / 255, 102.0f / 255);
            return;
        }
        if (value == "2")
        {
            leftBtn.GetComponent<Image>().color = new Color(0.0f, 194.0f / 225, 1.0f);
            rightBtn.GetComponent<Image>().color = new Color(0.0f, 194.0f / 225, 1.0f);
            jumpBtn.GetComponent<Image>().color = new Color(0.0f, 194.0f / 225, 1.0f);
            return;
        }
    }
}
