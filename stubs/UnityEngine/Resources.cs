// Stand-in for Unity's Resources: loads assets by path from Application.dataPath + "/Resources".
//   - GameObject (or a component of one): the view "<path>.prefab", a plain text file in the form below, built
//     once into a template (not in the scene, no Awake) that Instantiate copies. No file: null, as in Unity.
//   - ScriptableObject: "<path>.asset", the same form holding one component line at the top level.
//   - TextAsset: "<path>" + .txt, .bytes, .xml, .json or .csv.
//   - Art (Sprite, Texture, AudioClip, Material, Font, AnimationClip, Mesh, plug-in asset types...): a blank
//     placeholder of the asked type named after the path's last part (the art files are not part of the project).
//
// View form (one entry a line; '#' starts a comment line; indentation by spaces gives the nesting):
//   Name [active=false] [layer=5|UI] [tag=Player]      an object; deeper-indented lines below belong to it
//   + TypeName [member=value ...]                      a component of the object above (Transform and
//                                                      RectTransform set the object's own transform)
// TypeName is a full name (UnityEngine.UI.Text) or a unique simple name, from any loaded assembly, so project
// scripts load too. Members are fields or settable properties; only what Unity would serialize (public or
// [SerializeField] fields) survives Instantiate on project scripts. "a.b=..." sets a member of a nested value and
// "list.2.b=..." of a list element (lists grow as needed). Values:
//   text: 12  -3.5  true  Name (enum)  "quoted text with \" and \n"  bare-word
//   vectors, quaternions (x,y,z,w), rects (x,y,w,h), colours (r,g,b[,a] or #RRGGBB[AA]): 1,2,3
//   references: @ (the view's root; in an asset, the asset itself)  @Path/To/Child (from the root; the field's
//   component type is taken from that object)  $Resources/path (an asset through Resources.Load)  null
//   arrays and lists: [value value ...]
//   Inspector-wired calls of a UnityEvent: ev.m_PersistentCalls.0.target=@Path ev.m_PersistentCalls.0.method=Name
// Example:
//   UIMain layer=UI
//     + RectTransform anchorMin=0,0 anchorMax=1,1 sizeDelta=0,0
//     + UIMainCtrl closeButton=@Bottom/Close title=@Title
//     Title
//       + UnityEngine.UI.Text text="Hello" fontSize=40
//     Bottom
//       Close active=false
//         + UnityEngine.UI.Button
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly string[] textExtensions = { ".txt", ".bytes", ".xml", ".json", ".csv" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string file = Application.dataPath + "/Resources/" + path;
            // The cache key includes the asked type, so Load("UI/X") and Load<GameObject>("UI/X")
            // each build their own template root from the same .prefab, where Unity hands back one
            // loaded asset for a path.
            string key = path + "|" + type.FullName;
            Object found;
            if (cache.TryGetValue(key, out found) && found != null)
            {
                return found;
            }
            found = LoadUncached(path, file, type);
            cache[key] = found;
            return found;
        }

        static Object LoadUncached(string path, string file, Type type)
        {
            bool wantsObject = type == typeof(Object);
            if ((wantsObject || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && File.Exists(file + ".prefab"))
            {
                GameObject root = new ViewReader(file + ".prefab").ReadView();
                if (root == null || type == typeof(GameObject) || wantsObject)
                {
                    return root;
                }
                return root.GetComponent(type);
            }
            if ((wantsObject || typeof(ScriptableObject).IsAssignableFrom(type)) && File.Exists(file + ".asset"))
            {
                return new ViewReader(file + ".asset").ReadAsset();
            }
            if (wantsObject || type == typeof(TextAsset))
            {
                foreach (string ext in textExtensions)
                {
                    if (File.Exists(file + ext))
                    {
                        TextAsset t = new TextAsset(File.ReadAllBytes(file + ext));
                        t.name = Path.GetFileName(path);
                        return t;
                    }
                }
            }
            if (wantsObject || type == typeof(GameObject) || type == typeof(TextAsset) || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            // A type outside the cases above gets a blank placeholder even with no file behind the
            // path, unlike Unity, which returns null for a missing asset; for example
            // Load<Sprite>("Icons/Coin") gives a Sprite on a 4 by 4 texture named "Coin".
            return Placeholder(type, Path.GetFileName(path));
        }

        // A blank asset of the given type (missing art).
        internal static Object Placeholder(Type type, string name)
        {
            Object o;
            if (type == typeof(Texture) || type == typeof(Texture2D))
            {
                o = new Texture2D(4, 4);
            }
            else if (type == typeof(Sprite))
            {
                o = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
            }
            else if (type == typeof(Material))
            {
                o = new Material((Shader)null);
            }
            else if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            else
            {
                o = (Object)Activator.CreateInstance(type, true);
            }
            o.name = name;
            return o;
        }

        // A type by full name, or by simple name when only one loaded type has it.
        internal static Type FindType(string name)
        {
            Type found;
            if (typeCache.TryGetValue(name, out found))
            {
                return found;
            }
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                foreach (AssemblyName referenced in entry.GetReferencedAssemblies())
                {
                    try
                    {
                        Assembly.Load(referenced);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
            List<Type> bySimpleName = new List<Type>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type t in types)
                {
                    if (t.FullName == name)
                    {
                        found = t;
                    }
                    else if (t.Name == name && typeof(Object).IsAssignableFrom(t))
                    {
                        bySimpleName.Add(t);
                    }
                }
            }
            if (found == null && bySimpleName.Count == 1)
            {
                found = bySimpleName[0];
            }
            else if (found == null && bySimpleName.Count > 1)
            {
                Debug.LogError("View type '" + name + "' is ambiguous; use its full name");
            }
            typeCache[name] = found;
            return found;
        }

        // Reads one view or asset file (the form described at the top of this file).
        sealed class ViewReader
        {
            readonly string file;
            GameObject root;
            ScriptableObject asset;

            public ViewReader(string file)
            {
                this.file = file;
            }

            void Fail(int line, string message)
            {
                Debug.LogError(file + ":" + line + ": " + message);
            }

            public GameObject ReadView()
            {
                List<KeyValuePair<int, GameObject>> stack = new List<KeyValuePair<int, GameObject>>();
                string[] lines = File.ReadAllLines(file, Encoding.UTF8);
                List<KeyValuePair<object, List<string>>> pending = new List<KeyValuePair<object, List<string>>>();
                List<int> pendingLines = new List<int>();
                for (int n = 0; n < lines.Length; n++)
                {
                    string raw = lines[n];
                    string content = raw.Trim();
                    if (content.Length == 0 || content.StartsWith("#"))
                    {
                        continue;
                    }
                    int indent = raw.Length - raw.TrimStart(' ').Length;
                    while (stack.Count > 0 && stack[stack.Count - 1].Key >= indent)
                    {
                        stack.RemoveAt(stack.Count - 1);
                    }
                    List<string> tokens = Tokenize(content);
                    if (tokens[0] == "+")
                    {
                        if (stack.Count == 0 || tokens.Count < 2)
                        {
                            Fail(n + 1, "component line without an object");
                            continue;
                        }
                        GameObject owner = stack[stack.Count - 1].Value;
                        Type type = FindType(tokens[1]);
                        if (type == null || !typeof(Component).IsAssignableFrom(type))
                        {
                            Fail(n + 1, "unknown component type " + tokens[1]);
                            continue;
                        }
                        Component c = type == typeof(Transform) ? owner.transform : owner.AddComponent(type);
                        pending.Add(new KeyValuePair<object, List<string>>(c, tokens.GetRange(2, tokens.Count - 2)));
                        pendingLines.Add(n + 1);
                        continue;
                    }
                    GameObject go = new GameObject(Unquote(tokens[0]), true);
                    if (stack.Count > 0)
                    {
                        go.transform.SetParent(stack[stack.Count - 1].Value.transform, false);
                    }
                    else if (root == null)
                    {
                        root = go;
                    }
                    else
                    {
                        Fail(n + 1, "a view has one root object");
                    }
                    pending.Add(new KeyValuePair<object, List<string>>(go, tokens.GetRange(1, tokens.Count - 1)));
                    pendingLines.Add(n + 1);
                    stack.Add(new KeyValuePair<int, GameObject>(indent, go));
                }
                if (root == null)
                {
                    Fail(1, "no object");
                    return null;
                }
                root.name = Path.GetFileNameWithoutExtension(file);
                for (int i = 0; i < pending.Count; i++)
                {
                    foreach (string token in pending[i].Value)
                    {
                        Assign(pending[i].Key, token, pendingLines[i]);
                    }
                }
                return root;
            }

            public Object ReadAsset()
            {
                foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
                {
                    string content = raw.Trim();
                    if (content.Length == 0 || content.StartsWith("#"))
                    {
                        continue;
                    }
                    List<string> tokens = Tokenize(content);
                    Type type = tokens.Count > 1 && tokens[0] == "+" ? FindType(tokens[1]) : null;
                    if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type))
                    {
                        Fail(1, "an asset file holds one '+ ScriptableObjectType ...' line");
                        return null;
                    }
                    ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
                    so.name = Path.GetFileNameWithoutExtension(file);
                    asset = so;
                    for (int i = 2; i < tokens.Count; i++)
                    {
                        Assign(so, tokens[i], 1);
                    }
                    PlayerLoop.CallMessage(so, "Awake", null);
                    PlayerLoop.CallMessage(so, "OnEnable", null);
                    return so;
                }
                return null;
            }

            // Splits on spaces, keeping "quoted text" and [bracketed lists] whole.
            static List<string> Tokenize(string s)
            {
                List<string> tokens = new List<string>();
                StringBuilder current = new StringBuilder();
                bool quoted = false;
                int depth = 0;
                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];
                    if (quoted && c == '\\' && i + 1 < s.Length)
                    {
                        current.Append(c).Append(s[++i]);
                        continue;
                    }
                    if (c == '"')
                    {
                        quoted = !quoted;
                    }
                    else if (!quoted && c == '[')
                    {
                        depth++;
                    }
                    else if (!quoted && c == ']')
                    {
                        depth--;
                    }
                    if (c == ' ' && !quoted && depth == 0)
                    {
                        if (current.Length > 0)
                        {
                            tokens.Add(current.ToString());
                            current.Clear();
                        }
                        continue;
                    }
                    current.Append(c);
                }
                if (current.Length > 0)
                {
                    tokens.Add(current.ToString());
                }
                return tokens;
            }

            static string Unquote(string s)
            {
                if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"')
                {
                    return s;
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 1; i < s.Length - 1; i++)
                {
                    if (s[i] == '\\' && i + 1 < s.Length - 1)
                    {
                        char c = s[++i];
                        sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
                    }
                    else
                    {
                        sb.Append(s[i]);
                    }
                }
                return sb.ToString();
            }

            void Assign(object target, string token, int line)
            {
                int eq = token.IndexOf('=');
                if (eq <= 0)
                {
                    Fail(line, "expected member=value, got " + token);
                    return;
                }
                string member = token.Substring(0, eq);
                string value = token.Substring(eq + 1);
                GameObject go = target as GameObject;
                if (go != null)
                {
                    if (member == "active")
                    {
                        go.active = value == "true";
                    }
                    else if (member == "layer")
                    {
                        int layer;
                        go.layer = int.TryParse(value, out layer) ? layer : LayerMask.NameToLayer(value);
                    }
                    else if (member == "tag")
                    {
                        go.tag = Unquote(value);
                    }
                    else
                    {
                        Fail(line, "objects take active, layer and tag only");
                    }
                    return;
                }
                try
                {
                    SetPath(target, member.Split('.'), 0, value);
                }
                catch (Exception e)
                {
                    Fail(line, "cannot set " + member + "=" + value + ": " + e.Message);
                }
            }

            // Sets parts[i..] below target and returns target (changed, for value types).
            object SetPath(object target, string[] parts, int i, string value)
            {
                string part = parts[i];
                bool last = i == parts.Length - 1;
                IList list = target as IList;
                int index;
                if (list != null && int.TryParse(part, out index))
                {
                    Type elementType = target.GetType().IsArray ? target.GetType().GetElementType() : target.GetType().GetGenericArguments()[0];
                    if (target.GetType().IsArray && index >= list.Count)
                    {
                        Array grown = Array.CreateInstance(elementType, index + 1);
                        ((Array)target).CopyTo(grown, 0);
                        target = grown;
                        list = grown;
                    }
                    while (list.Count <= index)
                    {
                        list.Add(NewValue(elementType));
                    }
                    list[index] = last ? Parse(value, elementType) : SetPath(list[index] ?? NewValue(elementType), parts, i + 1, value);
                    return target;
                }
                FieldInfo f = null;
                PropertyInfo p = null;
                for (Type t = target.GetType(); t != null && f == null && p == null; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    f = t.GetField(part, flags);
                    p = f == null ? t.GetProperty(part, flags) : null;
                }
                if (f == null && (p == null || !p.CanWrite))
                {
                    throw new MissingMemberException(target.GetType().Name + " has no member " + part);
                }
                Type type = f != null ? f.FieldType : p.PropertyType;
                object current = f != null ? f.GetValue(target) : p.GetValue(target, null);
                object result = last ? Parse(value, type) : SetPath(current ?? NewValue(type), parts, i + 1, value);
                if (f != null)
                {
                    f.SetValue(target, result);
                }
                else
                {
                    p.SetValue(target, result, null);
                }
                return target;
            }

            static object NewValue(Type type)
            {
                if (type == typeof(string))
                {
                    return "";
                }
                if (type.IsArray)
                {
                    return Array.CreateInstance(type.GetElementType(), 0);
                }
                if (typeof(Object).IsAssignableFrom(type))
                {
                    return null;
                }
                return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }

            object Parse(string value, Type type)
            {
                if (value == "null" && !type.IsValueType)
                {
                    return null;
                }
                if (type == typeof(string))
                {
                    return Unquote(value);
                }
                if (type == typeof(bool))
                {
                    return value == "true";
                }
                if (type.IsEnum)
                {
                    return Enum.Parse(type, value, true);
                }
                if (type.IsPrimitive)
                {
                    return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
                if (typeof(Object).IsAssignableFrom(type))
                {
                    return Reference(value, type);
                }
                if (value.StartsWith("[") && value.EndsWith("]"))
                {
                    List<string> items = Tokenize(value.Substring(1, value.Length - 2));
                    Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                    IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (type.IsArray)
                        {
                            list[i] = Parse(items[i], elementType);
                        }
                        else
                        {
                            list.Add(Parse(items[i], elementType));
                        }
                    }
                    return list;
                }
                float[] v = Floats(value);
                if (type == typeof(Color) || type == typeof(Color32))
                {
                    Color c = value.StartsWith("#") ? Hex(value) : new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
                    return type == typeof(Color) ? (object)c : (Color32)c;
                }
                if (type == typeof(Vector2))
                {
                    return new Vector2(v[0], v[1]);
                }
                if (type == typeof(Vector3))
                {
                    return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
                }
                if (type == typeof(Vector4))
                {
                    return new Vector4(v[0], v[1], v[2], v[3]);
                }
                if (type == typeof(Quaternion))
                {
                    return new Quaternion(v[0], v[1], v[2], v[3]);
                }
                if (type == typeof(Rect))
                {
                    return new Rect(v[0], v[1], v[2], v[3]);
                }
                if (type == typeof(Vector2Int))
                {
                    return new Vector2Int((int)v[0], (int)v[1]);
                }
                throw new FormatException("no value form for " + type.Name);
            }

            static float[] Floats(string value)
            {
                string[] parts = value.Split(',');
                float[] v = new float[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
                }
                return v;
            }

            static Color Hex(string value)
            {
                uint rgba = Convert.ToUInt32(value.Substring(1), 16);
                if (value.Length == 7)
                {
                    rgba = (rgba << 8) | 0xFF;
                }
                return new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
            }

            object Reference(string value, Type type)
            {
                if (value.StartsWith("$"))
                {
                    return Load(value.Substring(1), type);
                }
                if (!value.StartsWith("@"))
                {
                    throw new FormatException("a reference is @path, $asset or null");
                }
                string path = value.Substring(1);
                if (path.Length == 0 && asset != null)
                {
                    return asset;
                }
                Transform t = path.Length == 0 ? root.transform : root.transform.Find(path);
                if (t == null)
                {
                    throw new FormatException("no object " + path + " in the view");
                }
                if (type == typeof(GameObject))
                {
                    return t.gameObject;
                }
                if (type == typeof(Object))
                {
                    return t.gameObject;
                }
                Component c = t.GetComponent(type);
                if (c == null)
                {
                    throw new FormatException(path + " has no " + type.Name);
                }
                return c;
            }
        }
    }
}
