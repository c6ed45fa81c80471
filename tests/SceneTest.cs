/*
 * Gives each test a fresh scene 0 at time scale 1, then lets it build a fixed level, step the
 * engine itself and capture what code prints. BuildLevel fills the protected player and ui fields,
 * so tests call it before using them. Frames drives EngineLoop directly at a fixed step, and
 * Logged wraps any action to collect console output.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene at normal speed and runs the frames itself.
public abstract class SceneTest
{
    protected FPSPlayer player;
    protected UIManager ui;

    protected SceneTest()
    {
        SceneManager.LoadScene(0);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Each frame advances 0.1 seconds, so Frames(10) covers one second of game time.
    /// </summary>
    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.RunFrame(0.1f);
    }

    protected static GameObject Hidden(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// The finally block restores the previous writer even when the action throws; the exception
    /// then propagates and no log is returned.
    /// </summary>
    protected static string Logged(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    // The level's hurt player and its UI, as the scene holds them.
    protected void BuildLevel()
    {
        var body = new GameObject("Player") { tag = "Player" };
        player = body.AddComponent<FPSPlayer>();
        player.hitPoints = 50;
        player.helmetArmor = Hidden("HelmetArmor");
        player.helmetSuit = Hidden("HelmetSuit");
        body.AddComponent<FPSRigidBodyWalker>();
        body.AddComponent<Footsteps>().dinoStepSounds = new[] { new AudioClip("DinoStep") };
        body.AddComponent<AudioSource>();
        body.AddComponent<Collider>();

        ui = new GameObject("UI").AddComponent<UIManager>();
        ui.ArmorUIBar = Hidden("ArmorBar");
        // The armor bar starts inactive with an empty fill.
        ui.ArmorUIBar.AddComponent<Image>().fillAmount = 0;
        ui.musicPlayer = new GameObject("Music").AddComponent<AudioSource>();
        // The info and store objects are not kept in fields.
        new GameObject("Info").AddComponent<UIInformationManager>().m_ArmorText = new GameObject("ArmorText").AddComponent<Text>();
        new GameObject("Store").AddComponent<LaunchController>();
    }
}
