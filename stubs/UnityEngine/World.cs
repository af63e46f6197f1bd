// Engine stand-in: the one world of this process - its objects, the messages sent to components
// (found by name whatever their access), Instantiate's copy of serialized fields, deferred
// Destroy, the frame loop and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Host.SceneEntry> scenes = new List<Host.SceneEntry>();
        static readonly List<Object> pending = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int suspended;
        internal static bool inFixed;
        internal static int activeScene = -1;
        static int sceneToLoad = -1;
        static float fixedTime;

        internal sealed class Messages
        {
            internal Action FixedUpdate, Update, LateUpdate;
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        found = m;
            return methods[(type, name)] = found;
        }

        static Action Bind(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name);
            return m != null && m.GetParameters().Length == 0 ? (Action)m.CreateDelegate(typeof(Action), mb) : null;
        }

        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            var m = Find(mb.GetType(), message);
            if (m == null)
                return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Report(Exception e)
        {
            Host.errors++;
            var trace = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Host.Print("[error] " + e.GetType().Name + ": " + e.Message + " " + trace);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                mb.m_Messages = new Messages { FixedUpdate = Bind(mb, "FixedUpdate"), Update = Bind(mb, "Update"), LateUpdate = Bind(mb, "LateUpdate") };
                if (suspended == 0 && mb.gameObject.IsLive)
                    Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.m_OnEnableSent && !mb.m_Destroyed && mb.gameObject.IsLive)
            {
                mb.m_OnEnableSent = true;
                Send(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_OnEnableSent)
            {
                mb.m_OnEnableSent = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (suspended > 0 || !mb.gameObject.IsLive)
                return;
            if (mb.enabled)
                Wake(mb);
            else
                Sleep(mb);
        }

        /// <summary>Sends Awake, OnEnable or OnDisable down a hierarchy whose liveness may have changed.</summary>
        internal static void ActivationChanged(GameObject go, bool wasLive)
        {
            if (suspended > 0 || !wasLive && !go.IsLive)
                return;
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                bool live = t.gameObject.IsLive;
                foreach (var mb in t.gameObject.GetComponents<MonoBehaviour>())
                {
                    if (live)
                        Wake(mb);
                    else
                    {
                        Sleep(mb);
                        coroutines.RemoveAll(c => c.owner == mb);
                    }
                }
            }
        }

        static void WakeAll(IEnumerable<MonoBehaviour> list)
        {
            foreach (var mb in new List<MonoBehaviour>(list))
                if (!mb.m_Destroyed && mb.gameObject.IsLive)
                    Wake(mb);
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            suspended++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
            }
            finally
            {
                suspended--;
            }
            clone.name = source.name + "(Clone)";
            clone.transform.position = position ?? source.transform.position;
            clone.transform.rotation = rotation ?? source.transform.rotation;
            var created = new List<MonoBehaviour>();
            foreach (var t in clone.GetComponentsInChildren<Transform>(true))
                created.AddRange(t.gameObject.GetComponents<MonoBehaviour>());
            WakeAll(created);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { m_Active = source.m_Active, layer = source.layer, tag = source.tag };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    var copy = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                    map[c] = copy;
                    Added(copy);
                }
            foreach (var child in source.transform.m_Children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Copyable(f.FieldType))
                        f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static bool Copyable(Type t)
        {
            if (t.IsArray)
                return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Copyable(t.GetGenericArguments()[0]);
            // Unity also serializes fields whose type is a plain class marked [Serializable] and
            // copies them deeply on Instantiate. This check rejects any reference type other than
            // string and Object subclasses, so such fields are not copied and keep the values set
            // by the clone's constructor.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t);
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                        copy.Add(Copy(item, map));
                    return copy;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || !type.IsValueType)
                return value;
            var box = RuntimeHelpers.GetObjectValue(value);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.FieldType.IsPrimitive && Copyable(f.FieldType))
                    f.SetValue(box, Copy(f.GetValue(box), map));
            return box;
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null)
                return;
            if (immediate)
                DestroyNow(obj);
            else if (!pending.Contains(obj))
                pending.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                var tree = go.GetComponentsInChildren<Transform>(true);
                foreach (var t in tree)
                    foreach (var mb in t.gameObject.GetComponents<MonoBehaviour>())
                        Sleep(mb);
                foreach (var t in tree)
                    foreach (var mb in t.gameObject.GetComponents<MonoBehaviour>())
                        if (mb.m_Awoken && !mb.m_Destroyed)
                            Send(mb, "OnDestroy");
                go.transform.parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (var t in tree)
                {
                    t.gameObject.m_Destroyed = true;
                    foreach (var c in t.gameObject.components)
                        c.m_Destroyed = true;
                }
            }
            else if (obj is MonoBehaviour mb)
            {
                Sleep(mb);
                if (mb.m_Awoken)
                    Send(mb, "OnDestroy");
                mb.m_Destroyed = true;
            }
            else
                obj.m_Destroyed = true;
        }

        internal static void LoadScene(int index, string name = null)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it is not in the build list");
            else
                sceneToLoad = index;
        }

        internal static void LoadPendingScene()
        {
            if (sceneToLoad < 0)
                return;
            int index = sceneToLoad;
            sceneToLoad = -1;
            Application.isLoadingLevel = true;
            foreach (var go in objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_Prefab && !go.m_DontDestroy)
                    DestroyNow(go);
            Compact();
            Host.Print("[scene] " + scenes[index].name);
            activeScene = index;
            int first = behaviours.Count;
            suspended++;
            try
            {
                scenes[index].build();
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                suspended--;
            }
            WakeAll(behaviours.GetRange(first, behaviours.Count - first));
            Application.isLoadingLevel = false;
            Call(() => SceneManager.RaiseLoaded(SceneManager.GetActiveScene()));
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
            foreach (var go in objects)
                go.components.RemoveAll(c => c.m_Destroyed);
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.m_Started && !mb.m_Destroyed && mb.enabled && mb.gameObject.IsLive;
        }

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.m_Started && mb.m_Awoken && !mb.m_Destroyed && mb.enabled && mb.gameObject.IsLive)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
                if (co.atEndOfFrame == endOfFrame)
                    co.Step();
        }

        internal static void Frame()
        {
            Input.BeginFrame();
            RunStarts();
            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixed = true;
                foreach (var mb in behaviours.ToArray())
                    if (mb.m_Messages.FixedUpdate != null && Runs(mb))
                        Call(mb.m_Messages.FixedUpdate);
                Physics.Step(Time.fixedDeltaTime);
                inFixed = false;
            }
            RunStarts();
            foreach (var mb in behaviours.ToArray())
                if (mb.m_Messages.Update != null && Runs(mb))
                    Call(mb.m_Messages.Update);
            Resume(false);
            foreach (var mb in behaviours.ToArray())
                if (mb.m_Messages.LateUpdate != null && Runs(mb))
                    Call(mb.m_Messages.LateUpdate);
            var endOfFrame = coroutines.FindAll(c => c.atEndOfFrame);
            foreach (var co in endOfFrame)
                co.Step();
            while (pending.Count > 0)
            {
                var batch = pending.ToArray();
                pending.Clear();
                foreach (var obj in batch)
                    DestroyNow(obj);
            }
            Compact();
            LoadPendingScene();
            Time.Advance();
            Input.EndFrame();
        }

        internal static void Quit()
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.m_Awoken && !mb.m_Destroyed)
                    Send(mb, "OnApplicationQuit");
            Host.Print("[quit]");
            Host.quit = true;
        }

        internal static void Clear()
        {
            Application.isLoadingLevel = true;
            foreach (var go in objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                    DestroyNow(go);
            Application.isLoadingLevel = false;
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pending.Clear();
            scenes.Clear();
            activeScene = sceneToLoad = -1;
            fixedTime = 0;
        }
    }
}
