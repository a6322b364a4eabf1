/*
 * Draws a horizontal track bar with two sliders that mark a section between Minimum and Maximum,
 * all painted in OnPaint. Value1 and Value2 change only through their setters, which clamp each
 * value against the range and the other slider, raise the matching changed event and repaint.
 * Mouse down chooses which part is grabbed and sets one of three grab flags, mouse move turns the
 * pointer x into values while a flag is set, and mouse up, enter and leave clear the flags. Clicks
 * outside the sliders and the arrow and page keys shift both values, and changeBothValues keeps
 * the section width. Painting and hit testing both rebuild the slider rectangles from the current
 * values and Width each time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuariLix.StudentsControls
{
    public class SectionTrackBar : UserControl
    {
        #region control variables

        /// <summary>
        /// Horizontal inset on each side of the bar, so the bar is Width - 28 pixels wide (239 at
        /// the default width of 267).
        /// </summary>
        const int barMarginX = 14;
        /// <summary>
        /// Top of the bar. Tick marks are drawn a further barMarginY below the bar's bottom edge.
        /// </summary>
        const int barMarginY = 10;

        /// <summary>
        /// Bar thickness. Each slider is barHeight wide and twice barHeight tall.
        /// </summary>
        const int barHeight = 12;

        private int minimum = 0;
        private int maximum = 10;

        /// <summary>
        /// The setters keep Minimum &lt;= value1, value1 + ValuesMinimumDifference &lt;= value2
        /// where the range allows, and value2 &lt;= Maximum.
        /// </summary>
        private int value1 = 0;
        private int value2 = 10;

        private int smallChange = 1;
        private int largeChange = 1;

        private int valuesMinimumDifference = 0;

        private int tickFrequency = 1;

        /// <summary>
        /// Grab flags set in OnMouseDown and cleared in OnMouseUp. While any flag is set, clicks
        /// and command keys are ignored.
        /// </summary>
        private bool slider1Catched = false;
        private bool slider2Catched = false;

        private bool barSelectionCatched = false;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region constructor

        public SectionTrackBar()
        {
            InitializeComponent();
            // Double buffering with all painting in WM_PAINT keeps the full redraw on every
            // Invalidate from flickering. UserMouse makes the control do its own mouse handling.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserMouse, true);
        }

        #endregion

        #region public interface

        [Description("The maximum position of the slider on the track bar.")]
        public int Maximum
        {
            get { return maximum; }
            set
            {
                // Range is Maximum - Minimum, and the geometry and tick code divide by it. This
                // check and the one in Minimum keep it above zero.
                if (value <= minimum)
                    throw new Exception("Maximum cannot be equal or smaller than Minimum");

                maximum = value;

                // Value2 is lowered first. Example: Minimum 0, Value1 8, Value2 10, difference 0,
                // and Maximum set to 6: the Value2 setter first lifts 6 to 8 against Value1 and
                // then caps it at 6; after that Value1 8 > 6 becomes 6.
                if (Value2 > maximum)
                    Value2 = maximum;

                if (Value1 > Value2)
                    Value1 = Value2 - ValuesMinimumDifference;

                this.Invalidate();
            }
        }

        [Description("The minimum position of the slider on the track bar.")]
        public int Minimum
        {
            get { return minimum; }
            set
            {
                if (value >= maximum)
                    throw new Exception("Maximum cannot be equal or larger than Maximum");

                minimum = value;

                // Mirrors Maximum: Value1 is raised first, then Value2 is pushed up to keep the
                // gap. Both pass through their setters, so the clamping and events apply.
                if (Value1 < minimum)
                    Value1 = minimum;

                if (Value2 < Value1)
                    Value2 = Value1 + ValuesMinimumDifference;

                this.Invalidate();
            }
        }

        [Description("The difference of maximum and minimum position of the slider on the track bar.")]
        public int Range
        {
            get { return Maximum - Minimum; }
        }
        
        [Description("The position of the left slider.")]
        public int Value1
        {
            get { return value1; }
            // Values below Minimum are clamped to Minimum. Values closer to Value2 than
            // ValuesMinimumDifference are set to Value2 - ValuesMinimumDifference, but not below
            // Minimum. Value1Changed is raised on every assignment, even when the stored value
            // stays the same.
            set
            {
                if (value < Minimum)
                    value = Minimum;

                // Example: Value2 5 and difference 2 turn a requested 4 into 3. If Value2 - 2 is
                // below Minimum, Minimum is used even though the gap is then smaller than the
                // difference.
                if (value > Value2 - ValuesMinimumDifference)
                    value = Math.Max(Minimum, Value2 - ValuesMinimumDifference);

                value1 = value;
                OnValue1Changed();
                this.Invalidate();
            }
        }

        [Description("The position of the right slider.")]
        public int Value2
        {
            get { return value2; }
            // This is the counterpart of Value1. Values closer to Value1 than
            // ValuesMinimumDifference become Value1 + ValuesMinimumDifference, and the result is
            // then capped at Maximum.
            set
            {
                if (value < Value1 + ValuesMinimumDifference)
                    value = Value1 + ValuesMinimumDifference;

                // The Maximum cap is applied last, so it wins over the gap rule when the two
                // conflict.
                if (value > Maximum)
                    value = Maximum;

                value2 = value;
                OnValue2Changed();
                this.Invalidate();
            }
        }


        [Description("The number of position the slider moves in response to keyboard input (arrow keys).")]
        public int SmallChange
        {
            get { return smallChange; }
            set
            {
                // SmallChange and LargeChange are stored as given. The keys and clicks add or
                // subtract them directly.
                smallChange = value;
                this.Invalidate();
            }
        }


        [Description("The number of position the slider moves in response to mouse clicks or PAGE UP and PAGE DOWN keys.")]
        public int LargeChange
        {
            get { return largeChange; }
            set
            {
                largeChange = value;
                this.Invalidate();
            }
        }

        [Description("The minimum number of positions between left and right slider.")]
        public int ValuesMinimumDifference
        {
            get { return valuesMinimumDifference; }
            set
            {
                valuesMinimumDifference = value;
                this.Invalidate();
            }
        }

        [Description("The number of positions between tick marks.")]
        public int TickFrequency
        {
            get { return tickFrequency; }
            set
            {
                tickFrequency = value;
                // Values below 1 become 1, so the tick loop in OnPaint always advances.
                if (tickFrequency < 1)
                    tickFrequency = 1;
                this.Invalidate();
            }
        }

        #endregion

        #region events

        public event EventHandler Value1Changed;
        public event EventHandler Value2Changed;

        /// <summary>
        /// The handler runs synchronously inside the setter, so Value1 already holds the new value
        /// when it is read.
        /// </summary>
        public void OnValue1Changed()
        {
            if (Value1Changed != null)
                Value1Changed(this, EventArgs.Empty);
        }

        public void OnValue2Changed()
        {
            if (Value2Changed != null)
                Value2Changed(this, EventArgs.Empty);
        }

        #endregion

        #region geometry calculation

        private int barWidth
        {
            // Recomputed on every call, so all geometry follows the current Width.
            get { return Width - 2 * barMarginX; }
        }

        /// <summary>
        /// Slider 1 is drawn to the left of its value point: its right edge sits at barMarginX +
        /// relative * barWidth. Example: at the default width and Value1 = Minimum, the position is
        /// -6 and the rectangle covers x 2..14, y 4..28.
        /// </summary>
        private void calculateSlider1Geometry(out int sliderPosition, out Rectangle sliderRect)
        {
            int sliderWidth = barHeight;
            int sliderHeight = 2 * barHeight;

            double relativePosition = (double)(Value1 - Minimum) / Range;

            sliderPosition = (int)(relativePosition * barWidth) - sliderWidth / 2;
            sliderRect = new Rectangle(barMarginX + sliderPosition - sliderWidth / 2, (barMarginY + barHeight / 2) - sliderHeight / 2, sliderWidth, sliderHeight);
        }

        /// <summary>
        /// Slider 2 is drawn to the right of its value point: its left edge sits at barMarginX +
        /// relative * barWidth. Example: at the default width and Value2 = Maximum, the position is
        /// 245 and the rectangle covers x 253..265.
        /// </summary>
        private void calculateSlider2Geometry(out int sliderPosition, out Rectangle sliderRect)
        {
            int sliderWidth = barHeight;
            int sliderHeight = 2 * barHeight;

            double relativePosition = (double)(Value2 - Minimum) / Range;

            sliderPosition = (int)(relativePosition * barWidth) + sliderWidth / 2;
            sliderRect = new Rectangle(barMarginX + sliderPosition - sliderWidth / 2, (barMarginY + barHeight / 2) - sliderHeight / 2, sliderWidth, sliderHeight);
        }

        #endregion

        #region drawing functions

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The background is copied from the parent on each paint, so Parent must be set when
            // the control is painted.
            this.BackColor = Parent.BackColor;

            Graphics g = e.Graphics;
            
            int sliderPosition1;
            Rectangle sliderRect1;
            calculateSlider1Geometry(out sliderPosition1, out sliderRect1);

            int sliderPosition2;
            Rectangle sliderRect2;
            calculateSlider2Geometry(out sliderPosition2, out sliderRect2);

            // The selection runs from the centre of slider 1 to the centre of slider 2. With the
            // default values this is x 8 to 259.
            int barSelectionRectWidth = sliderPosition2 - sliderPosition1;

            Rectangle barSelectionRect = new Rectangle( barMarginX + sliderPosition1, barMarginY, barSelectionRectWidth, barHeight);




            g.FillRectangle(SystemBrushes.ControlLight, barMarginX, barMarginY, barWidth, barHeight);
            // The selection is drawn darker while it is being dragged.
            Brush barSelectionBrush = barSelectionCatched ? SystemBrushes.ControlDarkDark : SystemBrushes.ControlDark;
            g.FillRectangle(barSelectionBrush, barSelectionRect);


            // Dark top and left edges with light bottom and right edges make the bar look sunken.
            g.DrawLine(SystemPens.ControlDark, barMarginX, barMarginY + barHeight, barMarginX, barMarginY);
            g.DrawLine(SystemPens.ControlDark, barMarginX, barMarginY, barMarginX + barWidth, barMarginY);
            g.DrawLine(SystemPens.ControlLightLight, barMarginX + barWidth, barMarginY, barMarginX + barWidth, barMarginY + barHeight);
            g.DrawLine(SystemPens.ControlLightLight, barMarginX + barWidth, barMarginY + barHeight, barMarginX, barMarginY + barHeight);


            // A grabbed slider is drawn lighter. Dragging the selection lights both sliders.
            Brush brush1 = (slider1Catched || barSelectionCatched) ? SystemBrushes.ControlLightLight : SystemBrushes.Control;
            Brush brush2 = (slider2Catched || barSelectionCatched) ? SystemBrushes.ControlLightLight : SystemBrushes.Control;


            Point[] points = new Point[4];
            points[0] = new Point(sliderRect1.Left, sliderRect1.Top);
            points[1] = new Point(sliderRect1.Right, sliderRect1.Top);
            points[2] = new Point(sliderRect1.Right, sliderRect1.Bottom);
            // The bottom-left corner is raised by a quarter of the height, so the slanted lower
            // edge points toward the selection.
            points[3] = new Point(sliderRect1.Left, sliderRect1.Bottom - sliderRect1.Height / 4);
            g.FillPolygon(brush1, points);
            g.DrawPolygon(SystemPens.ControlDarkDark, points);


            points = new Point[4];
            points[0] = new Point(sliderRect2.Left, sliderRect2.Top);
            points[1] = new Point(sliderRect2.Right, sliderRect2.Top);
            // The mirror of slider 1: here the bottom-right corner is raised.
            points[2] = new Point(sliderRect2.Right, sliderRect2.Bottom - sliderRect2.Height / 4);
            points[3] = new Point(sliderRect2.Left, sliderRect2.Bottom);
            g.FillPolygon(brush2, points);
            g.DrawPolygon(SystemPens.ControlDarkDark, points);



            if (TickFrequency > 0)
            {
                // Ticks are placed at Minimum plus multiples of TickFrequency. Example: range
                // 0..10 with frequency 3 gives ticks at 0, 3, 6 and 9, and none at 10. Each tick
                // is 2 pixels tall and drawn below the bar.
                for (int i = Minimum; i <= Maximum; i += TickFrequency)
                {
                    double p = (double)(i - Minimum) / Range;
                    int x = barMarginX + (int)(p * barWidth);
                    g.DrawLine(SystemPens.ButtonShadow, x, barMarginY + barHeight + barMarginY, x, barMarginY + barHeight + barMarginY - 2);
                }
            }
        }

        #endregion

        #region mouse handling

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (slider1Catched || slider2Catched || barSelectionCatched)
                return;

            // Only left clicks page the section. OnMouseDown, by contrast, grabs with any button.
            if (e.Button != MouseButtons.Left)
                return;

            int sliderPosition1;
            Rectangle sliderRect1;
            calculateSlider1Geometry(out sliderPosition1, out sliderRect1);

            int sliderPosition2;
            Rectangle sliderRect2;
            calculateSlider2Geometry(out sliderPosition2, out sliderRect2);

            // Clicks on a slider or between the sliders fall through both tests and change
            // nothing.
            if (e.X < sliderRect1.Left)
            {
                // Moving down, Value1 goes first so that Value2 is not clamped against the old
                // Value1.
                Value1 -= LargeChange;
                Value2 -= LargeChange;
            }

            // Moving up, Value2 goes first so that Value1 is not clamped against the old Value2.
            if (e.X > sliderRect2.Right)
            {
                Value2 += LargeChange;
                Value1 += LargeChange;
            }
        }

        /// <summary>
        /// Shifts both values by change and keeps their distance. If the shift would cross an edge,
        /// the section is pinned to that edge instead. Example: Minimum 0, Value1 2, Value2 5 and
        /// change -4 give Value1 0 and Value2 3. The slider on the leading side is always moved
        /// first, so the other setter never clamps against its old position.
        /// </summary>
        void changeBothValues(int change)
        {
            int range = Value2 - Value1;

            if (change != 0)
            {
                bool pinnedToEdge = false;

                if (Value1 + change < Minimum)
                {
                    // When pinning to Minimum, Value1 is set before Value2. When pinning to
                    // Maximum, Value2 is set first. In both cases the first assignment only widens
                    // the gap.
                    Value1 = Minimum;
                    Value2 = Minimum + range;
                    pinnedToEdge = true;
                }

                if (Value2 + change > Maximum)
                {
                    Value2 = Maximum;
                    Value1 = Maximum - range;
                    pinnedToEdge = true;
                }

                if (!pinnedToEdge)
                {
                    if (change < 0)
                    {
                        Value1 += change;
                        Value2 += change;
                    }
                    else
                    {
                        Value2 += change;
                        Value1 += change;
                    }
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (slider1Catched || slider2Catched || barSelectionCatched)
                return true;

            int change = 0;
            // keyData includes modifiers, so for example Shift+Left matches no case and goes to
            // the base class. Prior and Next are PageUp and PageDown.
            switch (keyData)
            {
                case Keys.Left:
                    change = -SmallChange;
                    break;
                case Keys.Right:
                    change = SmallChange;
                    break;
                case Keys.Prior:
                    change = -LargeChange;
                    break;
                case Keys.Next:
                    change = LargeChange;
                    break;
            }

            changeBothValues(change);


            // Returning true marks the key as handled. Unhandled keys, such as Up and Down, go to
            // the base class for normal processing.
            if (change != 0)
                return true;
            else
                return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            int sliderPosition1;
            Rectangle sliderRect1;
            calculateSlider1Geometry(out sliderPosition1, out sliderRect1);

            int sliderPosition2;
            Rectangle sliderRect2;
            calculateSlider2Geometry(out sliderPosition2, out sliderRect2);

            // The selection hit area lies between the two slider rectangles with a 1-pixel gap on
            // each side and spans the slider height. At the default size this is x 15 to 252. When
            // the sliders touch, its width is zero or negative and it contains no point.
            Rectangle barSelectionRect = new Rectangle(sliderRect1.Right + 1, sliderRect1.Top, sliderRect2.Left - sliderRect1.Right - 2, sliderRect1.Height);

            if (barSelectionRect.Contains(e.Location))
                barSelectionCatched = true;

            // The selection has priority. Slider 1 and slider 2 are then tested independently.
            if (!barSelectionCatched)
            {
                if (sliderRect1.Contains(e.Location))
                    slider1Catched = true;

                if (sliderRect2.Contains(e.Location))
                    slider2Catched = true;
            }

            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Entering or leaving releases the grab with no mouse event, and raises no MouseUp.
            if (e != null)
                base.OnMouseUp(e);

            // Clearing the grab flags also re-enables clicks and command keys. Resetting oldValue
            // makes the next selection drag take a new anchor.
            slider1Catched = false;
            slider2Catched = false;

            barSelectionCatched = false;
            oldValue = int.MinValue;

            this.Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Passing null clears the grab flags without raising MouseUp.
            OnMouseUp(null);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            OnMouseUp(null);
        }

        /// <summary>
        /// The last pointer position seen by OnMouseMove. Moves to the same point are ignored,
        /// which drops repeated move messages.
        /// </summary>
        Point previousLocation = Point.Empty;

        /// <summary>
        /// int.MinValue means no drag anchor has been taken yet. The first move of a selection
        /// drag stores the value under the cursor, and each later move shifts by the difference
        /// from it. OnMouseUp resets it to int.MinValue.
        /// </summary>
        int oldValue = int.MinValue;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // On the first move this sets the position to the current point, so that move itself
            // changes no value.
            if (previousLocation == Point.Empty)
                previousLocation = e.Location;

            if (barSelectionCatched)
            {
                slider1Catched = false;
                slider2Catched = false;
            }


            // This maps the pointer x back onto the nearest value, less the half slider width that
            // each slider is drawn off its value. The Value1 and Value2 setters then clamp the
            // result into range and against the other slider.
            if (slider1Catched && !e.Location.Equals(previousLocation))
            {
                double relativePosition = (double)(e.X - barMarginX + barHeight / 2) / barWidth;
                // Example: default width, range 0..10 and e.X 128 give (128 - 14 + 6) / 239 =
                // 0.502, which rounds to Value1 5. The setter raises Value1Changed on each
                // qualifying move, even when the value is unchanged.
                Value1 = Minimum + (int)Math.Round(relativePosition * Range);
            }

            if (slider2Catched && !e.Location.Equals(previousLocation))
            {
                double relativePosition = (double)(e.X - barMarginX - barHeight / 2) / barWidth;
                Value2 = Minimum + (int)Math.Round(relativePosition * Range);
            }

            if (barSelectionCatched && !e.Location.Equals(previousLocation))
            {
                double relativePosition = (double)(e.X - barMarginX) / barWidth;
                // Here the position is truncated rather than rounded. The cast goes toward zero,
                // so points just left of the bar map to Minimum just as points inside its first
                // step do.
                int newValue = Minimum + (int)(relativePosition * Range);
                if (oldValue == int.MinValue)
                    oldValue = newValue;

                // Example: anchor value 3 taken at x 100, then x 130 gives (116 / 239) * 10 =
                // 4.85, truncated to 4, so the change is 1. The anchor moves only when the change
                // is non-zero, so small movements add up until they cross a whole value.
                int change = newValue - oldValue;

                if (change != 0)
                {
                    changeBothValues(change);

                    oldValue = newValue;
                    this.Invalidate();
                }

            }

            previousLocation = e.Location;
        }

        /// <summary>
        /// Geometry depends on Width, so a resize needs a full repaint.
        /// </summary>
        private void SectionTrackBar_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        #endregion

        #region component designer

        /// <summary>
        /// Standard designer cleanup. Components are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default size to 267 x 49 with font-based scaling and hooks the Resize handler.
        /// The constructor calls this before setting the paint styles.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "SectionTrackBar";
            this.Size = new System.Drawing.Size(267, 49);
            this.Resize += new System.EventHandler(this.SectionTrackBar_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }

}
