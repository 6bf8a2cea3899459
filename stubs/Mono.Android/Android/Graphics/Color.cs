// Stand-in for android.graphics.Color (Xamarin's struct): a 32-bit ARGB colour.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public struct Color : IEquatable<Color>
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(byte r, byte g, byte b)
            : this(r, g, b, (byte)255)
        {
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public Color(int r, int g, int b)
            : this((byte)r, (byte)g, (byte)b)
        {
        }

        public Color(int r, int g, int b, int a)
            : this((byte)r, (byte)g, (byte)b, (byte)a)
        {
        }

        public byte A { get { return (byte)(argb >> 24); } }
        public byte R { get { return (byte)(argb >> 16); } }
        public byte G { get { return (byte)(argb >> 8); } }
        public byte B { get { return (byte)argb; } }

        public int ToArgb()
        {
            return argb;
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(red, green, blue, alpha);
        }

        public static Color Rgb(int red, int green, int blue)
        {
            return new Color(red, green, blue);
        }

        /// <summary>"#RRGGBB" or "#AARRGGBB".</summary>
        public static Color ParseColor(string colorString)
        {
            if (string.IsNullOrEmpty(colorString) || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
            {
                throw new ArgumentException("Unknown color", nameof(colorString));
            }
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new Color((int)(colorString.Length == 7 ? 0xff000000 | value : value));
        }

        public static implicit operator int(Color color)
        {
            return color.argb;
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.argb == right.argb;
        }

        public static bool operator !=(Color left, Color right)
        {
            return left.argb != right.argb;
        }

        public bool Equals(Color other)
        {
            return argb == other.argb;
        }

        public override bool Equals(object obj)
        {
            return obj is Color other && Equals(other);
        }

        public override int GetHashCode()
        {
            return argb;
        }

        public override string ToString()
        {
            return "#" + ((uint)argb).ToString("X8", CultureInfo.InvariantCulture);
        }

        public static Color Transparent { get { return new Color(0); } }
        public static Color Black { get { return new Color(unchecked((int)0xff000000)); } }
        public static Color White { get { return new Color(unchecked((int)0xffffffff)); } }
        public static Color Red { get { return new Color(unchecked((int)0xffff0000)); } }
        public static Color Green { get { return new Color(unchecked((int)0xff00ff00)); } }
        public static Color Blue { get { return new Color(unchecked((int)0xff0000ff)); } }
        public static Color Gray { get { return new Color(unchecked((int)0xff888888)); } }
        public static Color DarkGray { get { return new Color(unchecked((int)0xff444444)); } }
        public static Color LightGray { get { return new Color(unchecked((int)0xffcccccc)); } }
        public static Color Yellow { get { return new Color(unchecked((int)0xffffff00)); } }
    }
}
