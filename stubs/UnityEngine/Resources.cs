// Stand-in for UnityEngine.Resources (Unity engine): Load reads Unity's Assets/Resources from JSON files under
// EngineLoop.ResourcesRoot ("A/B" -> A/B.json, or A/B.txt as a TextAsset; letter case does not matter, as in
// Unity). A missing file gives null, as in Unity.
// Loaded assets are cached, so two loads of one path give the same object. Formats:
//   {"script": "PropConfig", "data": {...}}  -> a ScriptableObject of that type (looked up by name), its fields
//       filled the way Unity serializes: public and [SerializeField] fields (not properties), nested classes,
//       arrays and List<T>, enums as numbers or names; a string given for an engine-object field is loaded as a
//       Resources path.
//   {"scripts": ["UIPanel", "LoginPanel"]}  -> a prefab: a GameObject named after the file, in no scene (a template
//       that Instantiate copies), carrying those components. As Unity fills inspector fields from a prefab, every
//       null public or [SerializeField] field of a game script whose type is GameObject, Transform or a concrete
//       Component is bound to a new blank child object (named after the field) carrying it, recursively to depth 2;
//       an array or List of those gets 3 elements (field0, field1, field2, under a blank child named after the field,
//       as a prefab keeps such a group under one parent). Fields of the engine and
//       library stand-ins (NGUI widgets' own fields) are left as they are. An optional "layer" (a layer name or
//       number, e.g. "UI") is the prefab's layer, which its bound children share. Optional, as the inspector has them:
//       "values": {"BoxCollider": {"size": {"x": 1, "y": 2, "z": 1}}, "BattleUIPanel": {"NodePrefab": "Battle/X"}}
//       sets fields of the prefab's own components (filled as asset fields, before binding; of an engine or NGUI
//       component also a property the stand-in has, e.g. Animation's "clip"); "elements": 5 gives bound
//       arrays and Lists that many elements; "clips": {"idle11": 1.0} adds clips (name: length) to its Animation;
//       "children": {"M_star": 5} gives each bound object of that name that many blank children ("0", "1", ...)
//       or, for a list of names, children of those names, as a prefab's rows hold their items; "components":
//       {"Btn1": ["UILabel"]} adds those components to each object of that name (widgets that the prefab's object
//       carries beside the bound one); "depth": 3 binds one level deeper; "names": {"Root": "obj"} names the child
//       bound to a field as the prefab names it; "inactive": ["obj"] leaves those children inactive. A field typed as
//       a game script that the object or one of its parents carries is pointed at that script (a child's field
//       pointing at its panel, as in the prefab) instead of a new child.
//       "parts": {"obj/anim/grid": {"UIGrid": {}}, "btn_hero": {"MainUIBtnFunc": {"FuncType": "HeroUI"}}} gives
//       the prefab's objects at those child paths (made as needed) the components named, with those inspector
//       values; a field bound by name finds the child of that name that is already there, as in the prefab; the path
//       "#" is the prefab itself, and a list of values for one component adds that many of it. In
//       "values" and "parts", a string "#path" given for a GameObject, Transform or component field points at the
//       prefab's own object at that child path ("#" the prefab itself), and null leaves the field unbound (None).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private const int BindDepth = 2;
        private static int s_bindDepth = BindDepth;
        private static JObject s_names;
        private static GameObject s_prefab;
        private static readonly HashSet<(object, FieldInfo)> s_leftNone = new HashSet<(object, FieldInfo)>();
        private const int ListBindCount = 3;
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (path == null)
            {
                return null;
            }
            Object cached;
            if (s_cache.TryGetValue(path, out cached) && !Object.IsNull(cached))
            {
                return cached;
            }
            Object asset = Read(path);
            if ((object)asset != null)
            {
                s_cache[path] = asset;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation done = new AsyncOperation();
            done.m_isDone = true;
            return done;
        }

        internal static void ClearCache()
        {
            s_cache.Clear();
        }

        private static Object Read(string path)
        {
            string jsonFile = Find(path + ".json");
            if (jsonFile != null)
            {
                string assetName = Path.GetFileNameWithoutExtension(jsonFile);
                JObject json = JObject.Parse(File.ReadAllText(jsonFile));
                JToken scripts = json["scripts"];
                if (scripts != null)
                {
                    return MakePrefab(assetName, scripts, json);
                }
                JToken script = json["script"];
                if (script != null)
                {
                    return MakeAsset(assetName, (string)script, json["data"] as JObject);
                }
                Debug.LogError("Resources.Load: " + path + ".json is neither a prefab nor an asset");
                return null;
            }
            string textFile = Find(path + ".txt");
            if (textFile != null)
            {
                TextAsset text = new TextAsset();
                text.name = Path.GetFileNameWithoutExtension(textFile);
                text.m_text = File.ReadAllText(textFile);
                return text;
            }
            return null;
        }

        // The file of a Resources path; as in Unity the path's letter case does not matter.
        private static string Find(string relativePath)
        {
            string exact = Path.Combine(EngineLoop.ResourcesRoot, relativePath.Replace('\\', '/'));
            if (File.Exists(exact))
            {
                return exact;
            }
            string current = EngineLoop.ResourcesRoot;
            string[] parts = relativePath.Replace('\\', '/').Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(current))
                {
                    return null;
                }
                string match = null;
                IEnumerable<string> entries = i == parts.Length - 1 ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                foreach (string entry in entries)
                {
                    if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        match = entry;
                        break;
                    }
                }
                if (match == null)
                {
                    return null;
                }
                current = match;
            }
            return current;
        }

        // An asset of a downloaded bundle (AssetBundle), in the form of a file here: an object a ScriptableObject
        // ({"script": ..., "data": ...}), a string a TextAsset's text.
        internal static Object FromBundle(string assetName, JToken token)
        {
            if (token == null)
            {
                return null;
            }
            if (token.Type == JTokenType.String)
            {
                TextAsset text = new TextAsset();
                text.name = assetName;
                text.m_text = (string)token;
                return text;
            }
            return MakeAsset(assetName, (string)token["script"], token["data"] as JObject);
        }

        #region ScriptableObject assets

        private static Object MakeAsset(string assetName, string scriptName, JObject data)
        {
            Type type = TypeFinder.Find(scriptName);
            if (type == null || !typeof(Object).IsAssignableFrom(type))
            {
                Debug.LogError("Resources.Load: script '" + scriptName + "' not found");
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = assetName;
            if (data != null)
            {
                FillFields(asset, type, data);
            }
            return asset;
        }

        private static void FillFields(object target, Type type, JObject data)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    JToken token = data[f.Name];
                    if (token != null)
                    {
                        if (token.Type == JTokenType.Null && (object)s_prefab != null)
                        {
                            s_leftNone.Add((target, f));
                        }
                        f.SetValue(target, Convert(token, f.FieldType));
                    }
                }
            }
            if (!IsStandIn(type))
            {
                return;
            }
            foreach (JProperty value in data.Properties())
            {
                PropertyInfo property = type.GetProperty(value.Name);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Convert(value.Value, property.PropertyType));
                }
            }
        }

        private static object Convert(JToken token, Type type)
        {
            if (token.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string reference = token.Type == JTokenType.String ? (string)token : null;
                if (reference != null && reference.StartsWith("#") && (object)s_prefab != null)
                {
                    GameObject target = MakePath(s_prefab, reference.Substring(1));
                    if (type == typeof(GameObject))
                    {
                        return target;
                    }
                    return type == typeof(Transform) ? target.transform : target.GetComponent(type) ?? target.AddComponent(type);
                }
                return reference != null ? Load(reference) : null;
            }
            if (type.IsEnum)
            {
                if (token.Type == JTokenType.String)
                {
                    return Enum.Parse(type, (string)token, true);
                }
                return Enum.ToObject(type, token.Value<long>());
            }
            if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
            {
                return token.ToObject(type);
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                JArray items = token as JArray ?? new JArray();
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Convert(items[i], element), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                JArray items = token as JArray ?? new JArray();
                foreach (JToken item in items)
                {
                    list.Add(Convert(item, element));
                }
                return list;
            }
            JObject fields = token as JObject;
            if (fields != null && !type.IsInterface && !type.IsAbstract && !(type.IsGenericType && type.Namespace != null && type.Namespace.StartsWith("System")))
            {
                object value;
                try
                {
                    value = Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    return token.ToObject(type);
                }
                FillFields(value, type, fields);
                return value;
            }
            return token.ToObject(type);
        }

        #endregion

        #region Prefab placeholders

        private static Object MakePrefab(string assetName, JToken scripts, JObject json)
        {
            GameObject go = new GameObject(assetName, false);
            JToken layer = json["layer"];
            if (layer != null)
            {
                go.layer = layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
            }
            foreach (JToken script in scripts)
            {
                Type type = TypeFinder.Find((string)script);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogError("Resources.Load: script '" + (string)script + "' of prefab " + assetName + " not found");
                    continue;
                }
                if ((object)go.GetComponent(type) == null || type == typeof(Transform))
                {
                    if (type != typeof(Transform))
                    {
                        go.AddComponent(type);
                    }
                }
            }
            GameObject outer = s_prefab; // a row that a value loads is made inside this one
            s_prefab = go;
            JObject parts = json["parts"] as JObject;
            List<KeyValuePair<Component, JObject>> partValues = new List<KeyValuePair<Component, JObject>>();
            if (parts != null)
            {
                foreach (JProperty part in parts.Properties())
                {
                    GameObject partObject = part.Name == "#" ? go : MakePath(go, part.Name);
                    foreach (JProperty component in ((JObject)part.Value).Properties())
                    {
                        Type type = TypeFinder.Find(component.Name);
                        JArray several = component.Value as JArray;
                        if (several != null)
                        {
                            foreach (JToken one in several)
                            {
                                partValues.Add(new KeyValuePair<Component, JObject>(partObject.AddComponent(type), (JObject)one));
                            }
                            continue;
                        }
                        Component c = partObject.GetComponent(type) ?? partObject.AddComponent(type);
                        partValues.Add(new KeyValuePair<Component, JObject>(c, (JObject)component.Value));
                    }
                }
            }
            JObject values = json["values"] as JObject;
            if (values != null)
            {
                foreach (JProperty component in values.Properties())
                {
                    Component c = go.GetComponent(TypeFinder.Find(component.Name));
                    FillFields(c, c.GetType(), (JObject)component.Value);
                }
            }
            foreach (KeyValuePair<Component, JObject> part in partValues)
            {
                FillFields(part.Key, part.Key.GetType(), part.Value);
            }
            JObject clips = json["clips"] as JObject;
            if (clips != null)
            {
                Animation animation = go.GetComponent<Animation>();
                foreach (JProperty clip in clips.Properties())
                {
                    AnimationClip c = new AnimationClip();
                    c.name = clip.Name;
                    c.length = (float)clip.Value;
                    animation.AddClip(c, clip.Name);
                }
            }
            JToken elements = json["elements"];
            JToken depth = json["depth"];
            int count = elements == null ? ListBindCount : (int)elements;
            s_bindDepth = depth == null ? BindDepth : (int)depth;
            s_names = json["names"] as JObject;
            BindFields(go, 1, count);
            foreach (KeyValuePair<Component, JObject> part in partValues)
            {
                BindFields(part.Key.gameObject, 1, count);
            }
            AddToBound(go.transform, json["children"] as JObject, json["components"] as JObject, count);
            s_bindDepth = BindDepth;
            s_names = null;
            s_prefab = outer;
            if ((object)outer == null)
            {
                s_leftNone.Clear();
            }
            JArray inactive = json["inactive"] as JArray;
            for (int i = 0; inactive != null && i < inactive.Count; i++)
            {
                go.transform.Find((string)inactive[i]).gameObject.SetActive(false);
            }
            return go;
        }

        // The prefab's object at a child path ("a/b/c"), made where it is missing.
        private static GameObject MakePath(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string name in path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Transform child = t.Find(name);
                if ((object)child == null)
                {
                    GameObject go = new GameObject(name, false);
                    go.layer = t.gameObject.layer;
                    go.transform.parent = t;
                    child = go.transform;
                }
                t = child;
            }
            return t.gameObject;
        }

        // "children": {"M_star": 5} or {"Lab": ["lab_num1", "lab_num2"]}: each bound object of that name gets that many
        // blank children ("0", "1", ...) or children of those names; "components": {"Btn1": ["UILabel"]}: each object
        // of that name gets those components (a game script's fields bound one level).
        private static void AddToBound(Transform t, JObject children, JObject components, int count)
        {
            foreach (Transform child in t.m_children.ToArray())
            {
                AddToBound(child, children, components, count);
            }
            JToken kids = children == null ? null : children[t.name];
            JArray names = kids as JArray;
            for (int i = 0; kids != null && i < (names != null ? names.Count : (int)kids); i++)
            {
                GameObject child = new GameObject(names != null ? (string)names[i] : i.ToString(), false);
                child.transform.parent = t;
                child.layer = t.gameObject.layer;
                AddToBound(child.transform, children, components, count);
            }
            JToken scripts = components == null ? null : components[t.name];
            if (scripts != null)
            {
                foreach (JToken script in scripts)
                {
                    Type type = TypeFinder.Find((string)script);
                    t.gameObject.AddComponent(type);
                    if (!IsStandIn(type))
                    {
                        BindFields(t.gameObject, s_bindDepth, count);
                    }
                }
            }
        }

        // Binds the null inspector fields of the game scripts on `go` to blank children.
        private static void BindFields(GameObject go, int depth, int count)
        {
            if (depth > s_bindDepth)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is Transform || IsStandIn(c.GetType()))
                {
                    continue;
                }
                for (Type t = c.GetType(); t != null && !IsStandIn(t) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(FieldFlags))
                    {
                        if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                        {
                            continue;
                        }
                        if (f.GetValue(c) != null || s_leftNone.Contains((c, f)))
                        {
                            continue;
                        }
                        Type fieldType = f.FieldType;
                        Component owner = IsStandIn(fieldType) ? null : FindInParents(go.transform, fieldType);
                        if ((object)owner != null)
                        {
                            f.SetValue(c, owner);
                        }
                        else if (IsBindable(fieldType))
                        {
                            f.SetValue(c, MakeChild(go, f.Name, fieldType, depth, count));
                        }
                        else if (fieldType.IsArray && fieldType.GetArrayRank() == 1 && IsBindable(fieldType.GetElementType()))
                        {
                            Array array = Array.CreateInstance(fieldType.GetElementType(), count);
                            GameObject group = (GameObject)MakeChild(go, f.Name, typeof(GameObject), depth, count);
                            for (int i = 0; i < count; i++)
                            {
                                array.SetValue(MakeChild(group, f.Name + i, fieldType.GetElementType(), depth, count), i);
                            }
                            f.SetValue(c, array);
                        }
                        else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) && IsBindable(fieldType.GetGenericArguments()[0]))
                        {
                            IList list = (IList)Activator.CreateInstance(fieldType);
                            GameObject group = (GameObject)MakeChild(go, f.Name, typeof(GameObject), depth, count);
                            for (int i = 0; i < count; i++)
                            {
                                list.Add(MakeChild(group, f.Name + i, fieldType.GetGenericArguments()[0], depth, count));
                            }
                            f.SetValue(c, list);
                        }
                    }
                }
            }
        }

        // A game script that the object or one of its parents in the prefab carries (a child's field pointing at
        // its panel, as in the prefab).
        private static Component FindInParents(Transform t, Type type)
        {
            for (; (object)t != null; t = t.m_parent)
            {
                foreach (Component c in t.m_gameObject.m_components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        private static bool IsBindable(Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Transform))
            {
                return true;
            }
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Component)
                && !type.ContainsGenericParameters;
        }

        private static bool IsStandIn(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return assembly == "UnityEngine" || assembly == "NGUI" || assembly == "iTween" || assembly == "Tencent";
        }

        private static object MakeChild(GameObject parent, string name, Type type, int depth, int count)
        {
            JToken prefabName = s_names == null ? null : s_names[name];
            string childName = prefabName == null ? name : (string)prefabName;
            Transform existing = parent.transform.Find(childName);
            GameObject child = (object)existing != null ? existing.gameObject : new GameObject(childName, false);
            child.transform.parent = parent.transform;
            child.layer = parent.layer;
            object result;
            if (type == typeof(GameObject))
            {
                result = child;
            }
            else if (type == typeof(Transform))
            {
                result = child.transform;
            }
            else
            {
                result = child.GetComponent(type) ?? child.AddComponent(type);
            }
            BindFields(child, depth + 1, count);
            return result;
        }

        #endregion
    }
}
