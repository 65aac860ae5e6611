// Does Unity's part: builds the build's scenes in code, with the objects, names, tags and inspector
// values that the scripts look up, and nothing for show. Not engine scenes.
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each scene method only creates and wires objects; Engine.Frame calls it with Engine.building
/// set, so its scripts get OnEnable and Start in the frame after the load.
/// </summary>
public static class Scenes
{
    // Assets, shared by every level and kept across scene loads, as in Unity.
    public static readonly Material redMat = Colored(new Color(1, 0, 0));
    public static readonly Material greenMat = Colored(new Color(0, 1, 0));
    public static readonly Material blueMat = Colored(new Color(0, 0, 1));
    public static readonly Material goalMat = Colored(new Color(0.2f, 0.2f, 0.2f));
    /// <summary>
    /// These are two separate materials at alpha 1, so a change to one leaves the other; index 1
    /// goes to the Floor and index 0 to the Wall. Because they are static, a change made in one
    /// level is still there after a restart or in the next level.
    /// </summary>
    public static readonly Material[] wallMats = { Faded(1), Faded(1) };
    public static readonly Material backGroundMat = Faded(1);
    /// <summary>
    /// The arrows' material starts fully faded at 0, while the other faded ones start at 1.
    /// </summary>
    public static readonly Material arrowMat = Faded(0);

    /// <summary>
    /// Build index 0 is the menu, 1 to 6 the levels.
    /// </summary>
    public static void Register()
    {
        // The list is cleared first, so a second Program.Start gives 7 entries again, not 14.
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(Menu);
        for (int i = 1; i <= 6; i++)
        {
            // Each pass needs a fresh copy: otherwise the lambdas would all share i, which is 7
            // after the loop, and every level would be built as 7.
            int level = i;
            SceneManager.scenes.Add(() => Level(level));
        }
    }

    static void Menu()
    {
        GameObject canvas = Obj("Canvas", null);
        canvas.AddComponent<MainUIManager>();
        GameObject main = Obj("MainPanel", canvas);
        Btn("startBtn", main);
        Btn("exitBtn", main);
        GameObject levels = Obj("LevelPanel", canvas);
        Btn("returnBtn", levels);
        for (int i = 1; i <= 6; i++)
        {
            Obj("lock", Btn("levelBtn" + i, levels));
        }
    }

    static void Level(int level)
    {
        GameObject canvas = Obj("Canvas", null);
        canvas.AddComponent<UIManager>();
        GameObject game = Obj("GamePanel", canvas);
        Btn("menuBtn", game);
        // Level 1 hides the tips button and instead gets the Prompt object under World.
        Btn("tipsBtn", game).SetActive(level != 1);
        Btn("tapBtn", game).AddComponent<TapBtnDown>();
        Btn("leftSwitchBtn", game).AddComponent<LeftSwitchBtnDown>();
        Btn("rigthSwitchBtn", game).AddComponent<RigthSwitchBtnDown>();
        Btn("leftBtn", game).AddComponent<LelfMovementBtn>();
        Btn("rightBtn", game).AddComponent<rightMovementBtn>();
        Btn("jumpBtn", game).AddComponent<JumpBtnDwon>();
        GameObject menu = Obj("MenuPanel", canvas);
        Btn("returnBtn", menu);
        Btn("mainBtn", menu);
        Btn("restartBtn", menu);
        GameObject sucess = Obj("SucessPanel", canvas);
        Btn("mainBtn", sucess);
        Btn("nextLevelBtn", sucess);
        GameObject prompt = Obj("PromptPanel", canvas);
        Btn("closeBtn", Obj("menuBg", prompt));
        GameObject onePrompt = Obj("OnePromptPanel", canvas);
        onePrompt.AddComponent<OnePromptPanelTouch>();
        GameObject twoPrompt = Obj("TwoPromptPanel", canvas);
        // All panels but GamePanel start hidden.
        foreach (GameObject panel in new[] { menu, sucess, prompt, onePrompt, twoPrompt })
        {
            panel.SetActive(false);
        }

        CinemachineVirtualCamera playerCam = Obj("PlayerCam", null).AddComponent<CinemachineVirtualCamera>();
        // Cinemachine shows the virtual camera with the higher Priority, so PlayerCam at 10 leads
        // SwitchCam at 9 at the start.
        playerCam.Priority = 10;
        CinemachineVirtualCamera switchCam = Obj("SwitchCam", null).AddComponent<CinemachineVirtualCamera>();
        switchCam.Priority = 9;
        // Of the two, only SwitchCam carries a Camera, and it starts disabled.
        switchCam.gameObject.AddComponent<Camera>().enabled = false;

        GameObject world = Obj("World", null);
        SwitchController switchController = world.AddComponent<SwitchController>();
        world.AddComponent<RestartController>();
        if (level == 1)
        {
            Obj("Prompt", world);
        }

        // The ball starts at (0, 1.5, -20), on the front face's line with the Spikes at x -6, the
        // RedBox at x 3 and the Goal at x 9.
        GameObject sphere = Obj("Sphere", world, 0, 1.5f, -20);
        SphereMovement movement = sphere.AddComponent<SphereMovement>();
        movement.redMat = redMat;
        movement.greenMat = greenMat;
        movement.blueMat = blueMat;
        // With its CharacterController, the ball is what Engine.TriggerStep tests: its colliders
        // against every other one where either side is a trigger.
        sphere.AddComponent<CharacterController>();
        sphere.AddComponent<MeshRenderer>();
        SphereCollider trigger = sphere.AddComponent<SphereCollider>();
        trigger.radius = 0.65f;
        // Because this sphere is a trigger, it also meets non-trigger boxes such as the Floor, the
        // RedBox and the Wall.
        trigger.isTrigger = true;
        Obj("startPos", sphere);
        // These are markers 0.7 below and above the ball's centre and 0.5 to each side; as
        // children they move and turn with it.
        Obj("endPos", sphere, 0, -0.7f, 0);
        Obj("headPos", sphere, 0, 0.7f, 0);
        Obj("leftPos", sphere, -0.5f, 0, 0);
        Obj("rightPos", sphere, 0.5f, 0, 0);

        // The copy that a switch shows on each face: kept out of the scene, like a prefab.
        GameObject virtualSphere = new GameObject("virtualSphere");
        virtualSphere.AddComponent<MeshRenderer>();
        // Asset removes it from Engine.scene, so it gets no frames and no GameObject.Find hit;
        // only copies made by Instantiate enter the scene.
        Engine.Asset(virtualSphere);

        switchController.canvas = canvas;
        switchController.playerCam = playerCam;
        switchController.switchCam = switchCam;
        switchController.sphere = movement;
        switchController.virtualSphere = virtualSphere;
        switchController.backGround = Rendered(Obj("BackGround", world), backGroundMat);
        switchController.arrow1 = Rendered(Obj("Arrow1", world), arrowMat);
        switchController.arrow2 = Rendered(Obj("Arrow2", world), arrowMat);
        switchController.arrow1.SetActive(false);
        switchController.arrow2.SetActive(false);
        switchController.WallMatArray = wallMats;
        switchController.BackGroundMat = backGroundMat;
        switchController.ArrowMat = arrowMat;

        // The Floor box spans x -21 to 19 and z -21 to 21, with its top at y 0.5, one below the
        // ball's start at 1.5.
        Rendered(Box("Floor", world, new Vector3(-1, 0, 0), new Vector3(40, 1, 42)).gameObject, wallMats[1]);
        Box("Ceiling", world, new Vector3(0, 8, 0), new Vector3(42, 1, 42));
        Rendered(Box("Wall", world, new Vector3(10, 1, 0)).gameObject, wallMats[0]);

        // Face 0 (front).
        BoxCollider spikes = Box("Spikes", world, new Vector3(-6, 1, -20), tag: "Cone");
        spikes.isTrigger = true;
        spikes.gameObject.AddComponent<RotationSpikesController>();
        Box("RedBox", world, new Vector3(3, 1, -20), tag: "RedCanPush");
        GameObject goal = Obj("Goal", world, 9, 1.2f, -20);
        goal.tag = "SuccessSphere";
        goal.AddComponent<ScuessSphere>().hight = 0.3f;
        Rendered(goal, goalMat);
        SphereCollider goalTrigger = goal.AddComponent<SphereCollider>();
        goalTrigger.radius = 0.5f;
        goalTrigger.isTrigger = true;
        GameObject portal = Obj("Portal", goal);
        portal.AddComponent<RewindParticlesSystem>();
        // There are two particle systems: one on Portal itself and one on its child Particles.
        portal.AddComponent<ParticleSystem>();
        Obj("Particles", portal).AddComponent<ParticleSystem>();
        Box("Platform", world, new Vector3(12, 3, -20)).gameObject.AddComponent<MovePlatform>();

        // Face 2 (back).
        Box("GreenBox", world, new Vector3(-3, 1, 20), tag: "GreenCanPush");

        // Face 3 (right): past the floor's end, a ball moved here falls into it again and again.
        BoxCollider pit = Box("Pit", world, new Vector3(20, -0.5f, 0), new Vector3(2, 1, 42), "Cone");
        pit.isTrigger = true;
        pit.gameObject.layer = 2;
    }

    /// <summary>
    /// The parent is set first, then localPosition, so x, y and z are relative to the parent:
    /// endPos at -0.7 under the ball at 1.5 sits at world y 0.8.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Btn(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Button>();
        go.AddComponent<Image>();
        return go;
    }

    static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3? size = null, string tag = "Untagged")
    {
        GameObject go = Obj(name, parent, position.x, position.y, position.z);
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Without a size, the collider keeps the size it was made with.
        box.size = size ?? box.size;
        return box;
    }

    static GameObject Rendered(GameObject go, Material material)
    {
        // In Unity sharedMaterial is the material asset itself, so every object given the same
        // material shows a change made to it.
        go.AddComponent<MeshRenderer>().sharedMaterial = material;
        return go;
    }

    static Material Colored(Color color)
    {
        Material material = new Material();
        material.SetColor("_DiffuseColor", color);
        return material;
    }

    static Material Faded(float alpha)
    {
        Material material = new Material();
        material.SetFloat("_AlphaScale", alpha);
        return material;
    }
}
