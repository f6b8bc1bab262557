/*
 * Reads a title's style and then its margin rectangle from the reader's open text entry, in that
 * order, since the reader hands out lines one after another. DrawTitle derives a rectangle from r
 * and the margin and passes it to the host. DrawEmptyTitle passes a null surface and an empty
 * rectangle, which the host takes as a request only to lay the title out.
 */
namespace ChartFX.WinForms.Adornments
{
    using System.Drawing;

    using ChartFX.WinForms.Adornments.Internal;

    using SysaVo.WinForms.Internal;

    internal sealed class TitleAdornment
    {
        internal Rectangle titleMargin;
        internal int titleStyle;

        public TitleAdornment(PropertyReader reader)
        {
            this.titleStyle = reader.ReadInt32();
            titleMargin = AdornmentBase.ReadRectangle(reader);
        }

        public void DrawEmptyTitle(IAdornmentHost painter)
        {
            Rectangle empty = new Rectangle(0, 0, 0, 0);
            painter.DrawTitle(null, this.titleStyle, ref empty);
        }

        public void DrawTitle(IAdornmentHost painter, IGraphicsEx gx, ref Rectangle r)
        {
            Rectangle rr = r;

            // The margin's X and Y shift the origin. A non-negative Width or Height replaces r's
            // value, and a negative one shrinks it, so r 200 wide with Width -10 gives 190.
            rr.X += titleMargin.X;
            rr.Y += titleMargin.Y;

            if (titleMargin.Width >= 0)
            {
                rr.Width = titleMargin.Width;
            }
            else
            {
                rr.Width += titleMargin.Width;
            }

            if (titleMargin.Height >= 0)
            {
                rr.Height = titleMargin.Height;
            }
            else
            {
                rr.Height += titleMargin.Height;
            }

            painter.DrawTitle(gx, this.titleStyle, ref rr);
        }
    }
}
