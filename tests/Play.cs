// Plays the example's scenes with its own commands: one test at a time, each from a freshly loaded
// scene, fresh static state and a new save folder.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected string SaveFile => Path.Combine(folder, "JsonData.Json");

    protected static int Scene => SceneManager.GetActiveScene().buildIndex;

    protected void Start(int scene, string save = null)
    {
        Console.SetError(TextWriter.Null);
        SphereMovement.isDeading = false;
        TapBtnDown.istapBtnDown = false;
        JumpBtnDwon.isjumpBtnDown = false;
        LelfMovementBtn.isleftBtnDown = false;
        rightMovementBtn.isrightBtnDown = false;
        LeftSwitchBtnDown.isleftSwitchBtnDown = false;
        RigthSwitchBtnDown.isrigthSwitchBtnDown = false;
        MainUIManager.curMaxLevel = 1;
        Time.timeScale = 1;
        Engine.quit = false;
        if (save != null)
        {
            File.WriteAllText(SaveFile, save);
        }
        Program.Start(folder, scene);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Command(command);
        }
    }

    protected static GameObject Obj(string path) => Program.Find(path);

    protected static T Get<T>(string path) => Program.Find(path).GetComponent<T>();

    protected static Transform Ball => Program.Find("World/Sphere").transform;

    /// <summary>
    /// Runs frames until done holds, at most max; the frames it took.
    /// </summary>
    protected static int RunUntil(Func<bool> done, int max = 600)
    {
        int frames = 0;
        while (!done())
        {
            Assert.True(frames++ < max, "not within " + max + " frames");
            Engine.Frame();
        }
        return frames;
    }

    protected static void Hold(string button, int frames)
    {
        Do("press Canvas/GamePanel/" + button, "run " + frames, "release Canvas/GamePanel/" + button);
    }

    /// <summary>
    /// Opens a switch, turns with each key given, and moves the ball into the selected copy once
    /// control is back.
    /// </summary>
    protected static void Switch(params string[] keys)
    {
        Do("click Canvas/GamePanel/tapBtn", "run 70");
        foreach (string key in keys)
        {
            Do("key " + key, "run 30");
        }
        Do("click Canvas/GamePanel/tapBtn", "run 70");
    }
}
