using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Lays out a scene as the start does, from cleared PlayerPrefs and the statics of a first run,
/// and drives it with the start's own commands.
/// </summary>
public abstract class SceneTest {
    protected readonly StringWriter Output = new StringWriter();

    protected void Open(int buildIndex, string menuScreen = "", int launches = 0) {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1.0f;
        GameManager.MenuScreen = menuScreen;
        GameManager.RatePopUpCounter = launches;
        GameManager.DontShowPop = false;
        GameManager.Level_Complete = false;
        GameManager.Level_Failed = false;
        GameManager.IsCrouch = false;
        Console.SetOut(Output);
        Scenes.Register();
        Engine.Load(buildIndex);
    }

    protected static void Do(params string[] commands) {
        Array.ForEach(commands, Program.Command);
    }

    protected static bool Shown(string name) {
        return GameObject.Find(name) != null;
    }

    protected static T Get<T>(string name) {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static float Alpha(string name) {
        return Get<Image>(name).canvasRenderer.GetAlpha();
    }

    protected static string Sprite(string name) {
        return Get<Image>(name).sprite.name;
    }
}
