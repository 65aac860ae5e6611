// Does Unity's part: loads the menu, runs frames of 1/30 s and takes typed commands, one a line.
using System;
using System.Globalization;
using System.IO;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Invariant culture makes the floats that Show prints, such as timeScale 0.5, use a dot on
        // any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start(Environment.GetEnvironmentVariable("GAME_DATA") ?? ".", 0);
        string line;
        // Engine.quit is checked before reading, so once a command or a script has called
        // Application.Quit no further line is taken.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
        // At end of input the game still quits, so scripts get OnApplicationQuit; this is skipped
        // when the game has already quit.
        if (!Engine.quit)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// persistentDataPath is folder, with no separator at its end, as in Unity.
    /// </summary>
    public static void Start(string folder, int scene)
    {
        Scenes.Register();
        Application.persistentDataPath = Path.GetFullPath(folder);
        SceneManager.LoadSceneAsync(scene);
        // Two frames are needed because Engine.Frame builds a pending scene at the end of a frame,
        // and the scripts built then get OnEnable and Start only in the following frame.
        Engine.Frame();
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // A count of 2 keeps the rest of the line as one argument, which is the path.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // No argument gives null: Show then prints every root, while Find matches nothing and
        // Pointer reports the missing object.
        string arg = words.Length > 1 ? words[1].Trim() : null;
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                return;
            case "press":
                Pointer(arg, Engine.PointerDown);
                return;
            case "release":
                Pointer(arg, Engine.PointerUp);
                return;
            case "click":
                // A frame runs between down and up, so scripts' Update runs once while the pointer
                // is held; up on the same object then also clicks it.
                Pointer(arg, go =>
                {
                    Engine.PointerDown(go);
                    Engine.Frame();
                    Engine.PointerUp(go);
                });
                return;
            case "key":
                // 'key Space' parses and 'key space' does not; IsDefined rejects a number such as
                // 99, which TryParse accepts.
                if (Enum.TryParse(arg, out KeyCode key) && Enum.IsDefined(key))
                {
                    // The key is only queued: Input.GetKeyDown returns true for it during the next
                    // frame, for example after 'run 1'.
                    Engine.PressKey(key);
                    return;
                }
                break;
            case "run":
                // A negative or non-numeric count falls through to the error line; 0 is accepted
                // and runs no frame.
                if (int.TryParse(arg, out int frames) && frames >= 0)
                {
                    for (int i = 0; i < frames && !Engine.quit; i++)
                    {
                        Engine.Frame();
                    }
                    return;
                }
                break;
            case "show":
                Show(arg);
                return;
            case "quit":
                Application.Quit();
                return;
        }
        Console.WriteLine("can't read: " + line);
    }

    /// <summary>
    /// The GameObject at a path such as Canvas/MainPanel/startBtn, inactive ones too; null when
    /// there is none.
    /// </summary>
    public static GameObject Find(string path)
    {
        // Only the first '/' splits here: the root's name is matched in Engine.roots, and the rest
        // goes to Transform.Find, for example LevelPanel/levelBtn3/lock under Canvas.
        string[] names = (path ?? "").Split('/', 2);
        foreach (GameObject root in Engine.roots)
        {
            // The first root with that name decides: if the rest is not found under it, null is
            // returned without trying a later root of the same name.
            if (root.name == names[0])
            {
                return names.Length == 1 ? root : root.transform.Find(names[1])?.gameObject;
            }
        }
        return null;
    }

    static void Pointer(string path, Action<GameObject> send)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            Console.WriteLine("no object at " + path);
            return;
        }
        send(go);
    }

    /// <summary>
    /// The stand-in for the screen: the scene and timeScale, then a line per GameObject.
    /// </summary>
    static void Show(string path)
    {
        GameObject go = Find(path);
        // A null path means the whole scene; a given path that matches nothing is reported rather
        // than falling back to every root.
        if (path != null && go == null)
        {
            Console.WriteLine("no object at " + path);
            return;
        }
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex + ", timeScale " + Time.timeScale);
        foreach (GameObject root in go == null ? Engine.roots : new[] { go })
        {
            // Each line starts with the path as typed, or the root's name, and children add
            // '/name', so every printed path can be passed to Find.
            Show(root.transform, path ?? root.name);
        }
    }

    static void Show(Transform t, string path)
    {
        GameObject go = t.gameObject;
        string line = path + (go.activeSelf ? " active" : " inactive") + " at " + t.localPosition + $" y {t.localEulerAngles.y:F1}";
        if (go.GetComponent<Button>() is Button button)
        {
            line += ", Button interactable " + button.interactable;
        }
        if (go.GetComponent<Image>() is Image image)
        {
            line += ", Image " + image.color;
        }
        if (go.GetComponent<MeshRenderer>()?.sharedMaterial is Material mat)
        {
            line += ", MeshRenderer " + mat.GetColor("_DiffuseColor") + $" _AlphaScale {mat.GetFloat("_AlphaScale"):F2}";
        }
        if (go.GetComponent<Camera>() is Camera camera)
        {
            line += ", Camera enabled " + camera.enabled;
        }
        if (go.GetComponent<CinemachineVirtualCamera>() is CinemachineVirtualCamera cam)
        {
            line += ", Priority " + cam.Priority;
        }
        if (go.GetComponent<CharacterController>() is CharacterController controller)
        {
            line += ", CharacterController enabled " + controller.enabled;
        }
        if (go.GetComponent<BoxCollider>() is BoxCollider box)
        {
            line += $", BoxCollider trigger {box.isTrigger} layer {go.layer}";
        }
        if (go.GetComponent<SphereCollider>() is SphereCollider sphere)
        {
            line += $", SphereCollider trigger {sphere.isTrigger} layer {go.layer} radius {sphere.radius:F2}";
        }
        if (go.GetComponent<ParticleSystem>() is ParticleSystem particles)
        {
            line += $", ParticleSystem time {particles.time:F2} playing {particles.isPlaying}";
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
        {
            Show(child, path + "/" + child.name);
        }
    }
}
