// Stand-in for Unity's engine: objects, game objects, components, behaviours, the yield instructions and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Unity's object flags (kept, not used).</summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

    /// <summary>Base of every engine object: false in a bool test, and equal to null, once destroyed.</summary>
    public class Object
    {
        internal static int sNextId;
        internal bool mDestroyed, mDying;
        private readonly int mId;

        /// <summary>Builds a live object.</summary>
        public Object() => mId = ++sNextId;

        /// <summary>The object's name.</summary>
        public virtual string name { get; set; } = "";

        /// <summary>Editor flags (kept, not used).</summary>
        public HideFlags hideFlags { get; set; }

        /// <summary>A number unique to this object.</summary>
        public int GetInstanceID() => mId;

        internal static bool IsNull(Object pObject) => (object)pObject == null || pObject.mDestroyed;

        /// <summary>False when null or destroyed.</summary>
        public static implicit operator bool(Object pObject) => !IsNull(pObject);

        /// <summary>Unity's equality: a destroyed object equals null.</summary>
        public static bool operator ==(Object pA, Object pB)
        {
            bool lANull = IsNull(pA), lBNull = IsNull(pB);
            return lANull || lBNull ? lANull && lBNull : ReferenceEquals(pA, pB);
        }

        /// <summary>Unity's inequality.</summary>
        public static bool operator !=(Object pA, Object pB) => !(pA == pB);

        /// <inheritdoc/>
        public override bool Equals(object pOther) => pOther is Object lOther ? this == lOther : pOther == null && mDestroyed;

        /// <inheritdoc/>
        public override int GetHashCode() => mId;

        /// <summary>"name (Type)" as Unity.</summary>
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destroys the object now (children and components of a GameObject too; OnDisable sent).</summary>
        public static void Destroy(Object pObject) => Engine.Destroy(pObject);

        /// <summary>Destroys the object now.</summary>
        public static void DestroyImmediate(Object pObject) => Engine.Destroy(pObject);

        /// <summary>The object (its root GameObject for a component or child) survives level loads.</summary>
        public static void DontDestroyOnLoad(Object pObject)
        {
            GameObject lObject = pObject is Component lComponent ? lComponent.gameObject : pObject as GameObject;
            if (lObject != null) lObject.transform.root.gameObject.mKeep = true;
        }

        /// <summary>First live object of that type on an active GameObject, in creation order.</summary>
        public static Object FindObjectOfType(Type pType)
        {
            Object[] lAll = FindObjectsOfType(pType);
            return lAll.Length > 0 ? lAll[0] : null;
        }

        /// <summary>Every live object of that type on an active GameObject, in creation order.</summary>
        public static Object[] FindObjectsOfType(Type pType)
        {
            List<Object> lFound = new List<Object>();
            if (typeof(GameObject).IsAssignableFrom(pType))
            {
                foreach (GameObject lObject in Engine.sGameObjects) if (lObject.activeInHierarchy) lFound.Add(lObject);
            }
            else
            {
                foreach (Component lComponent in Engine.sComponents)
                {
                    if (pType.IsInstanceOfType(lComponent) && lComponent.gameObject.activeInHierarchy) lFound.Add(lComponent);
                }
            }
            return lFound.ToArray();
        }
    }

    /// <summary>Unity's game object: a name, a tag, a transform hierarchy and components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mKeep;
        private readonly Transform mTransform;

        /// <summary>A new root object with that name.</summary>
        public GameObject(string pName)
        {
            name = pName;
            Engine.sGameObjects.Add(this);
            mTransform = (Transform)AddComponent(typeof(Transform));
        }

        /// <summary>A new root object named "New Game Object".</summary>
        public GameObject() : this("New Game Object") { }

        /// <summary>Its tag ("Untagged" by default).</summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>Its layer.</summary>
        public int layer { get; set; }

        /// <summary>Its transform.</summary>
        public Transform transform => mTransform;

        /// <summary>Unity 4's obsolete flag: reads activeInHierarchy, writes SetActive.</summary>
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        /// <summary>Its own active state.</summary>
        public bool activeSelf => mActiveSelf;

        /// <summary>Active itself and all its parents.</summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform lT = mTransform; lT != null; lT = lT.parent)
                {
                    if (!lT.gameObject.mActiveSelf || lT.gameObject.mDestroyed) return false;
                }
                return true;
            }
        }

        /// <summary>Activates or deactivates the object (its children follow in the hierarchy).</summary>
        public void SetActive(bool pValue)
        {
            mActiveSelf = pValue;
            if (pValue) Engine.WakeActive();
        }

        /// <summary>Sets the active state of the object and all its descendants.</summary>
        public void SetActiveRecursively(bool pValue)
        {
            mActiveSelf = pValue;
            for (int i = 0; i < mTransform.childCount; i++) mTransform.GetChild(i).gameObject.SetActiveRecursively(pValue);
            if (pValue) Engine.WakeActive();
        }

        /// <summary>Adds a component of that type (its required components first).</summary>
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds a component of that type (its required components first).</summary>
        public Component AddComponent(Type pType)
        {
            foreach (RequireComponent lRequire in pType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (lRequire.m_Type0 != null && GetComponent(lRequire.m_Type0) == null) AddComponent(lRequire.m_Type0);
            }
            GameObject lPrevious = Engine.sNewOwner;
            Engine.sNewOwner = this;
            Component lComponent;
            try
            {
                lComponent = (Component)Activator.CreateInstance(pType, true);
            }
            finally
            {
                Engine.sNewOwner = lPrevious;
            }
            mComponents.Add(lComponent);
            Engine.Register(lComponent);
            return lComponent;
        }

        /// <summary>First live component of that type, or null.</summary>
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        /// <summary>First live component of that type, or null.</summary>
        public Component GetComponent(Type pType)
        {
            foreach (Component lComponent in mComponents) if (pType.IsInstanceOfType(lComponent)) return lComponent;
            return null;
        }

        /// <summary>Components of that type on this object and its descendants, active objects only.</summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> lFound = new List<T>();
            Collect(mTransform, lFound);
            return lFound.ToArray();
        }

        private static void Collect<T>(Transform pTransform, List<T> pFound) where T : Component
        {
            if (!pTransform.gameObject.activeInHierarchy) return;
            foreach (Component lComponent in pTransform.gameObject.mComponents) if (lComponent is T lT) pFound.Add(lT);
            for (int i = 0; i < pTransform.childCount; i++) Collect(pTransform.GetChild(i), pFound);
        }

        /// <summary>Its Renderer, or null.</summary>
        public Renderer renderer => GetComponent<Renderer>();
        /// <summary>Its Animation, or null.</summary>
        public Animation animation => GetComponent<Animation>();

        /// <summary>An active object by name or by path ("Root/Child/Grand", "/Root" for a root), or null.</summary>
        public static GameObject Find(string pPath)
        {
            bool lRooted = pPath.StartsWith("/");
            string[] lNames = pPath.Trim('/').Split('/');
            foreach (GameObject lObject in Engine.sGameObjects)
            {
                if (!lObject.activeInHierarchy) continue;
                Transform lT = lObject.transform;
                int i = lNames.Length - 1;
                while (i >= 0 && lT != null && lT.gameObject.name == lNames[i])
                {
                    lT = lT.parent;
                    i--;
                }
                if (i < 0 && (!lRooted || lT == null)) return lObject;
            }
            return null;
        }
    }

    /// <summary>Unity's component: a part of a GameObject.</summary>
    public class Component : Object
    {
        internal readonly GameObject mGameObject;

        /// <summary>Built by AddComponent, which gives it its GameObject.</summary>
        public Component() => mGameObject = Engine.sNewOwner;

        /// <summary>The object holding it.</summary>
        public GameObject gameObject => mGameObject;
        /// <summary>Its object's transform.</summary>
        public Transform transform => mGameObject.transform;
        /// <summary>Its object's name.</summary>
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        /// <summary>Its object's tag.</summary>
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

        /// <summary>First live component of that type on its object, or null.</summary>
        public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
        /// <summary>First live component of that type on its object, or null.</summary>
        public Component GetComponent(Type pType) => mGameObject.GetComponent(pType);
        /// <summary>Components of that type on its object and descendants (active ones).</summary>
        public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(); }

        /// <summary>Its object's Camera, or null.</summary>
        public Camera camera => GetComponent<Camera>();
        /// <summary>Its object's Renderer, or null.</summary>
        public Renderer renderer => GetComponent<Renderer>();
        /// <summary>Its object's Animation, or null.</summary>
        public Animation animation => GetComponent<Animation>();
        /// <summary>Its object's GUITexture, or null.</summary>
        public GUITexture guiTexture => GetComponent<GUITexture>();
        /// <summary>Its object's Collider, or null.</summary>
        public Collider collider => GetComponent<Collider>();

        internal virtual void Tick(float pDelta) { }
    }

    /// <summary>A component that can be enabled or disabled.</summary>
    public class Behaviour : Component
    {
        /// <summary>Disabled behaviours get no Update, FixedUpdate nor OnGUI (their coroutines go on).</summary>
        public bool enabled { get; set; } = true;
    }

    /// <summary>Base of the scripts: life cycle messages by name, coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;

        /// <summary>Starts a coroutine: its first step runs at once.</summary>
        public Coroutine StartCoroutine(IEnumerator pRoutine) => Engine.StartCoroutine(this, pRoutine);

        /// <summary>Logs a message.</summary>
        public static void print(object pMessage) => Debug.Log(pMessage);
    }

    /// <summary>Base of what a coroutine may yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits for its end.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal float mUntil;
        internal bool mDone;
        internal int mSteppedFrame = -1;
    }

    /// <summary>Resumes the coroutine after that much game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        /// <summary>Waits that many seconds.</summary>
        public WaitForSeconds(float pSeconds) => mSeconds = pSeconds;
    }

    /// <summary>Hides a public field from the inspector (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    /// <summary>Serializes a non-public field (it gets the serializer's defaults).</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>Runs the script in the editor (no effect here).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>AddComponent adds that component first when missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>The required type.</summary>
        public Type m_Type0;
        /// <summary>Requires that component.</summary>
        public RequireComponent(Type pRequiredComponent) => m_Type0 = pRequiredComponent;
    }
}
