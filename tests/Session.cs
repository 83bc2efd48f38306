using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the player in this process, as a new start of the program: the game's statics are
/// set back to their first values, then the player starts on the home scene with its own save
/// folder. Commands go to the player as a person types them; what the game prints is kept.
/// </summary>
public sealed class Session : IDisposable
{
    public readonly string Folder;
    public Player Player;
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Session(string folder = null)
    {
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(log);
        Restart();
    }

    /// <summary>A new start of the program on the same save folder.</summary>
    public void Restart()
    {
        Type level = typeof(Level_Manager);
        foreach (Type t in typeof(Game_manager).Assembly.GetTypes().Where(t => t != level && !t.ContainsGenericParameters))
        {
            Rerun(t);
        }
        MobileAds.Offline = false;
        Player = new Player(Folder);
        Scenes.Register();
        EngineHost.Start("Home_menu_scene", typeof(Game_manager).Assembly);
        // Level_Manager reads the loaded progress at its first use, after the first scene's load.
        Rerun(level);
        Player.Frame();
    }

    /// <summary>Gives a type's statics their first values: zero, then what its static initializer sets.</summary>
    static void Rerun(Type type)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
        {
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
        if (type.TypeInitializer == null) return;
        DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
        ILGenerator il = rerun.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        ((Action)rerun.CreateDelegate(typeof(Action)))();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int from = log.GetStringBuilder().Length;
        foreach (string c in commands) Player.Run(c);
        return log.ToString().Substring(from);
    }

    public static GameObject Find(string path)
    {
        return Player.Find(path);
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    public static string Sprite(string path)
    {
        SpriteRenderer sr = Find(path).GetComponent<SpriteRenderer>();
        return sr.sprite == null ? null : sr.sprite.name;
    }

    public static string Colour(string path)
    {
        return Player.Html(Find(path).GetComponent<Image>().color);
    }

    /// <summary>Drags a box so that it settles centred on the picture's cell at world (x, y), and drops it.</summary>
    public string Place(int box, float x, float y)
    {
        return Run("drag BoundingBox_" + box + " " + (x + 409.5f) + " " + (y + 574.5f), "drop BoundingBox_" + box);
    }

    /// <summary>Opens the saved stage from the home menu, the tutorial being done, and taps the level's splash away.</summary>
    public string OpenGame(bool tapSplash = true)
    {
        Game_manager.demo_flag = true;
        string log = Run("click play", "wait 1");
        return tapSplash && Find("Level_Start") != null ? log + Run("click Level_Start") : log;
    }

    /// <summary>Places the three boxes on the cells the tutorial uses: all cover the same blank pattern.</summary>
    public string PlaceAll()
    {
        return Place(1, -148.5f, -99.5f) + Place(2, -49.5f, 197.5f) + Place(3, 16.5f, -99.5f);
    }

    public static float MainVolume()
    {
        Scenes.Mixer.GetFloat("Main_Volume", out float db);
        return db;
    }

    public string Log { get { return log.ToString(); } }

    public void Dispose()
    {
        Console.SetOut(console);
        try
        {
            Directory.Delete(Folder, true);
        }
        catch (IOException)
        {
        }
    }
}
