// Stand-in for the Android API (Mono.Android): the members the DevExpress grid stand-in needs besides Android.cs.
namespace Android.Graphics
{
    public class Rect
    {
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}

namespace Java.Lang
{
    public class Boolean
    {
        readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool BooleanValue() => value;
    }
}
