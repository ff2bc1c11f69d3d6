// Stand-in for Unity.Mathematics (float2, math.length, math.normalize): plain float math; normalize
// of a zero vector gives NaN, as Unity's does.
namespace Unity.Mathematics
{
    public partial struct float2
    {
        public float x;
        public float y;

        public float2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float2 operator +(float2 a, float2 b)
        {
            return new float2(a.x + b.x, a.y + b.y);
        }

        public static float2 operator -(float2 a, float2 b)
        {
            return new float2(a.x - b.x, a.y - b.y);
        }

        public static float2 operator *(float2 a, float b)
        {
            return new float2(a.x * b, a.y * b);
        }

        public static float2 operator *(float a, float2 b)
        {
            return new float2(a * b.x, a * b.y);
        }
    }

    public static partial class math
    {
        public static float length(float2 x)
        {
            return System.MathF.Sqrt(x.x * x.x + x.y * x.y);
        }

        public static float2 normalize(float2 x)
        {
            return (1f / System.MathF.Sqrt(x.x * x.x + x.y * x.y)) * x;
        }
    }
}
