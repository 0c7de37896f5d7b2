using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;

namespace DualTrackBar
{
    /// <summary>
    /// Represents a track bar (slider) control.
    /// </summary>
    [DefaultEvent("Scroll"),
    DefaultProperty("Value"),
    ToolboxBitmap(typeof(System.Windows.Forms.TrackBar))]

    public class TrackBar : Control
    {

        #region Constructor

        /// <summary>
        /// The thumb rectangles are laid out once here so painting and hit-testing work before any
        /// size or value change triggers a relayout.
        /// </summary>
        public TrackBar()
        {
            // UserMouse lets the control handle its own mouse input and the double-buffering
            // styles stop the thumbs flickering while they move.
            SetStyle(ControlStyles.Selectable | ControlStyles.UserMouse | ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.ThumbA = new Rectangle();
            this.ThumbB = new Rectangle();
            LayoutTrackBarParts();
        }

        #endregion

        #region Member variables

        /// <summary>
        /// Defaults match the DefaultValue attributes on the properties, so the designer only
        /// serializes values that differ from these.
        /// </summary>
        private Orientation orientation = Orientation.Horizontal;
        private int minimum = 0;
        private int maximum = 10;
        private int smallChange = 1;
        private int largeChange = 5;
        /// <summary>
        /// Value A is the user-dragged thumb and value B is the reported one; both stay within
        /// minimum and maximum through their setters.
        /// </summary>
        private int _valueA = 0;
        private int _valueB = 0;
        private TickStyle tickStyle = TickStyle.BottomRight;
        private int tickFrequency = 1;

        private bool thumbDragging = false;
        private bool scrollUp = false;

        private Rectangle ThumbB;
        private Rectangle ThumbA;

        private bool ThumbFocused = false;
        private Timer scrollTimer;

        /// <summary>
        /// Started on each scroll and cleared once older than 100 ms, it decides whether ValueA
        /// reports the dragged value or follows ValueB.
        /// </summary>
        private Stopwatch activeStopwatch = null;

        #endregion

        #region Events

        public event System.EventHandler Scroll;
        public event System.EventHandler ValueChangedA;
        public event System.EventHandler ValueChangedB;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the slider is displayed horizontally or vertically.
        /// </summary>
        [DefaultValue(typeof(Orientation), "Horizontal")]
        public Orientation Orientation
        {
            get { return this.orientation; }
            set
            {
                // Swapping width and height keeps the track length when switching between
                // horizontal and vertical.
                if (this.orientation != value)
                {
                    this.orientation = value;
                    this.Size = new Size(this.Height, this.Width);
                    LayoutTrackBarParts();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the lower limit of the range of the slider.
        /// </summary>
        [DefaultValue(0),
        RefreshProperties(RefreshProperties.All)]
        public int Minimum
        {
            get { return this.minimum; }
            set
            {
                if (this.minimum != value)
                {
                    this.minimum = value;
                    // Raising the minimum past the maximum pulls the maximum up with it, so the
                    // range is never inverted; the Maximum setter stops the recursion because the
                    // values are then equal.
                    if (this.maximum <= value)
                        this.Maximum = value;
                    this.LayoutTrackBarParts();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the upper limit of the range of the slider.
        /// </summary>
        [DefaultValue(10)]
        public int Maximum
        {
            get { return this.maximum; }
            set
            {
                if (this.maximum != value)
                {
                    this.maximum = value;
                    // Lowering the maximum below the minimum pulls the minimum down with it,
                    // mirroring the Minimum setter.
                    if (this.minimum >= value)
                        this.Minimum = value;
                    this.LayoutTrackBarParts();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the amount the slider moves when the arrow keys are pressed.
        /// </summary>
        [DefaultValue(1)]
        public int SmallChange
        {
            get { return this.smallChange; }
            set
            {
                if (this.smallChange != value)
                {
                    this.smallChange = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the amount the slider moves when the user presses the PAGE UP or PAGE DOWN keys.
        /// </summary>
        [DefaultValue(5)]
        public int LargeChange
        {
            get { return this.largeChange; }
            set
            {
                if (this.largeChange != value)
                {
                    this.largeChange = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a numeric value that represents the current position of the slider on the slider control.
        /// </summary>
        public int ValueA
        {
            get
            {
                // Within 100 ms of the last scroll the getter returns the user's own value, so the
                // thumb does not jump back while being moved.
                if (this.activeStopwatch != null && this.activeStopwatch.ElapsedMilliseconds < 100)
                {
                    if (this._valueA < this.minimum)
                        return this.minimum;
                    if (this._valueA > this.maximum)
                        return this.maximum;
                    return this._valueA;
                }

                // Once the window has passed the stopwatch is dropped, so the next scroll starts a
                // fresh 100 ms window.
                if (this.activeStopwatch != null)
                    this.activeStopwatch = null;

                // Outside the window ValueA follows ValueB; for example with ValueB at 4 and range
                // 0 to 10 it returns 4, while a ValueB below 0 returns 0.
                if (this._valueB < this.minimum)
                    return this.minimum;
                if (this._valueB > this.maximum)
                    return this.maximum;
                return this._valueB;
            }
            set
            {
                if (value < this.minimum)
                    value = this.minimum;
                if (value > this.maximum)
                    value = this.maximum;

                // Clamping happens before the comparison, so setting an out-of-range value that
                // clamps to the current one raises no event.
                if (value != this._valueA)
                {
                    this._valueA = value;
                    LayoutTrackBarParts();
                    this.OnValueChangedA(System.EventArgs.Empty);
                }
            }
        }
        public int ValueB
        {
            get
            {
                // Both bounds are checked on read too, since Minimum or Maximum may have moved past
                // the stored value since it was set.
                if (this._valueB < this.minimum)
                    return this.minimum;
                if (this._valueB > this.maximum)
                    return this.maximum;

                return this._valueB;
            }
            set
            {
                if (value < this.minimum)
                    value = this.minimum;
                if (value > this.maximum)
                    value = this.maximum;

                // Changing ValueB relays out both thumbs because ValueA's position may follow
                // ValueB.
                if (value != this._valueB)
                {
                    this._valueB = value;
                    LayoutTrackBarParts();
                    this.OnValueChangedB(System.EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// The designer calls ShouldSerialize and Reset by naming convention, writing a value only
        /// when it differs from the minimum.
        /// </summary>
        private bool ShouldSerializeValueA()
        {
            return (this._valueA != this.minimum);
        }

        private void ResetValueA()
        {
            this._valueA = this.minimum;
        }

        private bool ShouldSerializeValueB()
        {
            return (this._valueB != this.minimum);
        }

        private void ResetValueB()
        {
            this._valueB = this.minimum;
        }


        /// <summary>
        /// Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.
        /// </summary>
        [DefaultValue(false)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }

        /// <summary>
        /// You cannot set the Text property of this control.
        /// </summary>
        [Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DefaultValue("")]
        public override string Text
        {
            get
            {
                // The control shows no text, so reads always return empty and writes store empty.
                return "";
            }
            set
            {
                base.Text = "";
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies how to display tick marks in the slider.
        /// </summary>
        [DefaultValue(typeof(TickStyle), "BottomRight")]
        public TickStyle TickStyle
        {
            get { return this.tickStyle; }
            set
            {
                if (this.tickStyle != value)
                {
                    this.tickStyle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the frequency of tick marks in the slider.
        /// </summary>
        [DefaultValue(1)]
        public int TickFrequency
        {
            get { return this.tickFrequency; }
            set
            {
                if (this.tickFrequency != value)
                {
                    this.tickFrequency = value;
                    this.Invalidate();
                }
            }
        }


        /// <summary>
        /// Get whether we are drawing Horiztontally or Vertically
        /// </summary>
        private bool Horizontal
        {
            get { return this.orientation == Orientation.Horizontal; }
        }

        /// <summary>
        /// Gets whether the user is dragging the Thumb
        /// </summary>
        private bool ThumbDragging
        {
            get { return this.thumbDragging; }
            set
            {
                if (this.thumbDragging != value)
                {
                    this.thumbDragging = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        protected override System.Drawing.Size DefaultSize
        {
            // Used by the designer when the control is first dropped on a form.
            get { return new Size(100, 60); }
        }

        #endregion

        #region Helper methods

        #region OnPaint

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawTicks(e.Graphics);
            // The track is inset 6 pixels at the start and 10 at the end, matching the 26-pixel
            // margin used by LayoutTrackBarParts.
            Rectangle area = Horizontal ? new Rectangle(6, Height / 2 - 2, Width - 16, 4)
                                        : new Rectangle(Width / 2 - 2, 6, 4, Height - 16);
            ControlPaint.DrawBorder3D(e.Graphics, area, Border3DStyle.Flat);

            using (SolidBrush sb = new SolidBrush(Color.Orange))
            {
                // Thumb B is painted filled first and thumb A as an outline on top, so both stay
                // visible when they overlap.
                e.Graphics.FillRectangle(sb, this.ThumbB);
            }

            using (Pen p = new Pen(Color.Black))
            {
                e.Graphics.DrawRectangle(p, this.ThumbA);
            }

            if (Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);

        }


        #endregion

        #region Keyboard Presses

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.ThumbFocused = (Focused && ShowFocusCues);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.ThumbFocused = (Focused && ShowFocusCues);
            Invalidate();
        }

        /// <summary>
        /// Arrow keys would otherwise move focus to the next control instead of reaching OnKeyDown.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.KeyCode)
            {
                // On a vertical bar, up raises the value, so the sign flips with orientation.
                case Keys.Left:
                case Keys.Up:
                    ValueA += Horizontal ? -smallChange : smallChange;
                    break;
                case Keys.Right:
                case Keys.Down:
                    ValueA += Horizontal ? smallChange : -smallChange;
                    break;
                case Keys.PageDown:
                    ValueA += Horizontal ? largeChange : -largeChange;
                    break;
                case Keys.PageUp:
                    ValueA += Horizontal ? -largeChange : largeChange;
                    break;
                case Keys.Home:
                    ValueA = Horizontal ? minimum : maximum;
                    break;
                case Keys.End:
                    ValueA = Horizontal ? maximum : minimum;
                    break;
            }
        }

        #endregion

        #region Mouse Events

        private int WHEEL_DELTA = System.Windows.Forms.SystemInformation.MouseWheelScrollDelta;
        private int WHEEL_LINES = System.Windows.Forms.SystemInformation.MouseWheelScrollLines;

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // One wheel notch is one Delta of MouseWheelScrollDelta; with the usual 120 and 3
            // lines, one notch moves ValueA by 3, and a partial notch below 120 moves it by 0.
            ValueA += (e.Delta / WHEEL_DELTA) * WHEEL_LINES;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // A press on thumb A starts a drag; a press anywhere else starts page-stepping
                // toward the cursor.
                ThumbDragging = ThumbA.Contains(e.Location);
                if (ThumbDragging == false)
                {
                    // On a horizontal bar, pressing right of the thumb steps upward; on a vertical
                    // bar, pressing above it does.
                    scrollUp = (Horizontal ? (e.X > ThumbA.Right) : (e.Y < ThumbA.Top));
                    // The timer is created on first use and reused for later presses.
                    if (scrollTimer == null)
                        InitTimer();
                    scrollTimer.Start();
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing the button ends both dragging and page-stepping.
            ThumbDragging = false;
            if (scrollTimer != null)
                scrollTimer.Stop();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (ThumbDragging)
                ValueA = ValueFromPoint(e.Location);
        }

        #endregion

        #region Appearance Events

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Layout is refreshed on becoming visible because the size may have changed while
            // hidden.
            if (Visible)
                LayoutTrackBarParts();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutTrackBarParts();
        }

        #endregion
        #endregion

        #region Event methods

        protected virtual void OnScroll(EventArgs e)
        {
            // The stopwatch is only started if none is running, so the 100 ms window counts from
            // the first scroll in a burst until ValueA is next read after it expires.
            if (this.activeStopwatch == null)
                this.activeStopwatch = Stopwatch.StartNew();

            if (Scroll != null)
            {
                Scroll(this, e);
            }

        }

        protected virtual void OnValueChangedA(System.EventArgs eventArgs)
        {
            // Only ValueA changes count as scrolling, so only they start the window that makes
            // ValueA show the dragged value; it starts before the handlers, so they read that value.
            this.OnScroll(eventArgs);

            if (ValueChangedA != null)
            {
                ValueChangedA(this, eventArgs);
            }

            // Layout and invalidate run after the handlers so the thumbs show any values the
            // handlers changed.
            this.LayoutTrackBarParts();
            this.Invalidate();
        }

        protected virtual void OnValueChangedB(System.EventArgs eventArgs)
        {
            if (ValueChangedB != null)
            {
                ValueChangedB(this, eventArgs);
            }

            this.LayoutTrackBarParts();
            this.Invalidate();
        }


        #endregion

        #region Helper methods

        private void LayoutTrackBarParts()
        {
            ThumbA.Size = Horizontal ? new Size(12, 28) : new Size(28, 12);
            ThumbB.Size = Horizontal ? new Size(6, 28) : new Size(28, 6);
            // The 26 pixels are left out of the travel length; with width 126 and range 0 to 10
            // each step is 10 pixels.
            float area = Horizontal ? Width - 26 : Height - 26;
            float relativeMax = Maximum - Minimum;
            // An empty range gives an increment of 0, so both thumbs sit at the start instead of
            // dividing by zero.
            float increment = relativeMax > 0 ? area / relativeMax : 0;
            // OffsetA uses the ValueA getter, so thumb A is drawn at the followed ValueB position
            // once the scroll window has expired.
            float offsetA = 3 + increment * (ValueA - minimum);
            float offsetB = increment * (ValueB - minimum);
            // ValueA Object
            ThumbA.Location = Horizontal ? Point.Round(new PointF(offsetA + 6, Height / 2 - 14))
                                        : Point.Round(new PointF(Width / 2 - 14, (area - offsetA) + 6));
            // ValueB Object
            ThumbB.Location = Horizontal ? Point.Round(new PointF(offsetB + 6, Height / 2 - 14))
                                        : Point.Round(new PointF(Width / 2 - 14, (area - offsetB) + 6));
        }

        /// <summary>
        /// Page-stepping repeats every 500 ms while the mouse button is held.
        /// </summary>
        private void InitTimer()
        {
            this.scrollTimer = new Timer();
            this.scrollTimer.Interval = 500;
            this.scrollTimer.Tick += new EventHandler(scrollTimer_Tick);
        }

        private void scrollTimer_Tick(object sender, EventArgs e)
        {
            // Each tick moves by LargeChange toward the pressed point.
            ValueA += scrollUp ? largeChange : -largeChange;
            // Stepping stops at either end of the range.
            if (_valueA == minimum || _valueA == maximum)
                scrollTimer.Stop();
            // Stepping also stops once the value passes the point under the cursor, so the thumb
            // does not overshoot where the user is pressing.
            int val = ValueFromPoint(this.PointToClient(Cursor.Position));
            if (scrollUp && _valueA > val)
                scrollTimer.Stop();
            if (!scrollUp && _valueA < val)
                scrollTimer.Stop();
        }

        /// <summary>
        /// This is the inverse of LayoutTrackBarParts: it maps a client point to a value, and on a
        /// vertical bar a higher point gives a larger value.
        /// </summary>
        private int ValueFromPoint(Point point)
        {
            float area = (this.Horizontal ? (this.Width - 26) : (this.Height - 26));
            float relativeMax = (this.maximum - this.minimum);
            // With an empty range the increment is 0, so the division yields infinity or NaN and
            // the cast result is not a usable value.
            float increment = relativeMax > 0 ? area / relativeMax : 0;
            if (Horizontal)
            {
                point.Offset(-7, 0);
                // Results are not clamped here; the ValueA setter clamps them.
                return (int)(point.X / increment) + minimum;
            }

            point.Offset(0, -7);
            return maximum - (int)(point.Y / increment);

        }

        private void DrawTicks(Graphics graphics)
        {
            if (tickStyle == TickStyle.None || tickFrequency <= 0) return;

            // Each tick lies across the middle of thumb A as LayoutTrackBarParts places it for
            // that value, just outside the thumb on the side or sides that TickStyle names.
            float area = Horizontal ? Width - 26 : Height - 26;
            float relativeMax = Maximum - Minimum;
            float increment = relativeMax > 0 ? area / relativeMax : 0;
            float middle = Horizontal ? Height / 2 : Width / 2;
            using (Pen p = new Pen(Color.Black))
            {
                for (int value = minimum; value <= maximum; value += tickFrequency)
                {
                    float offset = 3 + increment * (value - minimum);
                    float along = Horizontal ? offset + 12 : (area - offset) + 12;
                    if (tickStyle != TickStyle.BottomRight)
                        DrawTick(graphics, p, along, middle - 20);
                    if (tickStyle != TickStyle.TopLeft)
                        DrawTick(graphics, p, along, middle + 16);
                }
            }
        }

        /// <summary>
        /// Draws one tick 4 pixels long, starting across the track at the given distance.
        /// </summary>
        private void DrawTick(Graphics graphics, Pen pen, float along, float across)
        {
            if (Horizontal)
                graphics.DrawLine(pen, along, across, along, across + 4);
            else
                graphics.DrawLine(pen, across, along, across + 4, along);
        }

        #endregion


    }
}
