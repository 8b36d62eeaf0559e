// The host: plays Unity's part for the game and no more. It builds what the game's scenes and
// prefabs would hold, loads the game data into the components that Unity would fill from them,
// runs frames and takes a player's commands, one a line.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Bought;
using Code.Racer;
using Code.Racer.Car;
using Code.Racer.UI;
using Common.Managers;
using Common.Managers.States.UI;
using Gameplay.Audio;
using IRDS.UI;
using Racer.UI;
using States;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game without an editor. Start hands the engine the scene names and BuildScene, builds
/// the car prefabs and every screen prefab, and only then loads the initial scene. That order lets
/// BuildManagers pass carPrefabs to CarIdToPrefabMap, and lets each state find its UI prefab under
/// UI/ in Resources. Every later scene load calls back into BuildScene, which builds only what that
/// scene id needs. Execute reads one command, turns any exception into an error line and, unless
/// the command was wait, steps one frame before returning the output.
/// </summary>
public class Host
{
    /// <summary>
    /// Path of the PlayerPrefs file. It is given to PlayerPrefs only in Start, so it has no effect
    /// before then.
    /// </summary>
    private readonly string prefsPath;
    /// <summary>
    /// Set by Start before the first scene loads, in ModelId order, because BuildManagers hands
    /// this array to CarIdToPrefabMap when the initial scene is built.
    /// </summary>
    private GameObject[] carPrefabs;

    public Host(string prefsPath)
    {
        this.prefsPath = prefsPath;
    }

    /// <summary>
    /// Starts the game as Unity would: the prefabs go to Resources, then the initial scene loads and
    /// runs until the main menu is there.
    /// </summary>
    public void Start()
    {
        Engine.Reset();
        PlayerPrefs.filePath = prefsPath;
        // Scene names follow the declaration order of SceneId, so a scene's build index equals its
        // (int)SceneId; BuildScene depends on this when it casts buildIndex back.
        Engine.sceneNames = System.Enum.GetNames(typeof(SceneLoader.SceneId)).ToList();
        // Set before LoadFirstScene, because the initial scene's managers come only from
        // BuildScene.
        Engine.sceneBuilder = BuildScene;
        // Must precede the scene load: BuildManagers copies this array into CarIdToPrefabMap.
        carPrefabs = BuildCarPrefabs();
        // Screens must be in Resources before any state starts, since BaseUIState loads its prefab
        // from UI/ by the connector's class name in StartState.
        BuildScreens();
        Engine.LoadFirstScene((int)SceneLoader.SceneId.InitialScene);
        // The argument is in seconds, the same unit the wait command passes to Run.
        Engine.Run(0.5f);
    }

    /// <summary>
    /// Runs one command and at least one frame after it, and gives what the command prints.
    /// </summary>
    public string Execute(string line)
    {
        // Runs of spaces are dropped, so "click   Play" is the same as "click Play". A blank line
        // yields no words and returns at once, with no frame run.
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        var output = new StringBuilder();
        if (words.Length == 0)
        {
            return "";
        }
        try
        {
            switch (words[0])
            {
                case "show":
                    Show(output);
                    break;
                case "click":
                    // The remaining words are joined with single spaces, so a name with spaces,
                    // such as the text on a button, can be matched as one string.
                    Click(string.Join(" ", words.Skip(1)));
                    break;
                case "call":
                    // A missing TYPE.METHOD becomes an empty target, which Call rejects for
                    // lacking a dot. Words from the third on are the arguments.
                    Call(words.ElementAtOrDefault(1) ?? "", words.Skip(2).ToArray());
                    break;
                case "wait":
                    // Parsed with the invariant culture, so 0.5 means half a second in any locale.
                    // This case returns before the Step below, so wait adds no extra frame; on a
                    // bad or missing number the catch runs instead and the Step still follows.
                    Engine.Run(float.Parse(words.ElementAtOrDefault(1) ?? "", CultureInfo.InvariantCulture));
                    return "";
                default:
                    throw new System.InvalidOperationException("unknown command " + words[0]);
            }
        }
        catch (System.Exception e)
        {
            // Call reaches the game through MethodInfo.Invoke, which wraps the method's own
            // exception in a TargetInvocationException; unwrapping prints the game's message
            // instead of the wrapper's.
            var error = e is TargetInvocationException ? e.InnerException : e;
            output.AppendLine("error: " + error.Message);
        }
        // Runs after errors as well, so every command except wait moves the game on by one frame
        // before its output is returned.
        Engine.Step();
        return output.ToString();
    }

    private static IEnumerable<GameObject> ActiveObjects()
    {
        // A list taken now: objects made or destroyed by a later click or call don't change it. An
        // object under an inactive parent is left out, such as anything inside the hidden name
        // dialog.
        return Engine.Objects.Where(o => o.activeInHierarchy).ToList();
    }

    /// <summary>
    /// The current state, then every active Text, every Image whose sprite or fill a script set, and
    /// every Toggle that is on.
    /// </summary>
    private static void Show(StringBuilder output)
    {
        // Get returns null until the managers have registered in Awake; the dereference then
        // throws, and Execute reports it as an error.
        var state = Manager.Get<StateMachineManager>().currentState;
        // An empty state stack prints "no state"; otherwise only the state's class name is
        // printed.
        output.AppendLine(state == null ? "no state" : state.GetType().Name);
        foreach (var gameObject in ActiveObjects())
        {
            var text = gameObject.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                output.AppendLine(Label(gameObject) + ": " + text.text);
            }
            var image = gameObject.GetComponent<Image>();
            // Only images that a script changed are printed, so prefab graphics don't crowd the
            // output. A scripted sprite takes priority over a scripted fill, so each image gives
            // at most one line.
            if (image != null && image.enabled && image.spriteSetByScript && image.sprite != null)
            {
                output.AppendLine(Label(gameObject) + ": " + image.sprite.name);
            }
            else if (image != null && image.enabled && image.fillSetByScript)
            {
                // Two decimals with a dot, e.g. a fill of 1/3 prints 0.33 and a full bar prints
                // 1.00.
                output.AppendLine(Label(gameObject) + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            var toggle = gameObject.GetComponent<Toggle>();
            // A toggle that is off prints nothing, so a group shows only its selected option.
            if (toggle != null && toggle.isOn)
            {
                output.AppendLine(Label(gameObject) + ": on");
            }
        }
    }

    /// <summary>
    /// Only one parent level is shown, to keep lines short: the amount Text under a cash display
    /// prints as cash/amount, however deep that display sits.
    /// </summary>
    private static string Label(GameObject gameObject)
    {
        var parent = gameObject.transform.parent;
        return parent == null ? gameObject.name : parent.name + "/" + gameObject.name;
    }

    /// <summary>
    /// Recursive, from the root down, e.g. a path ending in buyCarButton/buyButtonText.
    /// </summary>
    private static string Path(GameObject gameObject)
    {
        var parent = gameObject.transform.parent;
        return parent == null ? gameObject.name : Path(parent.gameObject) + "/" + gameObject.name;
    }

    /// <summary>
    /// The first active Button whose object is the name, or whose path ends in it; else the first one
    /// holding an active Text that reads the name.
    /// </summary>
    private static void Click(string name)
    {
        // Both searches use this one list of active objects.
        var active = ActiveObjects();
        var button = active.Select(o => o.GetComponent<Button>())
            .FirstOrDefault(b => b != null && b.enabled && ("/" + Path(b.gameObject)).EndsWith("/" + name));
        if (button == null)
        {
            // Falls back to a button's caption: the first enabled Text reading the name, then the
            // nearest Button on its object or above it, so a button can be clicked by its visible
            // label.
            button = active.Select(o => o.GetComponent<Text>())
                .Where(t => t != null && t.enabled && t.text == name)
                .Select(t => t.GetComponentInParent<Button>())
                .FirstOrDefault(b => b != null);
        }
        if (button == null)
        {
            throw new System.InvalidOperationException("no active button " + name);
        }
        // Runs the listeners added to onClick, as a press would.
        button.onClick.Invoke();
    }

    /// <summary>
    /// Calls a public method on the first active component of the class, as a control wired in the
    /// Inspector would. A method that takes one string gets the rest of the line.
    /// </summary>
    private static void Call(string target, string[] arguments)
    {
        // The string is split at the last dot, so "TYPE.METHOD" gives the type name and the method
        // name.
        var dot = target.LastIndexOf('.');
        if (dot < 0)
        {
            throw new System.InvalidOperationException("call needs TYPE.METHOD");
        }
        var typeName = target.Substring(0, dot);
        var methodName = target.Substring(dot + 1);
        // Compares the class's short name, with no namespace, and takes the first match in the
        // engine's object order.
        var component = ActiveObjects().SelectMany(o => o.GetComponents<Component>())
            .FirstOrDefault(c => c.GetType().Name == typeName);
        if (component == null)
        {
            throw new System.InvalidOperationException("no active " + typeName);
        }
        var methods = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == methodName).ToList();
        // An overload is picked by argument count alone; its parameter types are tested only by
        // the conversion below.
        var method = methods.FirstOrDefault(m => m.GetParameters().Length == arguments.Length);
        // A one-string overload is used only if no overload has the given count, and then it gets
        // all the words joined: "call X.M two words" passes "two words" to M(string), and "call
        // X.M" passes an empty string.
        var takesString = method == null && methods.Any(m => IsStringMethod(m));
        if (takesString)
        {
            method = methods.First(m => IsStringMethod(m));
            arguments = new[] { string.Join(" ", arguments) };
        }
        if (method == null)
        {
            // The count in the message comes from the first overload only, whatever the others
            // take.
            throw new System.InvalidOperationException(methods.Count == 0
                ? "no public method " + target
                : target + " takes " + methods[0].GetParameters().Length + " arguments");
        }
        var parameters = method.GetParameters();
        var values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            var type = parameters[i].ParameterType;
            // Enums are parsed by name, ignoring case. Any other type goes through
            // Convert.ChangeType with the invariant culture, so 1.5 becomes a float and true
            // becomes a bool; a word that won't convert throws and is reported as an error.
            values[i] = type.IsEnum
                ? System.Enum.Parse(type, arguments[i], true)
                : System.Convert.ChangeType(arguments[i], type, CultureInfo.InvariantCulture);
        }
        // Whatever the method throws comes back wrapped, and Execute unwraps it.
        method.Invoke(component, values);
    }

    private static bool IsStringMethod(MethodInfo method)
    {
        var parameters = method.GetParameters();
        return parameters.Length == 1 && parameters[0].ParameterType == typeof(string);
    }

    private static string Data(string name)
    {
        // The name is relative to Data/ in Resources, e.g. "Cars" reads Data/Cars.
        return Resources.Load<TextAsset>("Data/" + name).text;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Only the parent link is set; Label, Path and Show's labels walk this link.
        child.transform.parent = parent.transform;
        return child;
    }

    private void BuildScene(Scene scene)
    {
        // Valid because sceneNames came from SceneId in declaration order, so build index n is the
        // nth SceneId.
        var id = (SceneLoader.SceneId)scene.buildIndex;
        if (id == SceneLoader.SceneId.InitialScene)
        {
            // The managers are built only here; ManagersInitializer keeps their object through
            // later loads, so they are built once.
            BuildManagers();
        }
        else if (id == SceneLoader.SceneId.MainMenu)
        {
            var playButton = new GameObject("PlayButton").AddComponent<PlayButton>();
            // The Button sits on a child named Play, so "click Play" finds it by path.
            Child(playButton.gameObject, "Play").AddComponent<Button>();
        }
        else if (id >= SceneLoader.SceneId.Race01Docks && id <= SceneLoader.SceneId.Race12Mountain)
        {
            // The range assumes the race scenes are declared together in SceneId from Race01Docks
            // to Race12Mountain; each one gets the same objects, and a scene outside every branch
            // gets none.
            BuildRaceScene();
        }
    }

    /// <summary>
    /// The managers' object of the initial scene, with the player's data as the Inspector holds it.
    /// </summary>
    private void BuildManagers()
    {
        var managers = new GameObject("Managers");
        managers.AddComponent<ManagersInitializer>();
        managers.AddComponent<StateMachineManager>();
        managers.AddComponent<SceneLoader>();
        var playerData = managers.AddComponent<PlayerData>();
        // Filled from the array Start built before the scene load; GetModelById indexes it by
        // (int)ModelId.
        managers.AddComponent<CarIdToPrefabMap>().prefabs = carPrefabs;
        managers.AddComponent<RacerModelManager>();
        managers.AddComponent<ClipsManager>();
        managers.AddComponent<SocialPlatformManager>();
        // Runs after every component is added. JsonUtility overwrites only the fields the JSON
        // names; the others keep their values.
        JsonUtility.FromJsonOverwrite(Data("PlayerData"), playerData);
    }

    private static void BuildRaceScene()
    {
        var manager = new GameObject("IRDSManager");
        manager.AddComponent<IRDSManager>();
        Child(manager, "Camera").AddComponent<IRDSCarCamera>();
        new GameObject("IRDSPlaceCars").AddComponent<IRDSPlaceCars>();
        new GameObject("IRDSStatistics").AddComponent<IRDSStatistics>();
        new GameObject("IRDSLevelLoadVariables").AddComponent<IRDSLevelLoadVariables>();
        new GameObject("Speedo").AddComponent<IRDSUISpeedo>();
        new GameObject("Turbo").AddComponent<IRDSUITurbo>();
        var hud = new GameObject("Hud").AddComponent<HudController>();
        // The fill must come first, because buttonsHud and tiltHud are used on the next two lines.
        Engine.FillWidgets(hud);
        Label(hud.buttonsHud, "Steering buttons");
        Label(hud.tiltHud, "Tilt to steer");
        var countdown = new GameObject("Countdown").AddComponent<Countdown>();
        countdown.coundownText = countdown.GetComponent<Text>();
        Engine.FillWidgets(new GameObject("DriftCounter").AddComponent<DriftCounter>());
        new GameObject("Race").AddComponent<Race>();
    }

    /// <summary>
    /// One racing car prefab for each model, carrying the model's values from the game data.
    /// </summary>
    private static GameObject[] BuildCarPrefabs()
    {
        // Entry i of the Cars data becomes the prefab named after ModelId i, so the data must list
        // the cars in ModelId order.
        var cars = JsonUtility.FromJson<CarsData>(Data("Cars")).cars;
        var prefabs = new GameObject[cars.Length];
        for (int i = 0; i < cars.Length; i++)
        {
            var car = Engine.CreatePrefab(((CarModel.ModelId)i).ToString());
            car.AddComponent<IRDSCarControllerAI>();
            car.AddComponent<IRDSPlayerControls>();
            car.AddComponent<IRDSCarControllInput>();
            car.AddComponent<IRDSNavigateTWaypoints>();
            car.AddComponent<EngineSoundsBasedOnVelocity>();
            var drivetrain = car.AddComponent<IRDSDrivetrain>();
            // Only these four values come from the data; CarStatisticsCalculator reads the same
            // four and Upgrader multiplies them.
            drivetrain.maxPower = cars[i].maxPower;
            drivetrain.maxSpeed = cars[i].maxSpeed;
            var wheel = car.AddComponent<IRDSWheel>();
            wheel.grip = cars[i].grip;
            wheel.suspensionStiffness = cars[i].suspensionStiffness;
            prefabs[i] = car;
        }
        return prefabs;
    }

    /// <summary>
    /// Shape of the Cars JSON: one object holding a cars array, because JsonUtility cannot read a
    /// bare top-level array.
    /// </summary>
    [System.Serializable]
    private class CarsData
    {
        public CarValues[] cars;
    }

    /// <summary>
    /// JsonUtility binds by field name, so these names must match the JSON keys; a missing key
    /// leaves 0.
    /// </summary>
    [System.Serializable]
    private class CarValues
    {
        public float maxPower;
        public float maxSpeed;
        public float grip;
        public float suspensionStiffness;
    }

    /// <summary>
    /// Every state's screen, as its UI prefab would hold it.
    /// </summary>
    private static void BuildScreens()
    {
        // A screen without a build gets only its connector and the widgets that FillWidgets adds
        // for the connector's fields.
        Screen<InitialStateConnector>();
        Screen<MainMenuStateConnector>();
        Screen<RaceStateConnector>();
        Screen<ControlsScreenStateConnector>();
        Screen<AdWindowStateConnector>();
        Screen<TournamentRewardsStateConnector>();
        Screen<RateUsStateConnector>(BackButton);
        Screen<CarSelectionStateConnector>(root =>
        {
            var connector = root.GetComponent<CarSelectionStateConnector>();
            root.AddComponent<CarSelection>();
            // The display holds an amount Text child, so show prints it as cash/amount.
            connector.cash = Cash(root);
            connector.overlay = Child(root, "overlay").AddComponent<Image>();
            // The overlay's label reads "Not owned", so show lists that text while the overlay is
            // active.
            Label(connector.overlay.gameObject, "Not owned");
            connector.buyCarButton = Child(root, "buyCarButton").AddComponent<Button>();
            connector.buyButtonText = Child(connector.buyCarButton.gameObject, "buyButtonText").AddComponent<Text>();
        });
        Screen<TrackSelectionStateConnector>(root =>
        {
            var chooser = root.AddComponent<TrackChooser>();
            // The card prefabs are assigned after the overwrite, so the data cannot replace them.
            JsonUtility.FromJsonOverwrite(Data("TrackChooser"), chooser);
            chooser.trackPrefab = Card<TrackDisplay>("TrackCard");
            chooser.championshipPrefab = Card<ChampionshipDisplay>("ChampionshipCard");
            chooser.championshipPrefab.AddComponent<Button>();
            var championship = chooser.championshipPrefab.GetComponent<ChampionshipDisplay>();
            // Moved under starsPanel, so hiding the panel hides this text too, and show labels it
            // with the panel's name.
            championship.requiredStarsText.transform.parent = championship.starsPanel.transform;
        });
        Screen<ChampionshipStateConnector>(root =>
        {
            root.AddComponent<ChampionshipScreen>();
            var summary = Child(root, "summary").AddComponent<ChampionshipRanking>();
            summary.rowPrefab = Prefab<RankingRow>("RankingRow");
            Engine.FillWidgets(summary);
            // The connector points at the same ChampionshipRanking that was filled above.
            root.GetComponent<ChampionshipStateConnector>().summary = summary;
        });
        Screen<UpgradeStateConnector>(root =>
        {
            var connector = root.GetComponent<UpgradeStateConnector>();
            connector.upgradeCenter = root.AddComponent<UpgradeCenter>();
            connector.cash = Cash(root);
            BackButton(root);
        });
        Screen<OptionsStateConnector>(root =>
        {
            var connector = root.GetComponent<OptionsStateConnector>();
            root.AddComponent<Options>();
            BackButton(root);
            // The toggles must exist before they are grouped, so the fill comes first. tilt and
            // buttons share one group and the three camera views another, so at most one toggle in
            // each set is on.
            Engine.FillWidgets(connector);
            connector.tilt.group = connector.controlsGroup;
            connector.buttons.group = connector.controlsGroup;
            connector.behindFar.group = connector.cameraGroup;
            connector.behindNear.group = connector.cameraGroup;
            connector.front.group = connector.cameraGroup;
            // The dialog starts hidden; while its object is inactive, its Texts and Toggles drop
            // out of show and its buttons out of click.
            connector.enterNameDialog.gameObject.SetActive(false);
        });
        Screen<RaceOverStateConnector>(root =>
        {
            var connector = root.GetComponent<RaceOverStateConnector>();
            root.AddComponent<RaceSummary>();
            connector.ScorePanel = Child(root, "ScorePanel");
            connector.score = Child(connector.ScorePanel, "score").AddComponent<Text>();
            connector.CashPanel = Child(root, "CashPanel");
            connector.cashLabel = Child(connector.CashPanel, "cashLabel").AddComponent<Text>();
            connector.getMoreButton = Child(connector.CashPanel, "getMoreButton").AddComponent<Button>();
            // Filled after the panels and their children are assigned here, so those fields keep
            // the objects built above.
            Engine.FillWidgets(connector);
            connector.newBestLap.text = "New best lap!";
            connector.newBestTime.text = "New best time!";
        });
    }

    /// <summary>
    /// A screen's prefab: its connector, what the build adds, and the widgets that their fields name.
    /// </summary>
    private static void Screen<T>(System.Action<GameObject> build = null) where T : UIConnector
    {
        // The prefab's name is the connector's class name without "StateConnector", e.g.
        // OptionsStateConnector gives Options.
        var root = Engine.CreatePrefab(typeof(T).Name.Replace("StateConnector", ""));
        root.AddComponent<T>();
        if (build != null)
        {
            build(root);
        }
        // Every MonoBehaviour on the root is filled, including those the build added, so the build
        // must add its components before this loop.
        foreach (var component in root.GetComponents<MonoBehaviour>())
        {
            Engine.FillWidgets(component);
        }
        // The key is UI/ plus the full connector name, which is the key BaseUIState loads by.
        Resources.Add("UI/" + typeof(T).Name, root);
    }

    private static T Prefab<T>(string name) where T : MonoBehaviour
    {
        var component = Engine.CreatePrefab(name).AddComponent<T>();
        Engine.FillWidgets(component);
        return component;
    }

    /// <summary>
    /// A track card, whose lock overlay reads Locked.
    /// </summary>
    private static GameObject Card<T>(string name) where T : AbstractTrackDisplay
    {
        var card = Prefab<T>(name);
        // lockedOverlay is filled by Prefab's FillWidgets, so it exists by the time the label is
        // hung on it.
        Label(card.lockedOverlay.gameObject, "Locked");
        return card.gameObject;
    }

    private static void Label(GameObject parent, string text)
    {
        // Every label is a child named "label", so show prints it as PARENT/label.
        Child(parent, "label").AddComponent<Text>().text = text;
    }

    private static CashDisplay Cash(GameObject root)
    {
        var cash = Child(root, "cash").AddComponent<CashDisplay>();
        Child(cash.gameObject, "amount").AddComponent<Text>();
        return cash;
    }

    /// <summary>
    /// The way back for a screen that has no other.
    /// </summary>
    private static void BackButton(GameObject root)
    {
        var back = Child(root, "backButton");
        back.AddComponent<Button>();
        // OptionsBackButton sits on the Button's own object, and the object is named backButton,
        // so "click backButton" finds it.
        back.AddComponent<OptionsBackButton>();
    }
}
