/*
 * Runs the main menu: a start panel and a level-select panel switched by buttons, with one locked
 * entry per level. Progress is a single highest unlocked level, stored as JSON in the persistent
 * data folder, read in Start and written back on quit. LoadLevelPanel unlocks every entry up to
 * that level and stores it in the static curMaxLevel, which the goal sphere script reads when
 * saving. Level buttons load scenes by offset from the menu's build index.
 */
using System.Collections.Generic;
using UnityEngine;


using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using LitJson;
using UnityEngine.Events;

public class MainUIManager : MonoBehaviour
{
	public GameObject GamePanel;

	GameObject LevelPanel;

	Button startBtn;

	Button exitBtn;

	Button returnBtn;

	List<LevelButton> levelBtnArray = new List<LevelButton>();

	/// <summary>
	/// Highest unlocked level, counted from 1; static, so it outlives scene loads.
	/// </summary>
	public static int curMaxLevel = 1;

	void Start()
	{
		GamePanel = transform.Find("MainPanel").gameObject;

		LevelPanel = transform.Find("LevelPanel").gameObject;

		startBtn = transform.Find("MainPanel/startBtn").GetComponent<Button>();

		exitBtn = transform.Find("MainPanel/exitBtn").GetComponent<Button>();

		returnBtn = transform.Find("LevelPanel/returnBtn").GetComponent<Button>();

		int levelIndex = 1;

		// Matches children named levelBtn1, levelBtn2 and so on in child order; only the next
		// expected number can match, so a child out of order or after a gap is not picked up.
		foreach (Transform child in LevelPanel.transform)
		{
			if (child.name == "levelBtn" + levelIndex)
			{
				LevelButton temp = new LevelButton();

				temp.levelBtn = child.GetComponent<Button>();

				temp.levelBtn.interactable = false;

				temp.lockImage = child.transform.Find("lock").gameObject;

				temp.lockImage.SetActive(true);

				temp.isLock = true;

			    temp.levelIndex = levelIndex;

				// temp is a new object on each pass, so every listener loads its own button's
				// level.
				temp.levelBtn.onClick.AddListener(()=>LoadLevel(temp.levelIndex));

				levelBtnArray.Insert(levelBtnArray.Count,temp);
				levelIndex++;
			}
			
		}

		startBtn.onClick.AddListener(StartBtnDown);

		exitBtn.onClick.AddListener(ExitBtnDown);

		returnBtn.onClick.AddListener(ReturnBtnDown);

		GamePanel.SetActive(true);

		LevelPanel.SetActive(false);

		LoadByJson();
	}




	void LoadLevelPanel(int number)
	{
			// Only unlocks: entries above number keep their current state, so a lower number never
			// relocks a button.
			for (int i = 0; i< levelBtnArray.Count; i++)
			{
				if (levelBtnArray[i].levelIndex <= number)
				{
					levelBtnArray[i].levelBtn.interactable = true;

					levelBtnArray[i].lockImage.SetActive(false);
				}
			}
			curMaxLevel = number;
	}

	void Update()
	{

	}

	void OnApplicationQuit()
	{
		Debug.LogError("结束");
		SaveByJson();
	}

	void StartBtnDown()
	{
		GamePanel.SetActive(false);

		LevelPanel.SetActive(true);
	}

	void ExitBtnDown()
	{
		Application.Quit();
	}

	void ReturnBtnDown()
	{
		GamePanel.SetActive(true);

		LevelPanel.SetActive(false);
	}

	public void TempBtnDown()//测试代码
	{
		curMaxLevel++;
		
		LoadLevelPanel(curMaxLevel);

	}


	void LoadLevel(int snum)
	{
		try
		{
			// Offsets from the current build index, so with the menu at index 0, level 3 loads
			// build index 3.
			SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex + snum);      //引入UnityEngine.SceneManagement
		}
		catch
		{
			Debug.LogError("没有这一关");
		}
	}

	SaveDate SaveLevel()
	{
		return new SaveDate()
		{
			curMaxLevel = curMaxLevel
		};


	}
	/// <summary>
	/// 读取Json文件
	/// </summary>
	void LoadByJson()
	{
		Debug.Log("LoadByJson()");
		//创建JSON文件的路径
		string path = Path.Combine(Application.persistentDataPath, "JsonData.Json");

		//判断文件是否存在
		if (File.Exists(path))
		{
			//创建一个文件流
			StreamReader sr = new StreamReader(path);


			//读取JSON字符串(里面包含了对戏的文件内容)
			string jsonStr = sr.ReadToEnd();

			//关闭文件流
			sr.Close();

			//把JSON字符串转换成对象,返回一个object类型需要进行强制转换
			SaveDate temp =  JsonMapper.ToObject<SaveDate>(jsonStr);

			Debug.Log("LoadLevelPanel()");
			LoadLevelPanel(temp.curMaxLevel);

		

		}
		else
		{
			// Without a save file, only level 1 is unlocked.
			LoadLevelPanel(1);
		}
	}



	//将文件保存成JSON形式
	void SaveByJson()
	{
		//文件信息
		FileInfo file = new FileInfo(Path.Combine(Application.persistentDataPath, "JsonData.Json"));

		

		//将Json对象转换成字符串
		string jsonStr = JsonMapper.ToJson(SaveLevel());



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
