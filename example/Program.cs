// The game's start, doing Unity's part: it loads the scene, then reads a player's commands from
// standard input, one a line, and runs one frame after each. The README lists the commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The key under which Load registers BuildScene and the name LoadScene is called with; because
    /// both use this one constant, the builder lookup in SceneManager always finds the entry.
    /// </summary>
    public const string sceneName = "Game";

    public static void Main()
    {
        // Builds the scene and runs its first frame before any command is read, so every script on
        // an active object has had Start by then.
        Load();
        string line;
        // Reads until end of input, where ReadLine gives null. Each line becomes one Run call, and
        // a blank line still runs one frame.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Registers the scene, loads it and runs its first frame.</summary>
    public static void Load()
    {
        // Registers the builder instead of building here: LoadScene clears every object not marked
        // kept, then looks this name up and calls it, so any later LoadScene of the same name
        // rebuilds the scene the same way.
        Engine.scenes[sceneName] = BuildScene;
        SceneManager.LoadScene(sceneName);
        // Without this frame, no Start would run until the first command's frame.
        Engine.Frame();
    }

    /// <summary>An object for each script, its public fields wired as the scene sets them.</summary>
    static void BuildScene()
    {
        // Place gives each script its own active object, registered with the engine so frames
        // reach it; these names are the ones show lists.
        var ads = Place<GoogleMobileAdsDemoScript>("adsDemo");
        var manager = Place<gameManagerMt>("gameM");
        var player = Place<jumpP>("player");
        player.gameObject.tag = "Player";
        var body = player.gameObject.AddComponent<Rigidbody2D>();
        // Kept kinematic here; jumpP.Update clears the flag once tapToPlay is set, which is when
        // physics takes over.
        body.isKinematic = true;
        ads.gameManagerMt = manager;
        manager.adsDemo = ads.gameObject;
        manager.gameM = manager.gameObject;
        // The same object serves as both pjOpen and player.
        manager.pjOpen = manager.player = player.gameObject;
        manager.pjRig = body;
        manager.startPos = New("startPos", true);
        manager.startPos.transform.position = new Vector3(-2, 1, 0);
        manager.mountDiamondsToBuy = 100;
        Place<groundDetected>("groundDetector");
        Place<detectingHole>("holeDetector");
        // newGround and, below, diamondUp are made with new GameObject, so they stay out of
        // Engine.objects: no frame runs them and show does not list them, while Instantiate adds
        // its copies to the list.
        Place<detectorHoleLarge>("largeHoleDetector").newGround = new GameObject("newGround");
        Place<DetectLongHoleCorner>("cornerDetector");
        var same = Place<detectedSameA>("heightFollower");
        same.speedT = 0.4f;
        Place<detectSideP>("side").transform.position = new Vector3(3, 1, 0);
        Place<dimondCount>("diamondPickup").diamondUp = new GameObject("diamondUp");
        var platform = Place<fall>("platform");
        platform.rb1 = platform.gameObject.AddComponent<Rigidbody2D>();
        platform.rb1.isKinematic = true;
        Place<instantial>("instantial");
        // The list is taken before wiring because Wire adds to Engine.objects, which would break a
        // live enumeration; the objects Wire adds are therefore not wired themselves. Only the
        // first script of each object is wired, and objects without one, such as startPos, are
        // skipped.
        foreach (var script in Engine.objects.Select(o => o.GetComponent<MonoBehaviour>()).Where(s => s != null).ToList())
        {
            Wire(script);
        }
        // These lines come after Wire because blockLow and blockHigh are Transforms that Wire
        // creates; before it they are still null.
        same.blockLow.position = new Vector3(0, -1, 0);
        same.blockHigh.position = new Vector3(0, 1, 0);
    }

    /// <summary>
    /// Every placed object is active and registered, so its script gets Start on the next frame.
    /// </summary>
    static T Place<T>(string name) where T : MonoBehaviour, new() => New(name, true).AddComponent<T>();

    static GameObject New(string name, bool active)
    {
        var obj = new GameObject(name);
        // An inactive object stays in Engine.objects but gets neither Start nor Update, and show
        // leaves it out of the active list.
        obj.SetActive(active);
        Engine.objects.Add(obj);
        return obj;
    }

    /// <summary>
    /// Gives each unset field an object of its name: a panel starts hidden until the game shows it,
    /// a component gets an active object of its own.
    /// </summary>
    static void Wire(MonoBehaviour script)
    {
        // GetFields() with no flags returns public fields only. Value-type fields are never null,
        // so only unset reference fields of the instance are filled, and a field BuildScene set
        // beforehand is left alone.
        foreach (var field in script.GetType().GetFields().Where(f => !f.IsStatic && f.GetValue(script) == null))
        {
            // The object takes the field's name. For a GameObject field it starts inactive: a
            // field named retry gives a hidden object retry until the game activates it.
            var obj = New(field.Name, field.FieldType != typeof(GameObject));
            // AddComponent is generic, so for a type known only at run time it is closed over the
            // field's type by reflection. A Transform field instead takes the new object's own
            // transform, which every GameObject already has.
            field.SetValue(script, field.FieldType == typeof(GameObject) ? obj
                : field.FieldType == typeof(Transform) ? obj.transform
                : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType).Invoke(obj, null));
        }
    }

    /// <summary>Runs one command, then one frame; a command that can't run prints one line why.</summary>
    public static void Run(string command)
    {
        // RemoveEmptyEntries lets extra spaces pass. A blank line gives no words, so
        // FirstOrDefault is null and only the frame below runs.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Any exception lands in the catch, including a missing word (index out of range) or a
        // value that does not parse. The command then prints one line and returns before its
        // frame, so a failed command does not advance time.
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    var method = words[1].Split('.');
                    // Only public methods without parameters count. The check comes first because
                    // SendMessage would also reach a private method, or else just log that there
                    // is no receiver.
                    if (Script(method[0]).GetMethod(method[1], Type.EmptyTypes) == null)
                    {
                        throw new ArgumentException("no public method " + words[1]);
                    }
                    // The message goes to the object of the latest script of that type, and every
                    // script on that object with a method of that name receives it.
                    Find(Script(method[0])).gameObject.SendMessage(method[1]);
                    break;
                case "press":
                case "release":
                    // Only the touch state changes. GetMouseButtonDown is true just in the frame
                    // that follows a press; GetMouseButton stays true for as long as the touch is
                    // held.
                    Engine.Touch(words[0] == "press");
                    break;
                case "set":
                    var name = words[1].Split('.');
                    // Static fields are found too, and they need no instance: Find is called only
                    // for instance fields.
                    var field = Script(name[0]).GetField(name[1], BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                        ?? throw new ArgumentException("no public field " + words[1]);
                    // ChangeType with the invariant culture turns the word into the field's type:
                    // true becomes a bool, -5 an int, and 0.4 a float read with a dot in any
                    // locale.
                    field.SetValue(field.IsStatic ? null : Find(Script(name[0])), Convert.ChangeType(words[2], field.FieldType, CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    // Seconds become frames of Time.deltaTime (0.1). For wait 0.3, the bound
                    // rounds to 3, the loop runs frames 1 and 2, and the frame after the switch
                    // makes the third. wait 0.1 runs only that last frame.
                    for (int i = 1; i < Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); i++)
                    {
                        Engine.Frame();
                    }
                    break;
                case "show":
                    Show(words.ElementAtOrDefault(1));
                    break;
                // Any other first word, with exactly three words in all, is read as a contact
                // message: message name, script, and the tag of the object met, as in
                // OnTriggerEnter2D dimondCount Player. The named commands are matched first by the
                // cases above.
                case var message when words.Length == 3:
                    // The other object is not added to Engine.objects, so it never gets frames;
                    // its name and tag are both the given word.
                    var other = new GameObject(words[2]) { tag = words[2] };
                    // A collision message gets a Collision2D pointing at the other object; a
                    // trigger message gets a Collider2D on that object.
                    object contact = message.StartsWith("OnCollision") ? new Collision2D { gameObject = other } : other.AddComponent<Collider2D>();
                    Find(Script(words[1])).gameObject.SendMessage(message, contact);
                    break;
                // Null only when the line had no words.
                case null:
                    break;
                default:
                    throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot run '" + command + "': " + e.Message);
            return;
        }
        // Reached only when the command succeeded.
        Engine.Frame();
    }

    /// <summary>
    /// Looks the class up by name in the assembly holding gameManagerMt, so an unknown name fails
    /// with a one-line message instead of a null.
    /// </summary>
    static Type Script(string name) => typeof(gameManagerMt).Assembly.GetType(name) ?? throw new ArgumentException("no script " + name);

    /// <summary>The scene's script of that class: the latest loaded, where objects kept from earlier loads hold one too.</summary>
    static MonoBehaviour Find(Type type) =>
        Engine.objects.Select(o => o.GetComponent<MonoBehaviour>()).LastOrDefault(s => s?.GetType() == type)
        ?? throw new ArgumentException("no " + type.Name + " in the scene");

    static void Show(string script)
    {
        if (script != null)
        {
            var found = Find(Script(script));
            // DeclaredOnly leaves out inherited fields such as name. For a static field, GetValue
            // ignores the instance, and a null value is written as null.
            Console.WriteLine(string.Join(", ", found.GetType().GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Select(f => f.Name + "=" + (f.GetValue(found) ?? "null")))
                + ", position=" + found.transform.position + ", angles=" + found.transform.localEulerAngles);
            return;
        }
        // Objects sharing a name are counted, so four active copies of newGround print as
        // newGround(Clone) x4.
        var active = Engine.objects.Where(o => o.activeSelf).GroupBy(o => o.name).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
        Console.WriteLine("active: " + string.Join(", ", active));
        // Texts on inactive objects are listed too, since this line does not filter on activeSelf.
        var texts = Engine.objects.Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => t.name + "=" + t.text);
        Console.WriteLine("texts: " + string.Join(", ", texts));
    }
}
