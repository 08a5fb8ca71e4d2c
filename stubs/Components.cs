// Stand-in for Unity's engine: the built-in components (Transform, Camera, Renderer, Collider, GUITexture, Animation) and Physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale in a parent/children hierarchy.</summary>
    public sealed class Transform : Component
    {
        private Transform mParent;
        private readonly List<Transform> mChildren = new List<Transform>();

        /// <summary>Position relative to the parent.</summary>
        public Vector3 localPosition { get; set; }
        /// <summary>Rotation relative to the parent.</summary>
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        /// <summary>Scale relative to the parent.</summary>
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>Local rotation as euler angles.</summary>
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        /// <summary>World position.</summary>
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        /// <summary>World rotation.</summary>
        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        /// <summary>World rotation as euler angles.</summary>
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        /// <summary>World scale (product of the local scales up the hierarchy).</summary>
        public Vector3 lossyScale => mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);

        /// <summary>World right axis.</summary>
        public Vector3 right => rotation * Vector3.right;
        /// <summary>World up axis.</summary>
        public Vector3 up => rotation * Vector3.up;
        /// <summary>World forward axis.</summary>
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>Parent (null for a root); setting it keeps the local values.</summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Detach();
                mParent = value;
                if (value != null) value.mChildren.Add(this);
            }
        }

        internal void Detach()
        {
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = null;
        }

        /// <summary>Topmost parent (itself for a root).</summary>
        public Transform root => mParent == null ? this : mParent.root;
        /// <summary>Number of children.</summary>
        public int childCount => mChildren.Count;
        /// <summary>Child by index.</summary>
        public Transform GetChild(int pIndex) => mChildren[pIndex];

        /// <summary>Descendant by name or path ("Child/Grand"), or null.</summary>
        public Transform Find(string pPath)
        {
            Transform lCurrent = this;
            foreach (string lName in pPath.Split('/'))
            {
                Transform lNext = null;
                foreach (Transform lChild in lCurrent.mChildren) if (lChild.gameObject.name == lName) { lNext = lChild; break; }
                if (lNext == null) return null;
                lCurrent = lNext;
            }
            return lCurrent;
        }

        /// <summary>Moves along its own axes.</summary>
        public void Translate(Vector3 pTranslation) => position += TransformDirection(pTranslation);
        /// <summary>Moves along its own axes.</summary>
        public void Translate(float pX, float pY, float pZ) => Translate(new Vector3(pX, pY, pZ));
        /// <summary>Rotates by euler angles around its own axes.</summary>
        public void Rotate(Vector3 pEulerAngles) => localRotation = localRotation * Quaternion.Euler(pEulerAngles);
        /// <summary>Turns its forward towards the target (world up).</summary>
        public void LookAt(Transform pTarget) => LookAt(pTarget.position);
        /// <summary>Turns its forward towards the point (world up).</summary>
        public void LookAt(Vector3 pPoint) => rotation = Quaternion.LookRotation(pPoint - position, Vector3.up);

        /// <summary>Local point to world.</summary>
        public Vector3 TransformPoint(Vector3 pPoint)
        {
            Vector3 lPoint = localRotation * Vector3.Scale(localScale, pPoint) + localPosition;
            return mParent == null ? lPoint : mParent.TransformPoint(lPoint);
        }

        /// <summary>World point to local.</summary>
        public Vector3 InverseTransformPoint(Vector3 pPoint)
        {
            Vector3 lPoint = Quaternion.Inverse(localRotation) * ((mParent == null ? pPoint : mParent.InverseTransformPoint(pPoint)) - localPosition);
            return new Vector3(Divide(lPoint.x, localScale.x), Divide(lPoint.y, localScale.y), Divide(lPoint.z, localScale.z));
        }

        private static float Divide(float pA, float pB) => pB == 0f ? 0f : pA / pB;

        /// <summary>Local direction to world (rotation only).</summary>
        public Vector3 TransformDirection(Vector3 pDirection) => rotation * pDirection;
        /// <summary>World direction to local (rotation only).</summary>
        public Vector3 InverseTransformDirection(Vector3 pDirection) => Quaternion.Inverse(rotation) * pDirection;
    }

    /// <summary>A camera: renders nothing; gives rays and screen points (orthographic).</summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>Normalized viewport rect.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        /// <summary>Render target (kept).</summary>
        public RenderTexture targetTexture { get; set; }
        /// <summary>Half the view height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;
        /// <summary>Renders (nothing here).</summary>
        public void Render() { }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component lComponent in Engine.sComponents)
                {
                    if (lComponent is Camera lCamera && lCamera.enabled && lCamera.tag == "MainCamera" && lCamera.gameObject.activeInHierarchy) return lCamera;
                }
                return null;
            }
        }

        private Vector2 HalfSize()
        {
            float lAspect = Screen.width * rect.width / Math.Max(1f, Screen.height * rect.height);
            return new Vector2(orthographicSize * lAspect, orthographicSize);
        }

        /// <summary>A ray from the camera's plane point under that screen point, along its forward.</summary>
        public Ray ScreenPointToRay(Vector3 pPosition)
        {
            Vector2 lHalf = HalfSize();
            float lX = ((pPosition.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2f - 1f) * lHalf.x;
            float lY = ((pPosition.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2f - 1f) * lHalf.y;
            Transform lT = transform;
            return new Ray(lT.position + lT.right * lX + lT.up * lY, lT.forward);
        }

        /// <summary>Screen point (pixels, z the distance along forward) of a world point.</summary>
        public Vector3 WorldToScreenPoint(Vector3 pPosition)
        {
            Vector2 lHalf = HalfSize();
            Transform lT = transform;
            Vector3 lD = pPosition - lT.position;
            float lX = (Vector3.Dot(lD, lT.right) / lHalf.x + 1f) / 2f;
            float lY = (Vector3.Dot(lD, lT.up) / lHalf.y + 1f) / 2f;
            return new Vector3((rect.x + lX * rect.width) * Screen.width, (rect.y + lY * rect.height) * Screen.height, Vector3.Dot(lD, lT.forward));
        }
    }

    /// <summary>Draws the object with a material (nothing is drawn).</summary>
    public class Renderer : Component
    {
        private Material mMaterial;
        private bool mInstanced;
        /// <summary>Drawn or not (colliders are not affected).</summary>
        public bool enabled { get; set; } = true;
        /// <summary>The shared material (a default one until set).</summary>
        public Material sharedMaterial
        {
            get { return mMaterial ?? (mMaterial = new Material("Default-Diffuse")); }
            set { mMaterial = value; mInstanced = false; }
        }
        /// <summary>This renderer's own material (a copy of the shared one, made on first use).</summary>
        public Material material
        {
            get
            {
                if (!mInstanced)
                {
                    mMaterial = new Material(sharedMaterial);
                    mMaterial.name += " (Instance)";
                    mInstanced = true;
                }
                return mMaterial;
            }
        }
    }

    /// <summary>A mesh renderer.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>A collider: a unit box in the object's local space (its lossy scale in the world).</summary>
    public class Collider : Component
    {
        /// <summary>Hit by rays or not.</summary>
        public bool enabled { get; set; } = true;

        /// <summary>Distance along the ray to the box, or -1.</summary>
        internal float Hit(Ray pRay, float pMaxDistance)
        {
            Vector3 lO = transform.InverseTransformPoint(pRay.origin);
            Vector3 lD = transform.InverseTransformPoint(pRay.origin + pRay.direction) - lO;
            float[] lOrigin = { lO.x, lO.y, lO.z }, lDirection = { lD.x, lD.y, lD.z };
            float lNear = 0f, lFar = pMaxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(lDirection[i]) < 1e-9f)
                {
                    if (lOrigin[i] < -0.5f || lOrigin[i] > 0.5f) return -1f;
                    continue;
                }
                float lT1 = (-0.5f - lOrigin[i]) / lDirection[i], lT2 = (0.5f - lOrigin[i]) / lDirection[i];
                lNear = Math.Max(lNear, Math.Min(lT1, lT2));
                lFar = Math.Min(lFar, Math.Max(lT1, lT2));
                if (lNear > lFar) return -1f;
            }
            return lNear;
        }
    }

    /// <summary>A box collider.</summary>
    public class BoxCollider : Collider
    {
    }

    /// <summary>What a raycast hit.</summary>
    public struct RaycastHit
    {
        /// <summary>The collider hit.</summary>
        public Collider collider { get; internal set; }
        /// <summary>The hit collider's transform.</summary>
        public Transform transform => collider == null ? null : collider.transform;
        /// <summary>World hit point.</summary>
        public Vector3 point { get; internal set; }
        /// <summary>Distance from the ray's origin.</summary>
        public float distance { get; internal set; }
    }

    /// <summary>Ray casts against the colliders.</summary>
    public static class Physics
    {
        /// <summary>Nearest enabled collider on an active object along the ray, within the distance.</summary>
        public static bool Raycast(Ray pRay, out RaycastHit pHit, float pMaxDistance)
        {
            pHit = new RaycastHit();
            float lBest = float.PositiveInfinity;
            foreach (Component lComponent in Engine.sComponents)
            {
                if (!(lComponent is Collider lCollider) || !lCollider.enabled || !lCollider.gameObject.activeInHierarchy) continue;
                float lDistance = lCollider.Hit(pRay, pMaxDistance);
                if (lDistance >= 0f && lDistance < lBest)
                {
                    lBest = lDistance;
                    pHit = new RaycastHit { collider = lCollider, point = pRay.GetPoint(lDistance), distance = lDistance };
                }
            }
            return pHit.collider != null;
        }

        /// <summary>Nearest enabled collider along the ray.</summary>
        public static bool Raycast(Ray pRay, out RaycastHit pHit) => Raycast(pRay, out pHit, float.PositiveInfinity);
    }

    /// <summary>A texture drawn on screen (listed in Host.Drawn).</summary>
    public sealed class GUITexture : Behaviour
    {
        /// <summary>The texture.</summary>
        public Texture texture { get; set; }
        /// <summary>Tint (0.5 grey, half alpha by default as Unity).</summary>
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        /// <summary>Pixel rect on screen.</summary>
        public Rect pixelInset { get; set; }
    }

    /// <summary>An animation clip: a name and a length (set by the host).</summary>
    public sealed class AnimationClip : Object
    {
        /// <summary>Length in seconds.</summary>
        public float length { get; set; } = 1f;
    }

    /// <summary>A clip's playing state in an Animation.</summary>
    public sealed class AnimationState
    {
        internal AnimationClip mClip;
        /// <summary>Clip name in the animation.</summary>
        public string name { get; internal set; }
        /// <summary>Current time in seconds.</summary>
        public float time { get; set; }
        /// <summary>Playing (its time advances) or not.</summary>
        public bool enabled { get; set; }
        /// <summary>Time speed factor.</summary>
        public float speed { get; set; } = 1f;
        /// <summary>Clip length.</summary>
        public float length => mClip.length;
        /// <summary>Time over length.</summary>
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
    }

    /// <summary>Plays clips once: only their states' times advance, nothing moves.</summary>
    public sealed class Animation : Behaviour
    {
        private readonly List<AnimationState> mStates = new List<AnimationState>();

        /// <summary>Adds a clip under that name.</summary>
        public void AddClip(AnimationClip pClip, string pName)
        {
            mStates.RemoveAll(pS => pS.name == pName);
            mStates.Add(new AnimationState { name = pName, mClip = pClip });
        }

        /// <summary>The state of that clip, or null.</summary>
        public AnimationState this[string pName] => mStates.Find(pS => pS.name == pName);

        /// <summary>True while a state plays.</summary>
        public bool isPlaying => mStates.Exists(pS => pS.enabled);

        /// <summary>Plays the first clip.</summary>
        public bool Play() => mStates.Count > 0 && Play(mStates[0].name);

        /// <summary>Plays that clip (the others stop).</summary>
        public bool Play(string pName)
        {
            AnimationState lState = this[pName];
            if (lState == null) return false;
            Stop();
            lState.enabled = true;
            return true;
        }

        /// <summary>Stops and rewinds every clip.</summary>
        public void Stop() { foreach (AnimationState lState in mStates) { lState.enabled = false; lState.time = 0f; } }

        /// <summary>Rewinds that clip.</summary>
        public void Rewind(string pName) { AnimationState lState = this[pName]; if (lState != null) lState.time = 0f; }

        /// <summary>Applies the enabled states now: nothing moves here, the states keep their times.</summary>
        public void Sample() { }

        internal override void Tick(float pDelta)
        {
            foreach (AnimationState lState in mStates)
            {
                if (!enabled || !lState.enabled) continue;
                lState.time += pDelta * lState.speed;
                if (lState.time >= lState.length) { lState.enabled = false; lState.time = 0f; }
            }
        }
    }
}
