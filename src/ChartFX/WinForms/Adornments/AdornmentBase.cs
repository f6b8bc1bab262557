/*
 * Holds the layout and style state of a chart adornment and fills it from a line-based text
 * resource read through a PropertyReader. LoadState reads values in a fixed positional order, and
 * some entries are present only when matching PainterFlags bits are set. It then calls the virtual
 * ReadHeader while the text is still open, so a derived class can read its own images and data.
 * ReadFlags reads just the leading flags of such a file. Derived classes supply disposal and the
 * descriptor used for drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ChartFX.WinForms.Adornments.Internal;

namespace ChartFX.WinForms.Adornments
{
    internal abstract class AdornmentBase : IDisposable
    {
        internal Rectangle BorderBounds;
        internal Rectangle ContentBounds;
        internal Rectangle PaddingBounds;
        internal Rectangle ShadowBounds;
        internal Rectangle LabelBounds;
        internal Rectangle MarginBounds;
        internal Rectangle TextBounds;
        internal int ScaleFactor;
        internal int Thickness;
        internal string Name;
        internal string Tag;
        internal PainterFlags Flags;
        internal TitleAdornment[] Layers;
        internal AdornmentElement[] Elements;

        internal Rectangle InnerBounds;
        internal Rectangle OuterBounds;
        internal SimpleBorderType BorderStyle;
        internal AdornmentElement[] GradientElements;
        internal LinearGradientMode GradientMode;
        internal AdornmentElementColor GradientElementColor;
        internal Color BackColor;
        internal AdornmentElementColor ElementColor;

        public AdornmentBase()
        {
            // Stays Border unless LoadState reads a BorderColor entry that is an enum name rather
            // than a comma-separated colour.
            this.ElementColor = AdornmentElementColor.Border;
        }

        /// <summary>
        /// Reads four integers in order, and the third and fourth land in Width and Height, so
        /// callers get the four raw numbers back unchanged. Example: 3, 4, 10, 12 gives X 3, Y 4,
        /// Width 10, Height 12.
        /// </summary>
        internal static Rectangle ReadRectangle(PropertyReader reader)
        {
            int left = reader.ReadInt32();
            int top = reader.ReadInt32();
            int right = reader.ReadInt32();
            int bottom = reader.ReadInt32();
            return new Rectangle(left, top, right, bottom);
        }

        /// <summary>
        /// Null or empty text yields Color.Transparent, which is distinct from Color.Empty.
        /// Non-numeric parts make int.Parse throw, and components outside 0 to 255 make
        /// Color.FromArgb throw.
        /// </summary>
        internal static Color ParseColor(string text)
        {
            Color color;
            if (!string.IsNullOrEmpty(text))
            {
                // Accepts "R,G,B" as opaque, or "A,R,G,B". Any other count gives Color.Empty,
                // which CreateDescriptor treats as "no back colour".
                string[] parts = text.Split(new char[] { ',' });

                int alpha;
                int index = 0;

                if (parts.Length == 3)
                {
                    // A three-part colour is opaque, so "255,0,0" parses as solid red.
                    alpha = 255;
                    index = 0;
                }
                else if (parts.Length != 4)
                {
                    return Color.Empty;
                }
                else
                {
                    // With four parts, alpha comes first, so "128,255,0,0" gives half-transparent
                    // red.
                    alpha = int.Parse(parts[0]);
                    index = 1;
                }

                int red = int.Parse(parts[index++]);
                int green = int.Parse(parts[index++]);
                int blue = int.Parse(parts[index++]);
                color = Color.FromArgb(alpha, red, green, blue);
            }
            else
            {
                color = Color.Transparent;
            }
            return color;
        }

        internal static Color ReadColor(PropertyReader reader)
        {
            return ParseColor(reader.ReadString());
        }

        /// <summary>
        /// Reads a count, then five integers per element in the order Kind, X, Y, Cx, Cy. A count
        /// of zero returns null rather than an empty array.
        /// </summary>
        internal static AdornmentElement[] ReadElements(PropertyReader reader)
        {
            AdornmentElement[] result;
            int index = 0;
            int count = reader.ReadInt32();
            if (count != 0)
            {
                result = new AdornmentElement[count];
            }
            else result = null;
            while (index < count)
            {
                result[index].Kind = (ElementKind)reader.ReadInt32();
                result[index].X = reader.ReadInt32();
                result[index].Y = reader.ReadInt32();
                result[index].Cx = reader.ReadInt32();
                result[index].Cy = reader.ReadInt32();
                index++;
            }
            return result;
        }

        /// <summary>
        /// Parses the next string as an enum member name, ignoring case. Enum.Parse also accepts
        /// numeric text and throws on names it cannot match.
        /// </summary>
        private static Enum ReadEnum(PropertyReader reader, Type enumType)
        {
            string text = reader.ReadString();
            return (Enum)Enum.Parse(enumType, text, true);
        }

        /// <summary>
        /// A null reader or a file that cannot be opened leaves every field as it was and skips
        /// ReadHeader. Each value is read positionally, so a flag-dependent entry shifts where
        /// every later value comes from, and this order must match the file exactly.
        /// </summary>
        protected void LoadState(PropertyReader reader, string baseName, string fileName)
        {
            if (reader == null)
            {
                return;
            }
            if (fileName == null)
            {
                fileName = reader.BuildName(null, baseName, ".txt", NameCase.AsGiven);
            }
            if (!reader.OpenText(fileName))
            {
                return;
            }
            this.Flags = (PainterFlags)ReadEnum(reader, typeof(PainterFlags));
            if ((this.Flags & PainterFlags.InternalRectObj) != 0)
            {
                this.BorderStyle = (SimpleBorderType)ReadEnum(reader, typeof(SimpleBorderType));
            }
            if ((this.Flags & PainterFlags.BorderColor) != 0)
            {
                // A comma marks an explicit colour, which goes to BackColor. Otherwise the text
                // names an AdornmentElementColor member.
                string text = reader.ReadString();
                if (text.IndexOf(',') != -1)
                {
                    this.BackColor = ParseColor(text);
                }
                else
                {
                    this.ElementColor = (AdornmentElementColor)Enum.Parse(typeof(AdornmentElementColor), text, true);
                }
            }
            this.Tag = reader.ReadString();
            this.Name = reader.ReadString();
            this.ContentBounds = ReadRectangle(reader);
            this.PaddingBounds = ReadRectangle(reader);
            this.LabelBounds = ReadRectangle(reader);
            this.BorderBounds = ReadRectangle(reader);
            this.TextBounds = ReadRectangle(reader);
            this.ScaleFactor = reader.ReadInt32();
            this.MarginBounds = ReadRectangle(reader);
            this.Thickness = reader.ReadInt32();
            this.InnerBounds = ReadRectangle(reader);
            this.OuterBounds = ReadRectangle(reader);
            this.Elements = ReadElements(reader);
            this.ShadowBounds = ReadRectangle(reader);
            // A zero layer count leaves Layers null. Each TitleAdornment reads its own entries
            // from the same reader in turn.
            int count = reader.ReadInt32();
            if (count != 0)
            {
                this.Layers = new TitleAdornment[count];
                int index = 0;
                while (index < count)
                {
                    this.Layers[index] = new TitleAdornment(reader);
                    index++;
                }
            }
            if ((this.Flags & PainterFlags.GradientList) != 0)
            {
                this.GradientMode = (LinearGradientMode)ReadEnum(reader, typeof(LinearGradientMode));
                this.GradientElementColor = (AdornmentElementColor)ReadEnum(reader, typeof(AdornmentElementColor));
                this.GradientElements = ReadElements(reader);
            }
            // ReadHeader runs before CloseText, so a derived class can keep reading from the open
            // text.
            this.ReadHeader(reader);
            reader.CloseText();
        }

        protected virtual void ReadHeader(PropertyReader reader)
        {
            return;
        }

        /// <summary>
        /// Reads only the leading flags, consuming the border style entry when InternalRectObj is
        /// set, as LoadState does. Returns 0 when the file cannot be opened, and value is set to
        /// null.
        /// </summary>
        public static PainterFlags ReadFlags(PropertyReader reader, string fileName, out string value)
        {
            PainterFlags result = 0;
            value = null;
            if (reader.OpenText(fileName))
            {
                result = (PainterFlags)ReadEnum(reader, typeof(PainterFlags));
                if ((result & PainterFlags.InternalRectObj) != 0)
                {
                    reader.ReadString();
                }
                reader.CloseText();
            }
            return result;
        }

        public abstract void Dispose();
        public abstract AdornmentDescriptor CreateDescriptor();
    }
}
