// Stand-in for Unity's engine: the player loop (object registry, serializer defaults, life cycle messages, coroutines, level loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's state and its frame; driven by Host.</summary>
    internal static class Engine
    {
        internal static List<GameObject> sGameObjects = new List<GameObject>();
        internal static List<Component> sComponents = new List<Component>();
        internal static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> sCoroutines = new List<Coroutine>();
        internal static List<string> sSceneNames = new List<string>();
        internal static List<Action> sSceneBuilders = new List<Action>();
        internal static GameObject sNewOwner;
        internal static bool sBuilding;
        internal static string sPendingLevel;
        internal static int sFrame;
        private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags cFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Forgets every object, scene, coroutine and the frame count.</summary>
        internal static void Reset()
        {
            foreach (GameObject lObject in sGameObjects.ToArray()) MarkDestroyed(lObject);
            sGameObjects = new List<GameObject>();
            sComponents = new List<Component>();
            sBehaviours = new List<MonoBehaviour>();
            sCoroutines = new List<Coroutine>();
            sSceneNames = new List<string>();
            sSceneBuilders = new List<Action>();
            sNewOwner = null;
            sBuilding = false;
            sPendingLevel = null;
            sFrame = 0;
            Object.sNextId = 0;
        }

        /// <summary>Registers a new component: serializer defaults, then Awake unless a scene is being built.</summary>
        internal static void Register(Component pComponent)
        {
            sComponents.Add(pComponent);
            if (pComponent is MonoBehaviour lBehaviour)
            {
                ApplyDefaults(lBehaviour, 0);
                sBehaviours.Add(lBehaviour);
                if (!sBuilding && lBehaviour.gameObject.activeInHierarchy) Awake(lBehaviour);
            }
        }

        /// <summary>Unity's serializer defaults: public (or [SerializeField]) strings "", arrays empty, [Serializable] classes new.</summary>
        private static void ApplyDefaults(object pTarget, int pDepth)
        {
            for (Type lType = pTarget.GetType(); lType != null && lType.Assembly != typeof(object).Assembly
                && lType != typeof(MonoBehaviour) && lType != typeof(Behaviour); lType = lType.BaseType)
            {
                foreach (FieldInfo lField in lType.GetFields(cFlags))
                {
                    if (lField.IsInitOnly || lField.IsDefined(typeof(NonSerializedAttribute), false) || (!lField.IsPublic && !lField.IsDefined(typeof(SerializeField), false))) continue;
                    Type lFieldType = lField.FieldType;
                    object lValue = lField.GetValue(pTarget);
                    if (lValue == null && lFieldType == typeof(string)) lField.SetValue(pTarget, "");
                    else if (lValue == null && lFieldType.IsArray) lField.SetValue(pTarget, Array.CreateInstance(lFieldType.GetElementType(), 0));
                    else if (pDepth < 5 && IsSerializableClass(lFieldType))
                    {
                        if (lValue == null)
                        {
                            lValue = Activator.CreateInstance(lFieldType, true);
                            lField.SetValue(pTarget, lValue);
                        }
                        ApplyDefaults(lValue, pDepth + 1);
                    }
                }
            }
        }

        private static bool IsSerializableClass(Type pType)
        {
            return pType.IsClass && !pType.IsAbstract && pType.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(pType)
                && !typeof(Delegate).IsAssignableFrom(pType) && pType.Assembly != typeof(object).Assembly
                && !(pType.Namespace ?? "").StartsWith("System")
                && pType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static bool IsLive(MonoBehaviour pBehaviour) => !pBehaviour.mDestroyed && pBehaviour.gameObject.activeInHierarchy;

        private static void Awake(MonoBehaviour pBehaviour)
        {
            pBehaviour.mAwoken = true;
            // Only Awake is sent here, with no OnEnable after it, unlike Unity, which calls
            // OnEnable right after Awake on an enabled behaviour.
            Send(pBehaviour, "Awake");
        }

        /// <summary>Awake, in creation order, for every behaviour not yet awoken whose object is active.</summary>
        internal static void WakeActive()
        {
            if (sBuilding) return;
            foreach (MonoBehaviour lBehaviour in sBehaviours.ToArray())
            {
                if (!lBehaviour.mAwoken && IsLive(lBehaviour)) Awake(lBehaviour);
            }
        }

        /// <summary>Calls a message method by name (private ones and bases' included); exceptions are logged.</summary>
        internal static void Send(MonoBehaviour pBehaviour, string pMessage, params object[] pArguments)
        {
            Type lType = pBehaviour.GetType();
            if (!sMethods.TryGetValue((lType, pMessage), out MethodInfo lMethod))
            {
                Type[] lTypes = pArguments.Length == 0 ? Type.EmptyTypes : new[] { typeof(int) };
                for (Type lT = lType; lMethod == null && lT != null && lT != typeof(MonoBehaviour); lT = lT.BaseType)
                {
                    lMethod = lT.GetMethod(pMessage, cFlags, null, lTypes, null);
                }
                sMethods[(lType, pMessage)] = lMethod;
            }
            if (lMethod == null) return;
            try
            {
                object lResult = lMethod.Invoke(pBehaviour, BindingFlags.DoNotWrapExceptions, null, pArguments, null);
                if (lResult is IEnumerator lRoutine) StartCoroutine(pBehaviour, lRoutine);
            }
            catch (Exception lException)
            {
                LogException(lException);
            }
        }

        /// <summary>Logs an exception as Unity does: type, message, first stack line.</summary>
        internal static void LogException(Exception pException)
        {
            // Only the first line of the stack trace is kept, unlike Unity's Debug.LogException,
            // which shows the whole stack trace in the console.
            string lStack = (pException.StackTrace ?? "").Split('\n')[0].Trim();
            Debug.Write("Exception: " + pException.GetType().Name + ": " + pException.Message + (lStack.Length > 0 ? "\n" + lStack : ""));
        }

        /// <summary>Destroys an object now: OnDisable to its enabled behaviours, then it and its children are dead.</summary>
        internal static void Destroy(Object pObject)
        {
            if (Object.IsNull(pObject) || pObject.mDying || pObject is Transform) return;
            pObject.mDying = true;
            List<MonoBehaviour> lDisabled = new List<MonoBehaviour>();
            if (pObject is GameObject lObject) CollectDisabled(lObject.transform, lDisabled);
            else if (pObject is MonoBehaviour lBehaviour && lBehaviour.mAwoken && lBehaviour.enabled && IsLive(lBehaviour)) lDisabled.Add(lBehaviour);
            foreach (MonoBehaviour lBehaviour in lDisabled) Send(lBehaviour, "OnDisable");
            // No OnDestroy message is sent to the dying behaviours, unlike Unity, which calls
            // OnDestroy on destroyed behaviours that had been awoken.
            MarkDestroyed(pObject);
        }

        private static void CollectDisabled(Transform pTransform, List<MonoBehaviour> pFound)
        {
            if (!pTransform.gameObject.activeInHierarchy) return;
            foreach (Component lComponent in pTransform.gameObject.mComponents)
            {
                if (lComponent is MonoBehaviour lBehaviour && lBehaviour.mAwoken && lBehaviour.enabled) pFound.Add(lBehaviour);
            }
            for (int i = 0; i < pTransform.childCount; i++) CollectDisabled(pTransform.GetChild(i), pFound);
        }

        private static void MarkDestroyed(Object pObject)
        {
            if (pObject.mDestroyed) return;
            if (pObject is GameObject lObject)
            {
                for (int i = lObject.transform.childCount - 1; i >= 0; i--) MarkDestroyed(lObject.transform.GetChild(i).gameObject);
                foreach (Component lComponent in lObject.mComponents.ToArray()) MarkDestroyed(lComponent);
                lObject.transform.Detach();
                sGameObjects.Remove(lObject);
            }
            else if (pObject is Component lComponent)
            {
                lComponent.gameObject.mComponents.Remove(lComponent);
                sComponents.Remove(lComponent);
                if (lComponent is MonoBehaviour lBehaviour) sBehaviours.Remove(lBehaviour);
            }
            pObject.mDestroyed = true;
        }

        /// <summary>Builds a registered scene; Awake is deferred to the end of building.</summary>
        internal static void Build(int pIndex)
        {
            sBuilding = true;
            try
            {
                sSceneBuilders[pIndex]();
            }
            catch (Exception lException)
            {
                LogException(lException);
            }
            finally
            {
                sBuilding = false;
            }
            Application.sLoadedLevelName = sSceneNames[pIndex];
            Application.sLoadedLevel = pIndex;
            WakeActive();
        }

        /// <summary>Starts a coroutine and runs its first step.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour pOwner, IEnumerator pRoutine)
        {
            Coroutine lCoroutine = new Coroutine { mOwner = pOwner, mSteppedFrame = sFrame };
            if (pRoutine == null || !IsLive(pOwner))
            {
                if (pRoutine != null) Debug.LogError("Coroutine couldn't be started because the the game object '" + pOwner.name + "' is inactive!");
                lCoroutine.mDone = true;
                return lCoroutine;
            }
            lCoroutine.mStack.Push(pRoutine);
            sCoroutines.Add(lCoroutine);
            Step(lCoroutine);
            return lCoroutine;
        }

        private static void Step(Coroutine pCoroutine)
        {
            while (pCoroutine.mStack.Count > 0)
            {
                IEnumerator lTop = pCoroutine.mStack.Peek();
                bool lMoved;
                try
                {
                    lMoved = lTop.MoveNext();
                }
                catch (Exception lException)
                {
                    LogException(lException);
                    break;
                }
                if (!lMoved)
                {
                    pCoroutine.mStack.Pop();
                }
                else if (lTop.Current is IEnumerator lNested)
                {
                    pCoroutine.mStack.Push(lNested);
                }
                else
                {
                    pCoroutine.mWait = lTop.Current;
                    if (lTop.Current is WaitForSeconds lWait) pCoroutine.mUntil = Time.time + lWait.mSeconds;
                    return;
                }
            }
            pCoroutine.mDone = true;
        }

        private static bool IsReady(Coroutine pCoroutine)
        {
            switch (pCoroutine.mWait)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= pCoroutine.mUntil;
                case Coroutine lOther: return lOther.mDone;
                case WWW lWww: return lWww.isDone;
                // Any other yielded value, null included, counts as ready on the next frame's
                // resume pass after Update, unlike Unity, where WaitForEndOfFrame and
                // WaitForFixedUpdate resume at their own points of the loop.
                default: return true;
            }
        }

        /// <summary>Resumes every coroutine whose wait is over (at most one step each a frame); dead owners end theirs.</summary>
        private static void ResumeCoroutines()
        {
            bool lProgress = true;
            while (lProgress)
            {
                lProgress = false;
                foreach (Coroutine lCoroutine in sCoroutines.ToArray())
                {
                    if (lCoroutine.mDone) continue;
                    if (!IsLive(lCoroutine.mOwner))
                    {
                        lCoroutine.mDone = true;
                        lProgress = true;
                    }
                    else if (lCoroutine.mSteppedFrame != sFrame && IsReady(lCoroutine))
                    {
                        lCoroutine.mSteppedFrame = sFrame;
                        Step(lCoroutine);
                        lProgress = true;
                    }
                }
            }
            sCoroutines.RemoveAll(pC => pC.mDone);
        }

        private static bool Updatable(MonoBehaviour pBehaviour) => pBehaviour.mStarted && pBehaviour.enabled && IsLive(pBehaviour);

        /// <summary>One frame of Unity's player loop.</summary>
        internal static void Frame()
        {
            sFrame++;
            Input.BeginFrame();
            WakeActive();
            bool lStarted = true;
            while (lStarted)
            {
                lStarted = false;
                foreach (MonoBehaviour lBehaviour in sBehaviours.ToArray())
                {
                    if (lBehaviour.mAwoken && !lBehaviour.mStarted && lBehaviour.enabled && IsLive(lBehaviour))
                    {
                        lBehaviour.mStarted = true;
                        lStarted = true;
                        Send(lBehaviour, "Start");
                    }
                }
            }
            // FixedUpdate runs exactly once per frame here, unlike Unity, which calls it zero or
            // more times a frame to keep a fixed timestep.
            foreach (MonoBehaviour lBehaviour in sBehaviours.ToArray()) if (Updatable(lBehaviour)) Send(lBehaviour, "FixedUpdate");
            foreach (MonoBehaviour lBehaviour in sBehaviours.ToArray()) if (Updatable(lBehaviour)) Send(lBehaviour, "Update");
            foreach (Component lComponent in sComponents.ToArray())
            {
                if (!lComponent.mDestroyed && lComponent.gameObject.activeInHierarchy) lComponent.Tick(Time.deltaTime);
            }
            ResumeCoroutines();
            foreach (MonoBehaviour lBehaviour in sBehaviours.ToArray())
            {
                Camera lCamera = lBehaviour.mDestroyed ? null : lBehaviour.GetComponent<Camera>();
                if (lCamera != null && lCamera.enabled && lBehaviour.mAwoken && lBehaviour.enabled && IsLive(lBehaviour)) Send(lBehaviour, "OnPostRender");
            }
            GUI.BeginFrame();
            foreach (Component lComponent in sComponents)
            {
                if (lComponent is GUITexture lTexture && lTexture.enabled && lTexture.gameObject.activeInHierarchy)
                {
                    GUI.Add("GUITexture", lTexture.pixelInset, lTexture.texture, null, lTexture.color.a);
                }
            }
            foreach (MonoBehaviour lBehaviour in sBehaviours.ToArray())
            {
                if (!Updatable(lBehaviour)) continue;
                GUI.BeginBehaviour();
                // OnGUI is sent once per frame here, unlike Unity, which calls it several times a
                // frame, once for each GUI event such as layout, repaint and input.
                Send(lBehaviour, "OnGUI");
            }
            Host.EndFrame();
            if (sPendingLevel != null) LoadLevel();
        }

        /// <summary>Application.LoadLevel's end of frame: unloads, builds, sends OnLevelWasLoaded.</summary>
        private static void LoadLevel()
        {
            int lIndex = sSceneNames.IndexOf(sPendingLevel);
            sPendingLevel = null;
            foreach (GameObject lObject in sGameObjects.ToArray())
            {
                if (!lObject.mDestroyed && lObject.transform.parent == null && !lObject.mKeep) Destroy(lObject);
            }
            Build(lIndex);
            foreach (MonoBehaviour lBehaviour in sBehaviours.ToArray())
            {
                if (lBehaviour.mAwoken && IsLive(lBehaviour)) Send(lBehaviour, "OnLevelWasLoaded", lIndex);
            }
        }
    }
}
