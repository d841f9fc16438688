// The start program: does the engine's part for the scripts in src/ on the engine stand-in in
// stubs/. It builds a level's objects and wires their public fields as the level's scene would,
// runs frames, and takes typed commands for the player's keys, touches and button presses.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Scene names by build index: DummyMenu 0, LevelSelectionScene 1, Shop 2, level1 to level10 at
    /// 3 to 12, the nine scenes level6Survival to level14Survival at 13 to 21, then the two
    /// objective modes at 22 and 23. So level2 is index 4, as the show command prints it.
    /// </summary>
    public static readonly string[] BuildOrder = new[] { "DummyMenu", "LevelSelectionScene", "Shop" }
        .Concat(Enumerable.Range(1, 10).Select(n => "level" + n))
        .Concat(Enumerable.Range(6, 9).Select(n => "level" + n + "Survival"))
        .Concat(new[] { "Objective Mode 1", "Objective Mode 2" }).ToArray();

    public static void Main()
    {
        // The hooks must be set before the first load, because LoadLevel checks the index against
        // StandIn.BuildOrder, which is empty until Install. Scene 0, DummyMenu, builds no objects.
        Install();
        Application.LoadLevel(0);
        Run(Console.In, Console.Out);
    }

    public static void Install()
    {
        StandIn.BuildOrder = BuildOrder;
        StandIn.BuildScene = Build;
    }

    static GameObject Make(string name, bool active = true)
    {
        // The constructor adds the object to StandIn.Objects, so creation order is the order that
        // Member, show and the tests' Find search. Setting active here only reaches the new
        // Transform. While a scene is being built, scripts get no Awake or OnEnable until the
        // build ends.
        var made = new GameObject(name);
        made.active = active;
        return made;
    }

    /// <summary>Levels get the objects below; the menu, selection and shop scenes hold none of the scripts'.</summary>
    static void Build(string scene)
    {
        // This is a prefix test, so every level, survival level and objective mode gets the full
        // set of objects below. DummyMenu, LevelSelectionScene and Shop stay empty.
        if (!scene.StartsWith("level") && !scene.StartsWith("Objective Mode")) return;
        // GameManager is made first, so it is the first object listed and the first match for
        // Game_Manager.
        var manager = Make("GameManager").AddComponent<Game_Manager>();
        manager.Car1 = Make("Car1");
        manager.Car2 = Make("Car2");
        manager.Car3 = Make("Car3");
        manager.Car4 = Make("Car4");
        manager.Car5 = Make("Car5");
        manager.PlayScreenObjects = Make("PlayScreen");
        // The pause, complete, failed and loading screens start off, so PlayScreen is the only
        // screen on when a level starts.
        manager.PauseScreenObjects = Make("PauseScreen", false);
        manager.LevelCompleteObjects = Make("LevelComplete", false);
        manager.LevelFailedObjects = Make("LevelFailed", false);
        manager.LoadingObjects = Make("Loading", false);
        // The Text sits on the Loading object itself, so it is off along with that object until it
        // is turned on.
        manager.LoadingText = manager.LoadingObjects.AddComponent<Text>();
        var mainCamera = Make("MainCamera");
        mainCamera.transform.position = new Vector3(0, 0, -10);
        manager.MainCameraaListner = mainCamera.AddComponent<AudioListener>();
        var follow = mainCamera.AddComponent<SmoothFollow>();
        // The crash camera starts off, to one side at (10, 2, 0), and watches the car through
        // SmoothLookAt. CrashCar is given both cameras below.
        var crashCamera = Make("CrashCamera", false);
        crashCamera.transform.position = new Vector3(10, 2, 0);
        manager.CrashCameraaListner = crashCamera.AddComponent<AudioListener>();
        var lookAt = crashCamera.AddComponent<SmoothLookAt>();
        manager.AllSkidSounds = Make("SkidSounds");
        manager.SpeedEffect = Make("SpeedEffect", false);
        manager.SlowEffect = Make("SlowEffect", false);
        manager.TruckUI = Make("TruckUI");
        manager.TutorialUI = Make("Tutorial", false);
        var tutorial = manager.TutorialUI.AddComponent<TutorialManagerJS>();
        tutorial.RightLeftHelpObjects = Make("RightLeftHelp", false);
        tutorial.UpHelpObjects = Make("UpHelp", false);
        tutorial.DownHelpObjects = Make("DownHelp", false);
        tutorial.TFtext = Make("TutorialDoneText", false);
        tutorial.SwipeRightLeftAudio = Make("SwipeRightLeftAudio", false);
        tutorial.SwipeUpAudio = Make("SwipeUpAudio", false);
        tutorial.SwipeDownAudio = Make("SwipeDownAudio", false);
        tutorial.EnjoyRAceAudio = Make("EnjoyRaceAudio", false);
        var trackPoint = Make("TrackPoint");
        trackPoint.AddComponent<translatee>().TranslationSpeedZ = 0.5f;
        var car = Make("PlayerCar");
        car.AddComponent<ObjectFollow>().imove_to_follow = trackPoint;
        var body = car.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.mass = 10;
        body.constraints = RigidbodyConstraints.FreezePositionY;
        // One SwipeTest instance is shared: the tutorial holds it as SS and CrashCar as Swipe1.
        tutorial.SS = car.AddComponent<SwipeTest>();
        var crash = car.AddComponent<CrashCar>();
        crash.CarParent = car;
        crash.Cam_Follow = follow;
        crash.Swipe1 = tutorial.SS;
        crash.Crash_Camera = crashCamera;
        crash.Main_Camera = mainCamera;
        follow.target = car.transform;
        lookAt.target = car.transform;
        Make("Fade").AddComponent<FadeIn>().fadeOutTexture = new Texture2D(Screen.width, Screen.height);
    }

    /// <summary>Reads commands, one a line, until the input ends; a line it can't read prints what is wrong.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        // Invariant culture makes float.Parse and Convert.ChangeType take '.' as the decimal
        // point, and makes show print it, on any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Each line is echoed before it runs, so output and errors can be matched to the
            // input.
            output.WriteLine("> " + line);
            // The line splits at the first space only: 'touch Moved 5' gives the command 'touch'
            // and the rest 'Moved 5'.
            var words = line.Trim().Split(' ', 2);
            // Blank lines and lines starting with # are skipped without any output beyond the
            // echo.
            if (words[0] == "" || words[0].StartsWith("#")) continue;
            try
            {
                Command(words[0], words.Length > 1 ? words[1].Trim() : "", output);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is TargetInvocationException)
            {
                // Only these exception types are reported, and reading then goes on; any other
                // exception ends Run. A script method that throws during frames or press arrives
                // wrapped in TargetInvocationException, so its inner message is printed. For
                // example, 'frames x' prints the FormatException message from int.Parse.
                output.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    static void Command(string command, string rest, TextWriter output)
    {
        switch (command)
        {
            case "load":
                // A load by name outside a frame builds the new scene at once. An unknown name
                // throws ArgumentException.
                Application.LoadLevel(rest);
                break;
            case "frames":
                // Zero or a negative count runs no frames.
                for (int n = int.Parse(rest); n > 0; n--) StandIn.Frame();
                break;
            case "key":
                // The key counts as down only during the next frame.
                StandIn.PressKey(Parse<KeyCode>(rest));
                break;
            case "touch":
                var touch = Words(rest, 2);
                // 'touch Moved 5' makes a Moved touch with a Mouse X move of 5, for the next frame
                // only.
                StandIn.MakeTouch(Parse<TouchPhase>(touch[0]), float.Parse(touch[1]));
                break;
            case "press":
                // This finds a public method with no parameters by name, for example 'press
                // Game_Manager.Restart', and calls it outside any frame. A scene load that the
                // method starts therefore happens at once.
                var (button, method) = Member(rest);
                (button.GetType().GetMethod(method, Type.EmptyTypes) ?? throw new ArgumentException(rest + " is not a public method with no arguments")).Invoke(button, null);
                break;
            case "set":
                var set = Words(rest, 2);
                var (target, name) = Member(set[0]);
                var field = target.GetType().GetField(name);
                // Only public fields of type bool, int or float can be set; properties cannot.
                if (field == null || !new[] { typeof(bool), typeof(int), typeof(float) }.Contains(field.FieldType)) throw new ArgumentException(set[0] + " is not a public bool, int or float field");
                // Convert.ChangeType parses the text for the field's type. 'true' or 'False' works
                // for a bool, but '1' for a bool throws FormatException.
                field.SetValue(target, Convert.ChangeType(set[1], field.FieldType));
                break;
            case "get":
                var (source, member) = Member(rest);
                var type = source.GetType();
                // Fields are tried before properties. The value prints with its own ToString, so
                // 'get Rigidbody.isKinematic' prints 'Rigidbody.isKinematic = False', and a
                // Vector3 prints with two decimals.
                object value = type.GetField(member) is FieldInfo f ? f.GetValue(source) : type.GetProperty(member) is PropertyInfo p ? p.GetValue(source) : throw new ArgumentException(rest + " is not a public field or property");
                output.WriteLine(rest + " = " + value);
                break;
            case "pref":
                var pref = Words(rest, 2);
                // This command can only store int values.
                PlayerPrefs.SetInt(pref[0], int.Parse(pref[1]));
                break;
            case "show":
                // Prints the scene name and build index, the time scale, each object in creation
                // order with on or off, position and Euler angles, GUI alpha to three places, and
                // every saved setting sorted by key in ordinal order.
                output.WriteLine($"scene {Application.loadedLevelName} ({Application.loadedLevel}), time scale {Time.timeScale}");
                foreach (var o in StandIn.Objects) output.WriteLine($"  {o.name} {(o.active ? "on" : "off")} at {o.transform.position} angles {o.transform.eulerAngles}");
                output.WriteLine($"GUI alpha {GUI.color.a:F3}");
                foreach (var saved in StandIn.Prefs) output.WriteLine($"  {saved.Key} = {saved.Value}");
                break;
            default:
                throw new ArgumentException("unknown command " + command);
        }
    }

    static string[] Words(string rest, int count)
    {
        // Runs of spaces are collapsed, so 'touch  Moved   5' still gives two values. Too few or
        // too many values throws.
        var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length != count) throw new ArgumentException("expected " + count + " values, not '" + rest + "'");
        return words;
    }

    /// <summary>
    /// Enum.TryParse also accepts numbers and is case-sensitive here. IsDefined rejects numbers
    /// that name no member, so 'key 27' gives Escape but 'key 5' is an error.
    /// </summary>
    static T Parse<T>(string name) where T : struct, Enum => Enum.TryParse(name, out T value) && Enum.IsDefined(value) ? value : throw new ArgumentException("unknown " + typeof(T).Name + " " + name);

    /// <summary>The scene's first component of the named type, and the member named after the dot.</summary>
    static (Component, string) Member(string typeAndMember)
    {
        // Only the first dot splits, so 'Transform.position' gives the type Transform and the
        // member position.
        int dot = typeAndMember.IndexOf('.');
        if (dot < 0) throw new ArgumentException("expected Type.member, not '" + typeAndMember + "'");
        string typeName = typeAndMember.Substring(0, dot);
        // Types are matched by simple name among the Component types in Game_Manager's assembly,
        // and the first match is used.
        var type = typeof(Game_Manager).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
        // The first object in StandIn.Objects that has such a component wins, whether it is active
        // or not. The test on c uses Object's bool conversion, which is a null check.
        var component = type == null ? null : StandIn.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c);
        // The member name is not checked here; press, set and get each look it up and throw their
        // own error.
        return (component ?? throw new ArgumentException("no component " + typeName + " in the scene"), typeAndMember.Substring(dot + 1));
    }
}
