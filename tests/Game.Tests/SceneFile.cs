using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    // The engine's part of a battle written as text (tests/Game.Tests/Data/battle/BattleObjects.txt), as a scene file and the
    // prefabs it uses would hold it. A section starts with "@scene <name> ..." (built when the engine loads a scene of one of its names),
    // "@resource <path>" (what Resources.Load(path) gives), "@prefab <path>" (the static-resource bundle Resmanager.Load
    // reads) or "@resource+prefab <path>" (both). Each line of a section is "<path from a root>" (the object and its parents), or "<path>: <Component> ..."
    // (its components; "-off" leaves it inactive), or "<path>: <Component>.<field> = <value>" (a serialized field: a
    // number, text, enum, "x y z" vector, or the path of an object of the section, "|" between the items of an array).
    // "Animation.clips = <name>:<length>|..." gives a model its clips.
    // "{1-5}" in a line repeats it for 1 to 5 (in a value: the list of the five).
    // A prefab section without lines is a plain object (an effect without parts the code reads).
    // A scene's objects are built asleep and woken root by root in the file's order once all are set, as the engine
    // wakes a loaded scene.
    internal static class SceneFile
    {
        class Section
        {
            public string Kind, Name;
            public List<string> Lines = new List<string>();
        }

        static List<Section> Read(string file)
        {
            List<Section> sections = new List<Section>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line.StartsWith("@"))
                {
                    int space = line.IndexOf(' ');
                    sections.Add(new Section { Kind = line.Substring(1, space - 1), Name = line.Substring(space + 1).Trim() });
                }
                else
                    sections[sections.Count - 1].Lines.AddRange(Expand(line));
            }
            return sections;
        }

        // "{1-5}" repeats a line for 1 to 5, or (after "=") makes the list of the five values
        static IEnumerable<string> Expand(string line)
        {
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(line, @"\{(\d+)-(\d+)\}");
            if (!m.Success) return new[] { line };
            int from = int.Parse(m.Groups[1].Value), to = int.Parse(m.Groups[2].Value);
            List<string> each = new List<string>();
            for (int i = from; i <= to; i++)
                each.Add(line.Replace(m.Value, i.ToString()));
            int eq = line.IndexOf(" = ");
            if (eq >= 0 && m.Index > eq)
                return new[] { line.Substring(0, eq + 3) + string.Join("|", each.ConvertAll(l => l.Substring(eq + 3))) };
            return each;
        }

        /// <summary>Puts every prefab of the file where the engine holds it.</summary>
        public static void PutAssets(string file)
        {
            foreach (Section s in Read(file))
            {
                if (s.Kind == "scene") continue;
                if (s.Lines.Count == 0) s.Lines.Add(s.Name.Substring(s.Name.LastIndexOf('/') + 1));
                GameObject root = Build(s)[0];
                if (s.Kind.Contains("resource"))
                    FrameLoop.PutResource(s.Name, root);
                if (s.Kind.Contains("prefab"))
                    FrameLoop.PutAsset(ManagerCS.instance.Asset_Datas[(int)ASSET_TYPE.STATICRESOURCE_ASSET], root.name, root);
                root.SetActive(true);
            }
        }

        /// <summary>Builds the file's scene of that name (none: nothing) and wakes it.</summary>
        public static void LoadScene(string file, string sceneName)
        {
            foreach (Section s in Read(file))
                if (s.Kind == "scene" && Array.IndexOf(s.Name.Split(' '), sceneName) >= 0)
                    foreach (GameObject root in Build(s))
                        root.SetActive(true);
        }

        static List<GameObject> Build(Section s)
        {
            List<GameObject> roots = new List<GameObject>();
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            List<KeyValuePair<GameObject, string>> fields = new List<KeyValuePair<GameObject, string>>();
            foreach (string line in s.Lines)
            {
                int colon = line.IndexOf(": ");
                string path = colon < 0 ? line : line.Substring(0, colon);
                GameObject go = Make(path, made, roots);
                if (colon < 0) continue;
                string spec = line.Substring(colon + 2).Trim();
                if (spec.Contains("="))
                {
                    fields.Add(new KeyValuePair<GameObject, string>(go, spec));
                    continue;
                }
                foreach (string name in spec.Split(' '))
                {
                    if (name == "-off") go.SetActive(false);
                    else if (name.Length > 0 && go.GetComponent(FindType(name)) == null) go.AddComponent(FindType(name));
                }
            }
            foreach (KeyValuePair<GameObject, string> f in fields)
                SetField(f.Key, f.Value, made);
            return roots;
        }

        static GameObject Make(string path, Dictionary<string, GameObject> made, List<GameObject> roots)
        {
            GameObject go;
            if (made.TryGetValue(path, out go)) return go;
            int slash = path.LastIndexOf('/');
            go = new GameObject(path.Substring(slash + 1));
            if (slash < 0)
            {
                go.SetActive(false);
                roots.Add(go);
            }
            else
                go.transform.parent = Make(path.Substring(0, slash), made, roots).transform;
            made[path] = go;
            return go;
        }

        static void SetField(GameObject go, string spec, Dictionary<string, GameObject> made)
        {
            int eq = spec.IndexOf('=');
            string target = spec.Substring(0, eq).Trim();
            string value = spec.Substring(eq + 1).Trim();
            int dot = target.IndexOf('.');
            object owner = target.StartsWith("GameObject.") ? (object)go : go.GetComponent(FindType(target.Substring(0, dot)));
            string[] members = target.Substring(dot + 1).Split('.');
            for (int i = 0; i < members.Length - 1; i++)
                owner = Member(owner, members[i]).Get(owner);
            if (owner is Animation && members[0] == "clips")
            {
                // the model's clips: "name:length|..."
                foreach (string clip in value.Split('|'))
                {
                    string[] nameLength = clip.Split(':');
                    AnimationClip c = new AnimationClip();
                    c.length = float.Parse(nameLength[1], System.Globalization.CultureInfo.InvariantCulture);
                    ((Animation)owner).AddClip(c, nameLength[0].Trim());
                }
                return;
            }
            Accessor m = Member(owner, members[members.Length - 1]);
            m.Set(owner, Parse(m.Type, value, made));
        }

        // a field, a property, or (a number) an item of a list or array
        static Accessor Member(object owner, string name)
        {
            int index;
            if (int.TryParse(name, out index))
            {
                IList list = (IList)owner;
                Type t = owner.GetType();
                return new Accessor { Type = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0], Get = o => ((IList)o)[index], Set = (o, v) => ((IList)o)[index] = v };
            }
            return NamedMember(owner, name);
        }

        class Accessor
        {
            public Type Type;
            public Func<object, object> Get;
            public Action<object, object> Set;
        }

        static Accessor NamedMember(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, flags);
                if (f != null) return new Accessor { Type = f.FieldType, Get = f.GetValue, Set = f.SetValue };
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null) return new Accessor { Type = p.PropertyType, Get = p.GetValue, Set = p.SetValue };
            }
            throw new ArgumentException("no member " + name + " on " + owner.GetType().Name);
        }

        static object Parse(Type type, string value, Dictionary<string, GameObject> made)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type elem = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                // "new N": N new items of a [Serializable] class, set item by item on the following lines
                string[] items = value.StartsWith("new ") ? new string[int.Parse(value.Substring(4))] : value.Length == 0 ? new string[0] : value.Split('|');
                IList list = type.IsArray ? (IList)Array.CreateInstance(elem, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    object v = Parse(elem, items[i] == null ? null : items[i].Trim(), made);
                    if (type.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            if (value == null) return Activator.CreateInstance(type);
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(Vector3))
            {
                string[] xyz = value.Split(' ');
                return new Vector3(float.Parse(xyz[0]), float.Parse(xyz[1]), float.Parse(xyz[2]));
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                if (value == "null") return null;
                if (value == "new") return Activator.CreateInstance(type, true);
                if (type == typeof(Material)) return new Material(Shader.Find(value));
                GameObject go = value.StartsWith("@") ? (GameObject)Resources.Load(value.Substring(1)) : made[value];
                return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
            }
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        static Type FindType(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            foreach (Assembly a in new[] { typeof(BattleManager).Assembly, typeof(GameObject).Assembly, typeof(UILabel).Assembly })
                foreach (Type t in a.GetTypes())
                    if (t.Name == name && typeof(Component).IsAssignableFrom(t))
                        found = t;
            if (found == null) throw new ArgumentException("no component type " + name);
            s_Types[name] = found;
            return found;
        }
    }
}
