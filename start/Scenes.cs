using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

// The scenes as Unity would load them: per scene name, the root objects it holds, described in the
// prefab-file form (DESIGN.md). Art is not rebuilt: a level map is a flat ground with the objects the
// code reaches. The tests start the game through the same set-up.
public static class Scenes
{
    // Registers every scene, loads the first one ("Loading") and runs its first frame.
    public static void Start()
    {
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Main", MainScene);
        foreach (string map in LevelMaps()) Engine.RegisterScene(map, () => LevelMap(map));
        Engine.LoadScene("Loading");
    }

    // The first scene: LoadingControl, and the objects that live through every scene after it.
    static void Loading()
    {
        Engine.CreateSceneObject("Platform", "Platform");
        Engine.CreateSceneObject("GameEventListening", "GameEventListening");
        Engine.CreateSceneObject("UI Root", "UIMyRoot, UIControlLevel", "UIControlLevel.houseSence = null");
        Engine.CreateSceneObject("PlayMusicControl", "PlayMusicControl");
        Engine.CreateSceneObject("PlaySoundControl", SoundChildren());
        Engine.CreateSceneObject("OnGUICameraControl", "OnGUICameraControl",
            "OnGUICameraControl.girdGunChilds = " + Children("gridGunPosition/gun", 8),
            "OnGUICameraControl.girdLaserChilds = " + Children("gridLaserPositon/laser", 6),
            "OnGUICameraControl.girdMissileChilds = " + Children("gridMissilePosition/missile", 6));
        Engine.CreateSceneObject("LoadingControl", "LoadingControl");
    }

    // A sound a child: a PlaySoundSign with its AudioSource, and a pool of followers for the looping ones.
    static string[] SoundChildren()
    {
        SoundID[] loops = { SoundID.FireBurn, SoundID.LaserFire, SoundID.HitMissile, SoundID.HitBullet, SoundID.MissileFire,
            SoundID.BossMoveWheels, SoundID.BossMoveFly, SoundID.EngineerWalk };
        List<string> lines = new List<string> { "PlaySoundControl" };
        foreach (SoundID id in Enum.GetValues(typeof(SoundID)))
        {
            lines.Add(id + ": PlaySoundSign, AudioSource");
            lines.Add(id + "/PlaySoundSign.soundID = " + id);
            lines.Add(id + "/PlaySoundSign.thisAudioSorce = .");
            if (Array.IndexOf(loops, id) < 0) continue;
            lines.Add(id + ": LoopSoundControl");
            for (int i = 1; i <= 4; i++) lines.Add(id + "/single" + i + ": SingleSound, AudioSource");
        }
        return lines.ToArray();
    }

    static string Children(string path, int count)
    {
        return string.Join(", ", Enumerable.Range(1, count).Select(i => path + i));
    }

    // The menu scene: the hangar, the main camera and UIMainControl, which asks for the main menu.
    static void MainScene()
    {
        Engine.CreateSceneObject("Main Camera", "Camera, SmoothFollowPlayer", "tag = MainCamera");
        Engine.CreateSceneObject("HouseSence", "HouseSenceControl");
        Engine.CreateSceneObject("UIMainControl", "UIMainControl");
    }

    // A level map: flat ground, the level's camera, SenceControl with its path points, GameController
    // (level 1's map also the tutorial's NewPlayerLeadAIMove).
    static void LevelMap(string map)
    {
        Engine.CreateSceneObject("Ground", "BoxCollider", "layer = Ground", "BoxCollider.size = 400, 1, 400",
            "BoxCollider.center = 0, -0.5, 0");
        Engine.CreateSceneObject("Main Camera", "Camera, SmoothFollowPlayer", "tag = MainCamera");
        Engine.CreateSceneObject("SenceControl", "SenceControl", "SenceControl.snipePaths = snipePath",
            "snipePath/point1/Transform.localPosition = 0, 0, 35", "snipePath/point2/Transform.localPosition = 30, 0, 60",
            "snipePath/point3/Transform.localPosition = -30, 0, 90",
            "SenceControl.bossShipPoints = " + Children("bossShipPoint", 4),
            "bossShipPoint1/Transform.localPosition = 20, 0, 30", "bossShipPoint2/Transform.localPosition = -20, 0, 30",
            "bossShipPoint3/Transform.localPosition = -20, 0, 50", "bossShipPoint4/Transform.localPosition = 20, 0, 50");
        if (map == LevelData.getLevelData(1).mapStr) // the tutorial's missile lead flies between two points
            Engine.CreateSceneObject("NewPlayerLeadAIMove", "NewPlayerLeadAIMove",
                "newPlayerFlyNPCMovePoint1/Transform.localPosition = -10, 0, 30",
                "newPlayerFlyNPCMovePoint2/Transform.localPosition = 10, 0, 30");
        Engine.CreateSceneObject("GameController", "GameController",
            "GameController.mapWidth = 200", "GameController.mapLength = 200",
            "GameController.npcDefense = null", "GameController.bossControl = null", "GameController.snipeControl = null",
            "GameController.aiGunLead = null", "GameController.aiMissileLead = null", "GameController.aiFireLead = null",
            "GameController.mainCamera = null", "GameController.cameraFollow = null");
    }

    static IEnumerable<string> LevelMaps()
    {
        string table = File.ReadAllText(Path.Combine(Engine.ResourcesPath, "GameData", "LevelData.txt"));
        return table.Split('\n').Skip(1).Where(l => l.Contains(',')).Select(l => l.Split(',')[3].Trim()).Distinct();
    }

    // The active object of that name that comes last in the hierarchy's order: a popup opens after, and
    // over, the screen beneath it.
    public static GameObject FindActive(string name)
    {
        GameObject found = null;
        foreach (GameObject root in Engine.Roots()) FindLast(root.transform, name, ref found);
        return found;
    }

    static void FindLast(Transform t, string name, ref GameObject found)
    {
        if (!t.gameObject.activeInHierarchy) return;
        if (t.name == name) found = t.gameObject;
        foreach (Transform child in t) FindLast(child, name, ref found);
    }

    // An NGUI click: press, release and click; a disabled button does not react.
    public static void Click(GameObject target)
    {
        UIButton button = target.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return;
        target.SendMessage("OnPress", true);
        target.SendMessage("OnPress", false);
        target.SendMessage("OnClick");
    }

    public static void Drag(GameObject target, Vector2 delta)
    {
        target.SendMessage("OnPress", true);
        target.SendMessage("OnDrag", delta);
    }
}
