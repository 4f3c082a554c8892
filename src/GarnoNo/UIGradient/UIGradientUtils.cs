using UnityEngine;

namespace GarnoNo.UIGradient
{
    /// <summary>
    /// Math for the UI gradients: a direction from an angle, and the matrix that maps a point of
    /// a rect onto the gradient, whose y runs 0..1 along that direction.
    /// </summary>
    public static class UIGradientUtils
    {
        /// <summary>
        /// Affine 2D transform: a 2x2 linear part and a translation column.
        /// </summary>
        public struct Matrix2x3
        {
            public float m00, m01, m02, m10, m11, m12;

            public Matrix2x3(float m00, float m01, float m02, float m10, float m11, float m12)
            {
                this.m00 = m00;
                this.m01 = m01;
                this.m02 = m02;
                this.m10 = m10;
                this.m11 = m11;
                this.m12 = m12;
            }

            public static Vector2 operator *(Matrix2x3 m, Vector2 v)
            {
                return new Vector2(
                    m.m00 * v.x + m.m01 * v.y + m.m02,
                    m.m10 * v.x + m.m11 * v.y + m.m12);
            }
        }

        /// <summary>
        /// Corners of a quad in the vertex order of UI text: top left, top right, bottom right,
        /// bottom left.
        /// </summary>
        public static readonly Vector2[] VerticePositions = { Vector2.up, Vector2.one, Vector2.right, Vector2.zero };

        /// <summary>
        /// Unit direction of an angle in degrees: (cos, sin).
        /// </summary>
        public static Vector2 RotationDir(float angle)
        {
            float radians = angle * Mathf.Deg2Rad;
            return new Vector2(Mathf.Cos(radians), Mathf.Sin(radians));
        }

        /// <summary>
        /// Maps a point of the rect to the rect's 0..1 space rotated by dir about its centre: with
        /// an angle of 0, y is the height in the rect (bottom 0, top 1); with 90, y runs from the
        /// left edge (0) to the right edge (1).
        /// </summary>
        public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
        {
            float cos = dir.x;
            float sin = dir.y;
            // u = (p - min) / size - 0.5 centres the point; x' = cos u.x - sin u.y + 0.5 and
            // y' = sin u.x + cos u.y + 0.5 rotate it and move it back.
            float ux = -rect.xMin / rect.width - 0.5f;
            float uy = -rect.yMin / rect.height - 0.5f;
            return new Matrix2x3(
                cos / rect.width, -sin / rect.height, cos * ux - sin * uy + 0.5f,
                sin / rect.width, cos / rect.height, sin * ux + cos * uy + 0.5f);
        }
    }
}
