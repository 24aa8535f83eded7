using System;
using System.Drawing;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// A background gradient: the second colour, the kind and the angle in degrees (0 runs from
    /// left to right, 90 from top to bottom). Empty has no gradient.
    /// </summary>
    [Serializable]
    public struct Gradient
    {
        public static readonly Gradient Empty = new Gradient(Color.Empty, GradientType.None, 0);

        public Gradient(Color color, GradientType type, int angle)
            : this()
        {
            this.Color = color;
            this.Type = type;
            this.Angle = angle;
        }

        /// <summary>
        /// A gradient with the angle its type implies: LinearToBottom runs from top to bottom.
        /// </summary>
        public Gradient(Color color, GradientType type)
            : this(color, type, type == GradientType.LinearToBottom ? 90 : 0)
        {
        }

        public Color Color { get; set; }

        public GradientType Type { get; set; }

        public int Angle { get; set; }

        public bool IsEmpty()
        {
            return this.Type == GradientType.None;
        }

        public static bool operator ==(Gradient lhs, Gradient rhs)
        {
            return lhs.Type == rhs.Type && lhs.Angle == rhs.Angle && lhs.Color.ToArgb() == rhs.Color.ToArgb();
        }

        public static bool operator !=(Gradient lhs, Gradient rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            return obj is Gradient && this == (Gradient)obj;
        }

        public override int GetHashCode()
        {
            return this.Color.ToArgb() ^ ((int)this.Type << 16) ^ this.Angle;
        }

        public override string ToString()
        {
            return this.Type + ", " + this.Angle + ", " + ColorTranslator.ToHtml(this.Color);
        }
    }
}
