/*
 * Turns typed text lines into calls on Host: frame steps, pointer and key input, application
 * messages, button clicks, and reflective calls and reads on scene components. Start must run
 * first, since it sets Host's data path and scene loader and builds the scene. Run splits a line
 * on whitespace and dispatches on its first word. Any exception becomes one error line, so a bad
 * line never stops the loop. FindType, FindComponent and FindPath resolve the names that call,
 * click, show and print use, and Format renders values with invariant culture.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The typed commands of the start program (README.md): wait, call, click, touch, drag, release, key,
// pause, resume, show, print, add, quit. Tests drive the game through the same class.
public class Commands
{
    /// <summary>
    /// One frame at 60 frames a second; Wait and every input command advance Host in steps of this
    /// length.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    /// <summary>
    /// Every result and error line goes to this writer.
    /// </summary>
    private readonly TextWriter _out;

    public Commands(TextWriter output)
    {
        _out = output;
    }

    // Points persistentDataPath at the data folder and builds the scene; SceneManager.LoadScene builds it again.
    public void Start(string dataPath)
    {
        Directory.CreateDirectory(dataPath);
        Host.PersistentDataPath = dataPath;
        // The loader ignores the scene name it is given: any load clears Host and builds this same
        // scene again.
        Host.SceneLoader = _ =>
        {
            Host.Clear();
            SceneBuilder.Build();
        };
        SceneBuilder.Build();
    }

    public void Wait(float seconds)
    {
        // Seconds are rounded to whole frames, with at least one. For example, 0.5 s gives 0.5 /
        // (1/60) = 30 frames, and 0.001 s rounds to 0 and is raised to 1.
        int frames = Mathf.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames; i++) Host.Step(FrameTime);
    }

    // The player leaves the game: the phone pauses the app, then quits it.
    public void Quit()
    {
        // Pause comes before quit, in the order a phone sends them, so anything done on pause runs
        // before the quit message.
        Host.SendMessageToAll("OnApplicationPause", true);
        Host.SendMessageToAll("OnApplicationQuit");
    }

    // Runs one command line; false on quit. A wrong command is reported on one line.
    public bool Run(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty
        // pieces, so "wait   2" gives exactly two parts.
        var parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing and keep the read loop going.
        if (parts.Length == 0 || parts[0].StartsWith("#")) return true;
        try
        {
            switch (parts[0])
            {
                // Returning false ends the caller's loop; Program then calls Quit.
                case "quit": return false;
                // Invariant culture makes "0.5" parse the same on any machine. A missing argument
                // throws IndexOutOfRangeException, which the catch below reports.
                case "wait": Wait(float.Parse(parts[1], CultureInfo.InvariantCulture)); break;
                case "call": Call(parts[1], parts.Skip(2).ToArray()); break;
                // click and show take the whole rest of the line, so object names with spaces
                // reach FindPath intact.
                case "click": Click(Rest(line)); break;
                // touch and drag take world coordinates, which are turned into screen coordinates
                // through the main camera. Each input command then steps one frame so scripts see
                // the input in their update.
                case "touch": Host.PointerDown(ToScreen(parts[1], parts[2])); Host.Step(FrameTime); break;
                case "drag": Host.PointerMove(ToScreen(parts[1], parts[2])); Host.Step(FrameTime); break;
                case "release": Host.PointerUp(); Host.Step(FrameTime); break;
                // Key names are parsed ignoring case, so "space" gives KeyCode.Space.
                case "key": Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true)); Host.Step(FrameTime); break;
                case "pause": Host.SendMessageToAll("OnApplicationPause", true); Host.Step(FrameTime); break;
                case "resume": Host.SendMessageToAll("OnApplicationPause", false); Host.Step(FrameTime); break;
                case "show": Show(Rest(line)); break;
                case "print": _out.WriteLine(parts[1] + " = " + Format(Read(parts[1]))); break;
                case "add": Add(parts[1]); break;
                default: _out.WriteLine("error: unknown command '" + parts[0] + "'"); break;
            }
        }
        catch (Exception e)
        {
            // Reflective Invoke wraps the exception a called method throws. Unwrapping it reports
            // the game's own exception type and message.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // For example: "error: wait x: FormatException: ..." on one line.
            _out.WriteLine("error: " + line.Trim() + ": " + e.GetType().Name + ": " + e.Message);
        }
        return true;
    }

    private static string Rest(string line)
    {
        var trimmed = line.Trim();
        int space = trimmed.IndexOf(' ');
        // A command word with nothing after it has no space in the trimmed line, so it has no
        // path.
        if (space < 0) throw new ArgumentException("a path is needed");
        return trimmed.Substring(space + 1).Trim();
    }

    private static Vector3 ToScreen(string x, string y)
    {
        // z stays 0, on the plane of the 2D scene.
        var world = new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);
        return Camera.main.WorldToScreenPoint(world);
    }

    public static Type FindType(string name)
    {
        // Searches both the game's assembly (the one holding GameData) and this program's.
        var assemblies = new[] { typeof(GameData).Assembly, typeof(Commands).Assembly };
        var types = assemblies.SelectMany(a => a.GetTypes()).ToList();
        // An exact full name wins over a short name, so a namespaced type can be named precisely
        // when two short names clash. Otherwise the first match in assembly order is used.
        var type = types.FirstOrDefault(t => t.FullName == name) ?? types.FirstOrDefault(t => t.Name == name);
        if (type == null) throw new ArgumentException("unknown type " + name);
        return type;
    }

    // The scene's component of that type: an active one first, else an inactive one.
    public static Component FindComponent(Type type)
    {
        // The first active match is returned at once; the first inactive one is kept as a
        // fallback. The result is null when no object has the component.
        Component inactive = null;
        foreach (var go in Host.SceneObjects)
        {
            var c = go.GetComponent(type);
            if (c == null) continue;
            if (go.activeInHierarchy) return c;
            if (inactive == null) inactive = c;
        }
        return inactive;
    }

    // A path of object names from a root; "Name#2" is the second child of that name (copies share a name).
    public static GameObject FindPath(string path)
    {
        Transform current = null;
        foreach (var segment in path.Split('/'))
        {
            // Only a '#' after the first character counts. "Enemy#2" gives name "Enemy" and nth 2,
            // while "#3" is looked up as a name as it stands.
            int hash = segment.LastIndexOf('#');
            string name = hash > 0 ? segment.Substring(0, hash) : segment;
            int nth = hash > 0 ? int.Parse(segment.Substring(hash + 1)) : 1;
            // The first segment is looked up among root objects, and each later segment among the
            // direct children of the previous match.
            var candidates = current == null
                ? Host.SceneObjects.Where(g => g.transform.parent == null).Select(g => g.transform)
                : Enumerable.Range(0, current.childCount).Select(current.GetChild);
            // Skip(nth - 1) picks the nth object of that name. For an nth of 0 or less, nothing is
            // skipped and the first one is taken.
            current = candidates.Where(t => t.name == name).Skip(nth - 1).FirstOrDefault();
            if (current == null) throw new ArgumentException("no object at " + path);
        }
        return current.gameObject;
    }

    // A wired button: a public instance method of the scene's component of that type, no property accessor.
    private void Call(string target, string[] args)
    {
        // The last dot splits type from method: "Sydelio.Foo.Bar" gives type "Sydelio.Foo" and
        // method "Bar". With no dot, Substring(0, -1) throws, and Run reports it.
        int dot = target.LastIndexOf('.');
        var type = FindType(target.Substring(0, dot));
        string name = target.Substring(dot + 1);
        // The name must match, and IsSpecialName drops property accessors and operators. The
        // method must have at least as many parameters as arguments given, and every parameter
        // past them must have a default.
        var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == name && !m.IsSpecialName && m.GetParameters().Length >= args.Length &&
                        m.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue)).ToList();
        // A refusal is a normal output line, not an exception.
        if (methods.Count == 0 || !typeof(Component).IsAssignableFrom(type))
        {
            _out.WriteLine("call " + target + ": refused (only a public instance method of a component in the scene, as a button calls it)");
            return;
        }
        var self = FindComponent(type);
        if (self == null) throw new ArgumentException("no " + type.Name + " in the scene");
        Exception last = null;
        // Overloads are tried fewest parameters first. Only the first whose arguments all convert
        // is invoked, and only once.
        foreach (var method in methods.OrderBy(m => m.GetParameters().Length))
        {
            object[] values;
            try { values = Convert(method.GetParameters(), args); }
            catch (Exception e) { last = e; continue; }
            var result = method.Invoke(self, values);
            // An IEnumerator result is started as a coroutine on that component instead of being
            // printed. Any other non-void result is printed as "target -> value".
            if (result is IEnumerator routine && self is MonoBehaviour mb) mb.StartCoroutine(routine);
            else if (method.ReturnType != typeof(void)) _out.WriteLine(target + " -> " + Format(result));
            return;
        }
        // This is reached only when every candidate failed to convert, so last holds the final
        // conversion error.
        throw last;
    }

    private static object[] Convert(ParameterInfo[] parameters, string[] args)
    {
        var values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            // A missing trailing argument takes the parameter's declared default.
            if (i >= args.Length) { values[i] = parameters[i].DefaultValue; continue; }
            var t = parameters[i].ParameterType;
            string a = args[i];
            // Strings pass as they are, enums parse ignoring case, and bools use bool.Parse. Other
            // primitives and decimal use invariant ChangeType. "null" works only for reference
            // types. Anything else throws, which sends Call on to the next overload.
            if (t == typeof(string)) values[i] = a;
            else if (t.IsEnum) values[i] = Enum.Parse(t, a, true);
            else if (t == typeof(bool)) values[i] = bool.Parse(a);
            else if (t.IsPrimitive || t == typeof(decimal)) values[i] = System.Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
            else if (a == "null" && !t.IsValueType) values[i] = null;
            else throw new ArgumentException("cannot pass '" + a + "' as " + t.Name);
        }
        return values;
    }

    private void Click(string path)
    {
        var go = FindPath(path);
        var button = go.GetComponent<Button>();
        if (button == null) throw new ArgumentException("no Button at " + path);
        // A player can only tap a button that is shown and interactable.
        if (!go.activeInHierarchy || !button.interactable)
        {
            // An inactive object is reported as hidden even when its button is also not
            // interactable.
            _out.WriteLine("click " + path + ": the button is " + (go.activeInHierarchy ? "not interactable" : "hidden"));
            return;
        }
        // Invoke runs the listeners at once, with no frame stepped.
        button.onClick.Invoke();
    }

    private void Show(string path)
    {
        var go = FindPath(path);
        _out.WriteLine(path + ": " + (go.activeInHierarchy ? "active" : "inactive"));
        // The true argument includes texts under inactive objects, and each of them is marked.
        foreach (var text in go.GetComponentsInChildren<Text>(true))
        {
            string rel = RelativePath(go.transform, text.transform);
            _out.WriteLine("  " + rel + (text.gameObject.activeInHierarchy ? "" : " (inactive)") + ": " + text.text);
        }
    }

    private static string RelativePath(Transform root, Transform t)
    {
        string path = t.name;
        // Climbs from the text up to the level just under root. A text at Page/Panel/Label shown
        // from Page gives "Panel/Label"; a text on root itself gives root's own name.
        while (t != root && t.parent != null && t.parent != root)
        {
            t = t.parent;
            path = t.name + "/" + path;
        }
        return path;
    }

    // Type.Member[.Member...]: a static member of the type, else a member of the scene's component of that
    // type. A member may be indexed: Ships[0].
    public static object Read(string expression)
    {
        // The first name is a type; each later name is a member read from the value so far.
        var names = expression.Split('.');
        var type = FindType(names[0]);
        object value = null;
        Type current = type;
        for (int i = 1; i < names.Length; i++)
        {
            string name = names[i];
            int index = -1;
            int bracket = name.IndexOf('[');
            if (bracket >= 0)
            {
                // "Ships[0]" gives index 0 and member name "Ships".
                index = int.Parse(name.Substring(bracket + 1, name.IndexOf(']') - bracket - 1));
                name = name.Substring(0, bracket);
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            // Fields are looked up before properties, including non-public and inherited static
            // ones.
            MemberInfo member = (MemberInfo)current.GetField(name, flags) ?? current.GetProperty(name, flags);
            if (member == null) throw new ArgumentException("no member " + name + " on " + current.Name);
            bool isStatic = member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetGetMethod(true).IsStatic;
            // When the first member is an instance member, the instance is the scene's component
            // of that type.
            if (i == 1 && !isStatic)
            {
                value = FindComponent(type);
                if (value == null) throw new ArgumentException("no " + type.Name + " in the scene");
            }
            else if (value == null && !isStatic)
            {
                // The message names the chain read so far, such as "GameData.Instance is null".
                throw new NullReferenceException(string.Join(".", names.Take(i)) + " is null");
            }
            value = member is FieldInfo field ? field.GetValue(isStatic ? null : value) : ((PropertyInfo)member).GetValue(isStatic ? null : value);
            // The cast to IList covers arrays and List<T>.
            if (index >= 0) value = ((IList)value)[index];
            // The next lookup uses the runtime type, so members of a derived type are found. When
            // the value is null, the declared type is used, so a following static member still
            // resolves.
            current = value != null ? value.GetType() : (member is FieldInfo fi ? fi.FieldType : ((PropertyInfo)member).PropertyType);
        }
        return value;
    }

    public static string Format(object value)
    {
        // A destroyed Unity object is false through its bool conversion, so it prints "null".
        if (value == null || (value is UnityEngine.Object o && !o)) return "null";
        if (value is string s) return s;
        // Numbers use invariant culture: 0.5f prints "0.5".
        if (value is IFormattable formattable) return formattable.ToString(null, CultureInfo.InvariantCulture);
        // Strings were handled above, so they are not printed as lists of characters.
        if (value is IEnumerable list)
        {
            var items = list.Cast<object>().Select(Format).ToList();
            return "[" + string.Join(", ", items) + "]";
        }
        if (value is UnityEngine.Object uo) return uo.name;
        var type = value.GetType();
        // A Serializable class prints as JsonUtility JSON of its fields.
        if (type.IsClass && type.GetCustomAttribute<SerializableAttribute>() != null) return JsonUtility.ToJson(value);
        return value.ToString();
    }

    private void Add(string typeName)
    {
        var type = FindType(typeName);
        // The object is named after the type, and it is made outside any scene build.
        var go = new GameObject(type.Name);
        go.AddComponent(type);
        _out.WriteLine("added " + type.Name);
    }
}
