using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using TrackBar = DualTrackBar.TrackBar;

public class TrackBarTests
{
    [Fact]
    public void ValueAFollowsValueBOnceTheScrollWindowHasPassed()
    {
        var slider = new TrackBar { Minimum = 0, Maximum = 10 };
        slider.ValueA = 2;
        slider.ValueB = 4;
        Thread.Sleep(150);
        Assert.Equal(4, slider.ValueA);
        slider.ValueB = 10;
        Assert.Equal(10, slider.ValueA);
        slider.Maximum = 8;
        Assert.Equal(new[] { 8, 8 }, new[] { slider.ValueA, slider.ValueB });
    }

    [Fact]
    public void DraggingThumbAOnAVerticalBarGivesTheValueUnderTheMouse()
    {
        // 100 pixels of travel for 10 to 20: thumb A starts at 10 across 103 to 115, and 15 lies at 59
        var slider = new DraggedTrackBar { Size = new Size(126, 60), Minimum = 10, Maximum = 20, Orientation = Orientation.Vertical };
        slider.Drag(30, 109, 59);
        Assert.Equal(15, slider.ValueA);
    }

    private class DraggedTrackBar : TrackBar
    {
        public void Drag(int x, int fromY, int toY)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, fromY, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, toY, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, toY, 0));
        }
    }

    [Theory]
    [InlineData(Orientation.Horizontal, TickStyle.TopLeft, true, false)]
    [InlineData(Orientation.Vertical, TickStyle.BottomRight, false, true)]
    [InlineData(Orientation.Horizontal, TickStyle.Both, true, true)]
    [InlineData(Orientation.Vertical, TickStyle.None, false, false)]
    public void TicksAreDrawnOnTheSidesThatTickStyleNames(Orientation orientation, TickStyle style, bool topLeft, bool bottomRight)
    {
        // 60 pixels across: the thumbs cover 16 to 44, so ticks lie at 10 to 14 and 46 to 50
        var slider = new TrackBar { Size = new Size(200, 60), Maximum = 10, TickFrequency = 5, TickStyle = style, Orientation = orientation };
        using (var bitmap = new Bitmap(slider.Width, slider.Height))
        {
            slider.DrawToBitmap(bitmap, new Rectangle(Point.Empty, slider.Size));
            Assert.Equal(topLeft, HasDarkPixel(bitmap, orientation, 8, 15));
            Assert.Equal(bottomRight, HasDarkPixel(bitmap, orientation, 45, 52));
        }
    }

    /// <summary>
    /// Whether any pixel between the two distances across the track, along its whole length, is dark.
    /// </summary>
    private static bool HasDarkPixel(Bitmap bitmap, Orientation orientation, int from, int to)
    {
        bool horizontal = orientation == Orientation.Horizontal;
        for (int along = 0; along < (horizontal ? bitmap.Width : bitmap.Height); along++)
            for (int across = from; across <= to; across++)
            {
                Color pixel = horizontal ? bitmap.GetPixel(along, across) : bitmap.GetPixel(across, along);
                if (pixel.R + pixel.G + pixel.B < 200)
                    return true;
            }
        return false;
    }
}
