// Stand-in for Unity's engine: the math value types (vectors, quaternion, rect, color, matrix, ray, plane, Mathf).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Unity's float helpers (only those the scripts use).</summary>
    public static class Mathf
    {
        /// <summary>Positive infinity.</summary>
        public const float Infinity = float.PositiveInfinity;
        /// <summary>Clamps between min and max.</summary>
        public static float Clamp(float pValue, float pMin, float pMax) => pValue < pMin ? pMin : (pValue > pMax ? pMax : pValue);
        /// <summary>Clamps between 0 and 1.</summary>
        public static float Clamp01(float pValue) => Clamp(pValue, 0f, 1f);
        /// <summary>Linear interpolation, t clamped to 0..1.</summary>
        public static float Lerp(float pFrom, float pTo, float pT) => pFrom + (pTo - pFrom) * Clamp01(pT);
        /// <summary>Smaller value.</summary>
        public static float Min(float pA, float pB) => pA < pB ? pA : pB;
        /// <summary>Smaller value.</summary>
        public static int Min(int pA, int pB) => pA < pB ? pA : pB;
        /// <summary>Larger value.</summary>
        public static int Max(int pA, int pB) => pA > pB ? pA : pB;
        /// <summary>Larger value.</summary>
        public static float Max(float pA, float pB) => pA > pB ? pA : pB;
        /// <summary>Absolute value.</summary>
        public static float Abs(float pValue) => Math.Abs(pValue);
        /// <summary>Sine.</summary>
        public static float Sin(float pValue) => (float)Math.Sin(pValue);
        /// <summary>e raised to a power.</summary>
        public static float Exp(float pValue) => (float)Math.Exp(pValue);
    }

    /// <summary>Unity's 2D vector.</summary>
    public struct Vector2
    {
        /// <summary>Components.</summary>
        public float x, y;
        /// <summary>Builds a vector.</summary>
        public Vector2(float pX, float pY) { x = pX; y = pY; }
        /// <summary>(0, 0).</summary>
        public static Vector2 zero => new Vector2(0f, 0f);
        /// <summary>Sum.</summary>
        public static Vector2 operator +(Vector2 pA, Vector2 pB) => new Vector2(pA.x + pB.x, pA.y + pB.y);
        /// <summary>Difference.</summary>
        public static Vector2 operator -(Vector2 pA, Vector2 pB) => new Vector2(pA.x - pB.x, pA.y - pB.y);
        /// <summary>Scaling.</summary>
        public static Vector2 operator *(Vector2 pA, float pD) => new Vector2(pA.x * pD, pA.y * pD);
        /// <summary>Division.</summary>
        public static Vector2 operator /(Vector2 pA, float pD) => new Vector2(pA.x / pD, pA.y / pD);
        /// <summary>Vector3 to Vector2 (drops z).</summary>
        public static implicit operator Vector2(Vector3 pV) => new Vector2(pV.x, pV.y);
        /// <summary>Vector2 to Vector3 (z 0).</summary>
        public static implicit operator Vector3(Vector2 pV) => new Vector3(pV.x, pV.y, 0f);
        /// <summary>"(x.x, y.y)" as Unity.</summary>
        public override string ToString() => "(" + F1(x) + ", " + F1(y) + ")";
        internal static string F1(float pV) => pV.ToString("F1", CultureInfo.InvariantCulture);
    }

    /// <summary>Unity's 3D vector.</summary>
    public struct Vector3
    {
        /// <summary>Components.</summary>
        public float x, y, z;
        /// <summary>Builds a vector.</summary>
        public Vector3(float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }
        /// <summary>(0, 0, 0).</summary>
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        /// <summary>(1, 1, 1).</summary>
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        /// <summary>(0, 1, 0).</summary>
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        /// <summary>(1, 0, 0).</summary>
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        /// <summary>(-1, 0, 0).</summary>
        public static Vector3 left => new Vector3(-1f, 0f, 0f);
        /// <summary>(0, 0, 1).</summary>
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        /// <summary>Length.</summary>
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        /// <summary>Unit vector (zero when too small).</summary>
        public Vector3 normalized { get { float lM = magnitude; return lM > 1e-5f ? this / lM : zero; } }
        /// <summary>Distance between two points.</summary>
        public static float Distance(Vector3 pA, Vector3 pB) => (pA - pB).magnitude;
        /// <summary>Dot product.</summary>
        public static float Dot(Vector3 pA, Vector3 pB) => pA.x * pB.x + pA.y * pB.y + pA.z * pB.z;
        /// <summary>Cross product.</summary>
        public static Vector3 Cross(Vector3 pA, Vector3 pB)
        {
            return new Vector3(pA.y * pB.z - pA.z * pB.y, pA.z * pB.x - pA.x * pB.z, pA.x * pB.y - pA.y * pB.x);
        }
        /// <summary>Linear interpolation, t clamped to 0..1.</summary>
        public static Vector3 Lerp(Vector3 pA, Vector3 pB, float pT) { pT = Mathf.Clamp01(pT); return pA + (pB - pA) * pT; }
        /// <summary>Component-wise product.</summary>
        public static Vector3 Scale(Vector3 pA, Vector3 pB) => new Vector3(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z);
        /// <summary>Sum.</summary>
        public static Vector3 operator +(Vector3 pA, Vector3 pB) => new Vector3(pA.x + pB.x, pA.y + pB.y, pA.z + pB.z);
        /// <summary>Difference.</summary>
        public static Vector3 operator -(Vector3 pA, Vector3 pB) => new Vector3(pA.x - pB.x, pA.y - pB.y, pA.z - pB.z);
        /// <summary>Negation.</summary>
        public static Vector3 operator -(Vector3 pA) => new Vector3(-pA.x, -pA.y, -pA.z);
        /// <summary>Scaling.</summary>
        public static Vector3 operator *(Vector3 pA, float pD) => new Vector3(pA.x * pD, pA.y * pD, pA.z * pD);
        /// <summary>Scaling.</summary>
        public static Vector3 operator *(float pD, Vector3 pA) => new Vector3(pA.x * pD, pA.y * pD, pA.z * pD);
        /// <summary>Division.</summary>
        public static Vector3 operator /(Vector3 pA, float pD) => new Vector3(pA.x / pD, pA.y / pD, pA.z / pD);
        /// <summary>Approximate equality, as Unity.</summary>
        public static bool operator ==(Vector3 pA, Vector3 pB) { Vector3 lD = pA - pB; return Dot(lD, lD) < 1e-10f; }
        /// <summary>Approximate inequality, as Unity.</summary>
        public static bool operator !=(Vector3 pA, Vector3 pB) => !(pA == pB);
        /// <inheritdoc/>
        public override bool Equals(object pOther) => pOther is Vector3 lV && x == lV.x && y == lV.y && z == lV.z;
        /// <inheritdoc/>
        public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        /// <summary>"(x.x, y.y, z.z)" as Unity.</summary>
        public override string ToString() => "(" + Vector2.F1(x) + ", " + Vector2.F1(y) + ", " + Vector2.F1(z) + ")";
    }

    /// <summary>Unity's rotation quaternion.</summary>
    public struct Quaternion
    {
        /// <summary>Components.</summary>
        public float x, y, z, w;
        /// <summary>Builds a quaternion.</summary>
        public Quaternion(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }
        /// <summary>No rotation.</summary>
        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        /// <summary>Rotation of z degrees around z, then x around x, then y around y (Unity's order).</summary>
        public static Quaternion Euler(float pX, float pY, float pZ)
        {
            return AngleAxis(pY, Vector3.up) * AngleAxis(pX, Vector3.right) * AngleAxis(pZ, Vector3.forward);
        }
        /// <summary>Rotation from euler angles in degrees.</summary>
        public static Quaternion Euler(Vector3 pEuler) => Euler(pEuler.x, pEuler.y, pEuler.z);

        /// <summary>Rotation of an angle (degrees) around an axis.</summary>
        public static Quaternion AngleAxis(float pAngle, Vector3 pAxis)
        {
            Vector3 lA = pAxis.normalized;
            double lH = pAngle * Math.PI / 360.0;
            float lS = (float)Math.Sin(lH);
            return new Quaternion(lA.x * lS, lA.y * lS, lA.z * lS, (float)Math.Cos(lH));
        }

        /// <summary>Euler angles in degrees, each in 0..360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float lM12 = 2f * (y * z - w * x), lM02 = 2f * (x * z + w * y), lM22 = 1f - 2f * (x * x + y * y);
                float lM10 = 2f * (x * y + w * z), lM11 = 1f - 2f * (x * x + z * z);
                float lM20 = 2f * (x * z - w * y), lM00 = 1f - 2f * (y * y + z * z);
                double lX = Math.Asin(Math.Clamp(-lM12, -1f, 1f)), lY, lZ;
                if (Math.Abs(lM12) < 0.99999f)
                {
                    lY = Math.Atan2(lM02, lM22);
                    lZ = Math.Atan2(lM10, lM11);
                }
                else
                {
                    lY = Math.Atan2(-lM20, lM00);
                    lZ = 0;
                }
                return new Vector3(Wrap(lX), Wrap(lY), Wrap(lZ));
            }
            set { this = Euler(value); }
        }

        private static float Wrap(double pRadians)
        {
            float lD = (float)(pRadians * 180.0 / Math.PI) % 360f;
            if (lD < 0f) lD += 360f;
            return lD >= 359.9999f ? 0f : lD;
        }

        /// <summary>Angle in degrees between two rotations.</summary>
        public static float Angle(Quaternion pA, Quaternion pB)
        {
            float lDot = Math.Min(Math.Abs(pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w), 1f);
            return lDot > 0.999999f ? 0f : (float)(Math.Acos(lDot) * 2.0 * 180.0 / Math.PI);
        }

        /// <summary>Inverse rotation.</summary>
        public static Quaternion Inverse(Quaternion pQ) => new Quaternion(-pQ.x, -pQ.y, -pQ.z, pQ.w);

        /// <summary>Rotation looking along forward with the given up.</summary>
        public static Quaternion LookRotation(Vector3 pForward, Vector3 pUp)
        {
            Vector3 lF = pForward.normalized;
            // A zero forward gives identity here with no log line, where Unity also logs that the
            // viewing vector is zero.
            if (lF == Vector3.zero) return identity;
            Quaternion lQ = Euler((float)(-Math.Asin(Math.Clamp(lF.y, -1f, 1f)) * 180.0 / Math.PI), (float)(Math.Atan2(lF.x, lF.z) * 180.0 / Math.PI), 0f);
            float lRoll = (float)(Math.Atan2(-Vector3.Dot(pUp, lQ * Vector3.right), Vector3.Dot(pUp, lQ * Vector3.up)) * 180.0 / Math.PI);
            return lQ * AngleAxis(lRoll, Vector3.forward);
        }

        /// <summary>Composition: b then a.</summary>
        public static Quaternion operator *(Quaternion pA, Quaternion pB)
        {
            return new Quaternion(
                pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
                pA.w * pB.y + pA.y * pB.w + pA.z * pB.x - pA.x * pB.z,
                pA.w * pB.z + pA.z * pB.w + pA.x * pB.y - pA.y * pB.x,
                pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);
        }

        /// <summary>Rotates a vector.</summary>
        public static Vector3 operator *(Quaternion pQ, Vector3 pV)
        {
            Vector3 lU = new Vector3(pQ.x, pQ.y, pQ.z);
            Vector3 lT = Vector3.Cross(lU, pV) * 2f;
            return pV + lT * pQ.w + Vector3.Cross(lU, lT);
        }

        /// <summary>"(x.x, y.y, z.z, w.w)" as Unity.</summary>
        public override string ToString() => "(" + Vector2.F1(x) + ", " + Vector2.F1(y) + ", " + Vector2.F1(z) + ", " + Vector2.F1(w) + ")";
    }

    /// <summary>Unity's rectangle (x, y, width, height).</summary>
    public struct Rect
    {
        /// <summary>Left.</summary>
        public float x;
        /// <summary>Top (GUI) or bottom (screen).</summary>
        public float y;
        /// <summary>Width.</summary>
        public float width;
        /// <summary>Height.</summary>
        public float height;
        /// <summary>Builds a rect.</summary>
        public Rect(float pX, float pY, float pWidth, float pHeight) { x = pX; y = pY; width = pWidth; height = pHeight; }
        /// <summary>Smallest x.</summary>
        public float xMin { get { return x; } set { width += x - value; x = value; } }
        /// <summary>Largest x.</summary>
        public float xMax { get { return x + width; } set { width = value - x; } }
        /// <summary>Smallest y.</summary>
        public float yMin { get { return y; } set { height += y - value; y = value; } }
        /// <summary>Largest y.</summary>
        public float yMax { get { return y + height; } set { height = value - y; } }
        /// <summary>True when x in [xMin, xMax) and y in [yMin, yMax).</summary>
        public bool Contains(Vector2 pPoint) => pPoint.x >= xMin && pPoint.x < xMax && pPoint.y >= yMin && pPoint.y < yMax;
        /// <summary>True when the point's x, y are inside.</summary>
        public bool Contains(Vector3 pPoint) => Contains(new Vector2(pPoint.x, pPoint.y));
        /// <summary>"(x:0.00, y:0.00, width:0.00, height:0.00)" as Unity.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }

    /// <summary>Unity's RGBA colour (0..1).</summary>
    public struct Color
    {
        /// <summary>Components.</summary>
        public float r, g, b, a;
        /// <summary>Builds a colour.</summary>
        public Color(float pR, float pG, float pB, float pA) { r = pR; g = pG; b = pB; a = pA; }
        /// <summary>Builds an opaque colour.</summary>
        public Color(float pR, float pG, float pB) : this(pR, pG, pB, 1f) { }
        /// <summary>Opaque white.</summary>
        public static Color white => new Color(1f, 1f, 1f, 1f);
        /// <summary>Opaque black.</summary>
        public static Color black => new Color(0f, 0f, 0f, 1f);
        /// <summary>Opaque red.</summary>
        public static Color red => new Color(1f, 0f, 0f, 1f);
        /// <summary>Transparent black.</summary>
        public static Color clear => new Color(0f, 0f, 0f, 0f);
        /// <summary>"RGBA(1.000, 1.000, 1.000, 1.000)" as Unity.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    /// <summary>Unity's 4x4 matrix: only kept as a value (GUI.matrix).</summary>
    public struct Matrix4x4
    {
        /// <summary>Identity matrix.</summary>
        public static Matrix4x4 identity => new Matrix4x4();
    }

    /// <summary>Unity's ray: an origin and a unit direction.</summary>
    public struct Ray
    {
        private Vector3 mOrigin, mDirection;
        /// <summary>Builds a ray (the direction is normalized).</summary>
        public Ray(Vector3 pOrigin, Vector3 pDirection) { mOrigin = pOrigin; mDirection = pDirection.normalized; }
        /// <summary>Start point.</summary>
        public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
        /// <summary>Unit direction.</summary>
        public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }
        /// <summary>Point at a distance along the ray.</summary>
        public Vector3 GetPoint(float pDistance) => mOrigin + mDirection * pDistance;
    }

    /// <summary>Unity's plane: a unit normal and a distance from the origin.</summary>
    public struct Plane
    {
        private Vector3 mNormal;
        private float mDistance;
        /// <summary>Plane through a point with that normal.</summary>
        public Plane(Vector3 pNormal, Vector3 pPoint) { mNormal = pNormal.normalized; mDistance = -Vector3.Dot(mNormal, pPoint); }
        /// <summary>True when the point is on the normal's side.</summary>
        public bool GetSide(Vector3 pPoint) => Vector3.Dot(mNormal, pPoint) + mDistance > 0f;
    }
}
