using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game keeps its state in statics: tests run one at a time, each on a fresh engine, fresh game
// statics and its own save folder, as a first start of the program would have.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new GUID per test instance, so no two tests share a save folder.
    /// </summary>
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "robot-game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Reset();
        ResetGameStatics();
        // The save folder is set after the resets, in the same order as Restart.
        Engine.PersistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }

    // Starts the program as the start program does, and runs frames.
    protected static void StartGame(int frames)
    {
        Scenes.Start();
        Engine.RunFrames(frames);
    }

    // Unity's meaning of null: a destroyed object is null too.
    protected static void Gone(Object o) { Assert.True(o == null, o + " is still there"); }
    protected static void Alive(Object o) { Assert.True(o != null, "missing"); }

    // A player who has finished the first-run tutorial: the main menu has every button.
    protected static void ReturningPlayer() { PlayerPrefs.SetInt("ISOVERNEWPLAYERLEADENTERGAME", 1); }

    // An NGUI click on the newest active object of that name, as the start program's "click", then a frame.
    protected static void Click(string name)
    {
        GameObject target = Scenes.FindActive(name);
        Assert.True(target != null, "no active object named " + name);
        Scenes.Click(target);
        Engine.RunFrames(1);
    }

    protected static void Key(KeyCode key)
    {
        Input.EnginePressKey(key);
        Engine.RunFrames(2);
    }

    // A returning player past the tutorials starts a level from the level select, as UILevelStart does;
    // playerState runs on the main menu, through the game's own save APIs.
    protected static void PlayLevel(int level, Action playerState = null)
    {
        ReturningPlayer();
        // Marks every tutorial step as done, so no hint stops the way to the level.
        foreach (string lead in new[] { "WALK", "ROTATE", "FIRE", "GUN", "MISSILE", "LASER", "WEAPONBUY", "ROBOTBUY", "ENTERLEVELTWO", "ENTERLEVELTHREE" })
            PlayerPrefs.SetInt("ISOVERNEWPLAYERLEAD" + lead, 1);
        StartGame(200);
        PlayerLevelData.unLockLevel(PlayerLevelData.getPlayerLevelData(level));
        if (playerState != null) playerState();
        Click("btnExit");
        Click("btnRobotHouse");
        Engine.RunFrames(50);
        Click("btnChangeLevel");
        // Five levels to a chapter: level 7 takes one "btnNext", then "btnLevel2".
        for (int chapter = 1; chapter <= (level - 1) / 5; chapter++) Click("btnNext");
        Click("btnLevel" + ((level - 1) % 5 + 1));
        Click("btnStart");
        Engine.RunFrames(300);
        // The level has started only if its map is the loaded scene.
        Assert.Equal(LevelData.getLevelData(level).mapStr, Application.loadedLevelName);
    }

    // Runs another start of the program on the same save folder.
    protected void Restart(int frames)
    {
        Engine.Reset();
        ResetGameStatics();
        Engine.PersistentDataPath = saveFolder;
        StartGame(frames);
    }

    static Dictionary<FieldInfo, object> initialStatics;

    // Puts every static field of the game back to the value its class started with.
    static void ResetGameStatics()
    {
        // The snapshot is taken once, on the first test, after each class constructor has run, so
        // it holds the starting values.
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GameData).Assembly.GetTypes())
            {
                // The static fields of an open generic type cannot be read.
                if (type.ContainsGenericParameters) continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = Copy(f.GetValue(null));
            }
        }
        // A fresh copy each time, so a test that changes an array or list leaves the snapshot as
        // it was.
        foreach (KeyValuePair<FieldInfo, object> field in initialStatics) field.Key.SetValue(null, Copy(field.Value));
    }

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        // Generic collections are rebuilt through their constructor that takes a collection. The
        // copy is shallow: elements, like all other objects, stay shared.
        if (value is ICollection && value.GetType().IsGenericType) return Activator.CreateInstance(value.GetType(), value);
        return value;
    }
}
