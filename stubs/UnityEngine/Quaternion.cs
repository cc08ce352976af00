// Stand-in for UnityEngine's Quaternion: plain math, computed for real (Unity's ZXY Euler order).
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        private const double DegToRad = Math.PI / 180.0;
        private const double RadToDeg = 180.0 / Math.PI;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0F, 0F, 0F, 1F); } }

        // Rotation matrix (row-major, 3x3) of this quaternion, in double; exact for unnormalized input too.
        internal void ToMatrix(out double m00, out double m01, out double m02,
                               out double m10, out double m11, out double m12,
                               out double m20, out double m21, out double m22)
        {
            double qx = x, qy = y, qz = z, qw = w;
            double n = qx * qx + qy * qy + qz * qz + qw * qw;
            double s = n > 0.0 ? 2.0 / n : 0.0;
            m00 = 1.0 - s * (qy * qy + qz * qz); m01 = s * (qx * qy - qw * qz); m02 = s * (qx * qz + qw * qy);
            m10 = s * (qx * qy + qw * qz); m11 = 1.0 - s * (qx * qx + qz * qz); m12 = s * (qy * qz - qw * qx);
            m20 = s * (qx * qz - qw * qy); m21 = s * (qy * qz + qw * qx); m22 = 1.0 - s * (qx * qx + qy * qy);
        }

        internal static Quaternion FromMatrix(double m00, double m01, double m02,
                                              double m10, double m11, double m12,
                                              double m20, double m21, double m22)
        {
            double qx, qy, qz, qw;
            double trace = m00 + m11 + m22;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                qw = 0.25 * s; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
                qw = (m21 - m12) / s; qx = 0.25 * s; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
                qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = 0.25 * s; qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
                qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = 0.25 * s;
            }
            return NormalizeD(qx, qy, qz, qw);
        }

        private static Quaternion NormalizeD(double qx, double qy, double qz, double qw)
        {
            double n = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            if (n < 1e-12) return identity;
            return new Quaternion((float)(qx / n), (float)(qy / n), (float)(qz / n), (float)(qw / n));
        }

        // Degrees in [0, 360). A float quaternion only pins an angle down to about 5e-6 degrees, so a result
        // that close to a multiple of 0.001 degree is snapped to it: Euler(0, 0, a).eulerAngles.z == a exactly.
        private static float WrapDegrees(double radians)
        {
            double d = (radians * RadToDeg) % 360.0;
            if (d < 0.0) d += 360.0;
            double snapped = Math.Round(d, 3);
            if (Math.Abs(d - snapped) < 1e-5) d = snapped;
            float f = (float)d;
            if (f >= 360F) f -= 360F;
            return f + 0F;
        }

        // Unity applies Euler angles as z first, then x, then y: R = Ry * Rx * Rz.
        public Vector3 eulerAngles
        {
            get
            {
                double m00, m01, m02, m10, m11, m12, m20, m21, m22;
                ToMatrix(out m00, out m01, out m02, out m10, out m11, out m12, out m20, out m21, out m22);
                double sx = Math.Max(-1.0, Math.Min(1.0, -m12));
                double ex, ey, ez;
                if (Math.Abs(sx) < 0.9999999)
                {
                    ex = Math.Asin(sx);
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    ex = sx > 0 ? Math.PI / 2.0 : -Math.PI / 2.0;
                    ey = Math.Atan2(-m20, m00);
                    ez = 0.0;
                }
                return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
            }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * DegToRad * 0.5, hy = y * DegToRad * 0.5, hz = z * DegToRad * 0.5;
            double sx = Math.Sin(hx), cx = Math.Cos(hx);
            double sy = Math.Sin(hy), cy = Math.Cos(hy);
            double sz = Math.Sin(hz), cz = Math.Cos(hz);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double ax = axis.x, ay = axis.y, az = axis.z;
            double len = Math.Sqrt(ax * ax + ay * ay + az * az);
            if (len < 1e-12) return identity;
            double half = angle * DegToRad * 0.5;
            double s = Math.Sin(half) / len;
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double fl = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            if (fl < 1e-12) return identity;
            fx /= fl; fy /= fl; fz /= fl;
            double ux = upwards.x, uy = upwards.y, uz = upwards.z;
            // right = up x forward
            double rx = uy * fz - uz * fy, ry = uz * fx - ux * fz, rz = ux * fy - uy * fx;
            double rl = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            if (rl < 1e-9) return FromToRotation(Vector3.forward, forward);
            rx /= rl; ry /= rl; rz /= rl;
            // up' = forward x right
            double vx = fy * rz - fz * ry, vy = fz * rx - fx * rz, vz = fx * ry - fy * rx;
            return FromMatrix(rx, vx, fx, ry, vy, fy, rz, vz, fz);
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 from = fromDirection.normalized;
            Vector3 to = toDirection.normalized;
            if (from == Vector3.zero || to == Vector3.zero) return identity;
            double dot = (double)from.x * to.x + (double)from.y * to.y + (double)from.z * to.z;
            if (dot > 1.0 - 1e-7) return identity;
            if (dot < -1.0 + 1e-7)
            {
                Vector3 axis = Vector3.Cross(from, Vector3.right);
                if (axis.sqrMagnitude < 1e-6F) axis = Vector3.Cross(from, Vector3.up);
                return AngleAxis(180F, axis);
            }
            double cx = (double)from.y * to.z - (double)from.z * to.y;
            double cy = (double)from.z * to.x - (double)from.x * to.z;
            double cz = (double)from.x * to.y - (double)from.y * to.x;
            return NormalizeD(cx, cy, cz, 1.0 + dot);
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            float n = Dot(rotation, rotation);
            if (n <= 0F) return identity;
            return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
        }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            double m00, m01, m02, m10, m11, m12, m20, m21, m22;
            // The matrix divides by the squared length, so a non-unit quaternion still only
            // rotates the point, unlike Unity, whose formula assumes unit length.
            rotation.ToMatrix(out m00, out m01, out m02, out m10, out m11, out m12, out m20, out m21, out m22);
            double px = point.x, py = point.y, pz = point.z;
            return new Vector3(
                (float)(m00 * px + m01 * py + m02 * pz),
                (float)(m10 * px + m11 * py + m12 * pz),
                (float)(m20 * px + m21 * py + m22 * pz));
        }
    }
}
