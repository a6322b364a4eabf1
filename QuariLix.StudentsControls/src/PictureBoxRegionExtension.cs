/*
 * Lets the user draw, pick, move and resize rectangular regions on a PictureBox with the mouse,
 * keeping them in a shared list of Region objects. Assigning the PictureBox hooks the mouse and
 * paint handlers. MouseMove records the cursor and either hit-tests the regions to choose a border
 * part and cursor shape or, during a drag, applies the movement to the chosen region. MouseDown
 * starts either a resize, when the hit test found a part, or a new selection, when the cursor is
 * the cross. MouseUp ends the resize or turns the dragged rectangle into a new RectangularRegion,
 * and painting is handed to RegionDrawingHelper, which highlights the region at
 * selectedRegionIndex.
 */
using QuariLix.Gaze.Regions;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using Region = QuariLix.Gaze.Regions.Region;

namespace QuariLix.StudentsControls
{
    public class PictureBoxRegionExtension
    {

        #region Fields

        /// <summary>
        /// Names the part of a region's border under the cursor; the hit test sets it and the
        /// resize step uses it to choose which sides move. None means nothing is being dragged.
        /// </summary>
        public enum EdgeFragment
        {
            LeftTopCorner, TopEdge, RightTopCorner, RightEdge, RightBottomCorner, BottomEdge,
            LeftBottomCorner, LeftEdge, InsideRegion, None
        }
        /// <summary>
        /// Smallest width or height, in pixels, that a resize may leave; steps that would go below
        /// it are refused.
        /// </summary>
        const int defaultRectangleSize = 30;
        /// <summary>
        /// Half-width, in pixels, of the band around each border line and corner in which the
        /// cursor counts as being on that part.
        /// </summary>
        const int selectingMargin = 10;
        PictureBox pictureBox;
        List<Region> regions = new List<Region>();
        /// <summary>
        /// Calibration area coordinates handed to the drawing helper on every paint.
        /// </summary>
        int calibrationAreaX;
        int calibrationAreaY;
        /// <summary>
        /// Flaga - zaznaczam obszar
        /// </summary>
        bool isSelecting;
        /// <summary>
        /// Flaga - modyfikuję obszar
        /// </summary>
        bool isResizing;
        /// <summary>
        /// Point where the mouse button went down; together with x1/y1 it spans a newly drawn
        /// rectangle.
        /// </summary>
        int x0;
        int y0;
        /// <summary>
        /// Latest cursor position from MouseMove; both the hit test and the resize step read it.
        /// </summary>
        int x1;
        int y1;
        /// <summary>
        /// Cursor position at which the last resize step was applied; each step moves the chosen
        /// sides by x1 - prevX and y1 - prevY.
        /// </summary>
        int prevX;
        int prevY;
        Region editedRegion = null;
        /// <summary>
        /// Index into regions of the highlighted region, or -1 when there is none; setEditedRegion
        /// keeps it in step with editedRegion.
        /// </summary>
        int selectedRegionIndex = -1;
        EdgeFragment selectedEdge = EdgeFragment.None;
        readonly Brush maskBrush = new SolidBrush(Color.FromArgb(127, Color.White));
        #endregion Fields


        #region Properties

        public PictureBox PictureBox
        {
            get
            {
                return this.pictureBox;
            }
            set
            {
                // Unhooks the handlers from the previous box, so a replaced box stops driving this
                // object.
                if (this.pictureBox != null)
                {
                    this.pictureBox.MouseDown -= new MouseEventHandler(this.regionsPictureBox_MouseDown);
                    this.pictureBox.MouseMove -= new MouseEventHandler(this.regionsPictureBox_MouseMove);
                    this.pictureBox.MouseUp -= new MouseEventHandler(this.regionsPictureBox_MouseUp);
                    this.pictureBox.Paint -= new PaintEventHandler(regionsPictureBox_Paint);
                }
                
                this.pictureBox = value;
                this.pictureBox.MouseDown += new MouseEventHandler(this.regionsPictureBox_MouseDown);
                this.pictureBox.MouseMove += new MouseEventHandler(this.regionsPictureBox_MouseMove);
                this.pictureBox.MouseUp += new MouseEventHandler(this.regionsPictureBox_MouseUp);
                this.pictureBox.Paint += new PaintEventHandler(regionsPictureBox_Paint);
            }
        }

        /// <summary>
        /// Border of the region being edited. It reads the editedRegion field, which the hit test
        /// sets before isResizing can become true.
        /// </summary>
        Geometry.Rectangle editedRegionBorder{ get { return editedRegion.Border; } }

        #endregion Properties

        public PictureBoxRegionExtension(PictureBox pictureBox, List<Region> regions, int? calibrationAreaX, int? calibrationAreaY)
        {
            // A missing coordinate is stored as -1.
            this.calibrationAreaX = calibrationAreaX == null ? -1 : (int)calibrationAreaX;
            this.calibrationAreaY = calibrationAreaY == null ? -1 : (int)calibrationAreaY;

            this.PictureBox = pictureBox;
            // The list is kept by reference, so regions added by drawing here appear in the
            // caller's list as well.
            this.regions = regions;
        }

        #region Methods
        #region My
        /// <summary>
        /// Hit-tests the cursor (x1, y1) against each region in list order and stops at the first
        /// match, setting selectedEdge, the cursor shape and the edited region. With no match it
        /// clears the selection and returns false. Corners are tried before the left, bottom and
        /// right bands, whose ranges also cover the corners, so a point near a corner gets the
        /// corner. For example, with Position (100, 50) and the cursor at (105, 52), the top band
        /// needs x of at least 110 and fails, so LeftTopCorner wins.
        /// </summary>
        bool detectAreaFromCursorPosition()
        {
            for (int i=0; i<regions.Count;i++)
            {
                Region region = regions[i];
                if (x1 >= region.Border.Position.X + selectingMargin && x1 <= region.Border.Position.X + region.Border.Width - selectingMargin && y1 >= region.Border.Position.Y - selectingMargin && y1 <= region.Border.Position.Y + selectingMargin)
                {
                    pictureBox.Cursor = Cursors.SizeNS;
                    selectedEdge = EdgeFragment.TopEdge;
                    this.setEditedRegion(i);
                    return true;
                }
                if (x1 >= region.Border.Position.X - selectingMargin && x1 <= region.Border.Position.X + selectingMargin && y1 >= region.Border.Position.Y - selectingMargin && y1 <= region.Border.Position.Y + selectingMargin)
                {

                    selectedEdge = EdgeFragment.LeftTopCorner;
                    pictureBox.Cursor = Cursors.SizeNWSE;
                    this.setEditedRegion(i);
                    return true;
                }
                if (x1 >= region.Border.Position.X + region.Border.Width - selectingMargin && x1 <= region.Border.Position.X + region.Border.Width + selectingMargin && y1 <= region.Border.Position.Y + region.Border.Height + selectingMargin && y1 >= region.Border.Position.Y + region.Border.Height - selectingMargin)
                {

                    selectedEdge = EdgeFragment.RightBottomCorner;
                    pictureBox.Cursor = Cursors.SizeNWSE;
                    this.setEditedRegion(i);
                    return true;
                }
                if (y1 >= region.Border.Position.Y + region.Border.Height - selectingMargin && y1 <= region.Border.Position.Y + region.Border.Height + selectingMargin && x1 >= region.Border.Position.X - selectingMargin && x1 <= region.Border.Position.X + selectingMargin)
                {
                    pictureBox.Cursor = Cursors.SizeNESW;
                    selectedEdge = EdgeFragment.LeftBottomCorner;
                    this.setEditedRegion(i);
                    return true;
                }
                if (y1 >= region.Border.Position.Y - selectingMargin && y1 <= region.Border.Position.Y + selectingMargin && x1 >= region.Border.Position.X + region.Border.Width - selectingMargin && x1 <= region.Border.Position.X + region.Border.Width + selectingMargin)
                {
                    pictureBox.Cursor = Cursors.SizeNESW;
                    this.setEditedRegion(i);
                    selectedEdge = EdgeFragment.RightTopCorner;
                    return true;
                }

                if (x1 >= region.Border.Position.X - selectingMargin && x1 <= region.Border.Position.X + selectingMargin && y1 >= region.Border.Position.Y - selectingMargin && y1 <= region.Border.Position.Y + region.Border.Height + selectingMargin)
                {
                    pictureBox.Cursor = Cursors.SizeWE;
                    selectedEdge = EdgeFragment.LeftEdge;
                    this.setEditedRegion(i);
                    return true;
                }
                if (x1 >= region.Border.Position.X - selectingMargin && x1 <= region.Border.Position.X + region.Border.Width + selectingMargin && y1 <= region.Border.Position.Y + region.Border.Height + selectingMargin && y1 >= region.Border.Position.Y + region.Border.Height - selectingMargin)
                {
                    pictureBox.Cursor = Cursors.SizeNS;
                    selectedEdge = EdgeFragment.BottomEdge;
                    this.setEditedRegion(i);
                    return true;
                }
                if (x1 >= region.Border.Position.X + region.Border.Width - selectingMargin && x1 <= region.Border.Position.X + region.Border.Width + selectingMargin && y1 >= region.Border.Position.Y - selectingMargin && y1 <= region.Border.Position.Y + region.Border.Height + selectingMargin)
                {
                    selectedEdge = EdgeFragment.RightEdge;
                    pictureBox.Cursor = Cursors.SizeWE;
                    this.setEditedRegion(i);
                    return true;
                }

                // Inside test: the cursor must be at least selectingMargin from the left and right
                // sides, while vertically it may lie up to selectingMargin past the top or bottom.
                if (x1 - selectingMargin >= region.Border.Position.X && x1 + selectingMargin <= region.Border.Position.X + region.Border.Size.Width && y1 + selectingMargin >= region.Border.Position.Y && y1 - selectingMargin <= region.Border.Position.Y + region.Border.Size.Height)
                {
                    //Środek regionu
                    pictureBox.Cursor = Cursors.Hand;
                    selectedEdge = EdgeFragment.InsideRegion;
                    this.setEditedRegion(i);
                    return true;
                }
            }
            // Nothing was hit, so the highlighted region is cleared.
            this.setEditedRegion(-1);
            return false;
        }
        /// <summary>
        /// Returns true when applying the pending delta (cursor minus prev) to the dragged part
        /// would make the rectangle smaller than defaultRectangleSize. Corners are rejected when
        /// either side would be too small. For example, with a width of 40 and the right edge
        /// dragged 15 px left, 25 &lt; 30 and the step is refused.
        /// </summary>
        private bool validateEditedRectangleSize(Geometry.Rectangle editedRectangle)
        {
            int right = editedRectangle.Right;
            int left = editedRectangle.Left;
            int top = editedRectangle.Top;
            int bottom = editedRectangle.Bottom;
            switch (selectedEdge)
            {
                case EdgeFragment.BottomEdge:
                    bottom += y1 - prevY;
                    return bottom - top < defaultRectangleSize;
                case EdgeFragment.TopEdge:
                    top += y1 - prevY;
                    return bottom - top < defaultRectangleSize;
                case EdgeFragment.LeftEdge:
                    left += x1 - prevX;
                    return right - left < defaultRectangleSize;
                case EdgeFragment.LeftBottomCorner:
                    left += x1 - prevX;
                    bottom += y1 - prevY;
                    return right - left < defaultRectangleSize || bottom - top < defaultRectangleSize;
                case EdgeFragment.LeftTopCorner:
                    left += x1 - prevX;
                    top += y1 - prevY;
                    return right - left < defaultRectangleSize || bottom - top < defaultRectangleSize;
                case EdgeFragment.RightBottomCorner:
                    right += x1 - prevX;
                    bottom += y1 - prevY;
                    return right - left < defaultRectangleSize || bottom - top < defaultRectangleSize;
                case EdgeFragment.RightEdge:
                    right += x1 - prevX;
                    return right - left < defaultRectangleSize;
                case EdgeFragment.RightTopCorner:
                    right += x1 - prevX;
                    top += y1 - prevY;
                    return right - left < defaultRectangleSize || bottom - top < defaultRectangleSize;
                // InsideRegion and None fall here, so moving a whole region is never refused for
                // its size.
                default:
                    return false;
            }
        }
        /// <summary>
        /// Applies one drag step: it shifts the sides named by selectedEdge by the cursor movement
        /// since prevX/prevY, then advances prev only on the axes that moved. InsideRegion shifts
        /// all four sides, which moves the region without changing its size. For example, with
        /// RightEdge, prevX 200 and x1 207, right grows by 7 and prevX becomes 207.
        /// </summary>
        void resizingEditedRegion(Region editedRegion)
        {
            // A refused step returns before prev is updated, so later moves are measured from the
            // last accepted point and the side follows again once the size allows it.
            if (validateEditedRectangleSize(editedRegionBorder))
            {
                return;
            }

            int right = editedRegionBorder.Right;
            int left = editedRegionBorder.Left;
            int top = editedRegionBorder.Top;
            int bottom = editedRegionBorder.Bottom;
            switch (selectedEdge)
            {
                case EdgeFragment.LeftBottomCorner:
                    left += x1 - prevX;
                    bottom += y1 - prevY;
                    prevX = x1;
                    prevY = y1;
                    break;
                case EdgeFragment.LeftEdge:
                    left += x1 - prevX;
                    prevX = x1;
                    break;
                case EdgeFragment.LeftTopCorner:
                    left += x1 - prevX;
                    top += y1 - prevY;
                    prevX = x1;
                    prevY = y1;
                    break;
                case EdgeFragment.RightBottomCorner:
                    right += x1 - prevX;
                    bottom += y1 - prevY;
                    prevX = x1;
                    prevY = y1;
                    break;
                case EdgeFragment.RightEdge:
                    right += x1 - prevX;
                    prevX = x1;
                    break;
                case EdgeFragment.RightTopCorner:
                    right += x1 - prevX;
                    top += y1 - prevY;
                    prevX = x1;
                    prevY = y1;
                    break;
                case EdgeFragment.TopEdge:
                    top += y1 - prevY;
                    prevY = y1;
                    break;
                case EdgeFragment.BottomEdge:
                    bottom += y1 - prevY;
                    prevY = y1;
                    break;
                case EdgeFragment.InsideRegion:
                    right += x1 - prevX;
                    left += x1 - prevX;
                    top += y1 - prevY;
                    bottom += y1 - prevY;
                    prevX = x1;
                    prevY = y1;
                    break;
                default:
                    return;
            }
            // ChangePositionAndSize takes the sides in left, top, right, bottom order; the repaint
            // shows the new outline.
            editedRegion.ChangePositionAndSize(left, top, right, bottom);
            pictureBox.Invalidate();
        }

        /// <summary>
        /// Switches the highlighted region by index, where -1 means none. It repaints only when the
        /// index changes, so hovering over the same region does not trigger repaints.
        /// </summary>
        void setEditedRegion(int newSelectedRegionIndex)
        {
            if(newSelectedRegionIndex != this.selectedRegionIndex)
            {
                this.editedRegion = (newSelectedRegionIndex >= 0) ? this.regions[newSelectedRegionIndex] : null;
                this.selectedRegionIndex = newSelectedRegionIndex;
                this.pictureBox.Invalidate();
            }
        }


        #endregion My
        private void regionsPictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Draws nothing while the box has no image.
            if (this.PictureBox.Image != null)
            {
                Graphics g = e.Graphics;
                // No extra region is passed, so only the selected region gets handles.
                Region redRegion = null;
                RegionDrawingHelper.UpdateRegionsPreview(g, this.regions, this.calibrationAreaX, this.calibrationAreaY, this.selectedRegionIndex, redRegion);
            }
        }

        void regionsPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // The press point seeds both the corner of a new rectangle (x0, y0) and the resize
            // reference (prevX, prevY).
            prevX = x0 = e.X;
            prevY = y0 = e.Y;
            // The hit test reads x1/y1, which hold the position from the last MouseMove, not from
            // this event.
            isResizing = detectAreaFromCursorPosition();


            //Sprawdź, czy pod kursorem znajduje się właściwa część obszaru. Jeśli tak - ustaw flagę isResizing na true.

            if (this.pictureBox.Cursor == Cursors.Cross)
                isSelecting = true;
        }

        void regionsPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            // Stores the cursor first, because both the resize step and the hit test read x1/y1.
            x1 = e.X;
            y1 = e.Y;

            if (isResizing)
            {
                resizingEditedRegion(editedRegion);
            }
            else if (!detectAreaFromCursorPosition())
            {
                // Nothing is under the cursor; the cross shows that a press will start a new
                // region.
                pictureBox.Cursor = Cursors.Cross;
            }
        }

        void regionsPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            // Ending a resize keeps the region highlighted but drops the dragged part, so later
            // moves hit-test again.
            if (isResizing)
            {
                this.isResizing = false;
                this.isSelecting = false;
                this.selectedEdge = EdgeFragment.None;
            }
            else
            {
                // Neither a resize nor a selection started on the press, so there is nothing to
                // finish.
                if (!isSelecting) return;

                Geometry.Rectangle border;

                isSelecting = false;

                string name = "newArea";
                // Normalizes the drag so either direction works: a press at (150, 100) and a last
                // move to (50, 40) give corner (50, 40), size 100 by 60 and position (100, 70),
                // the rectangle's center, which is what RectangularRegion receives.
                Point startingPoint = new Point(Math.Min(x0, x1), Math.Min(y0, y1));
                Geometry.Size size = new Geometry.Size(Math.Abs(x0 - x1), Math.Abs(y0 - y1));
                Geometry.Point position = new Geometry.Point(startingPoint.X + size.Width / 2, startingPoint.Y + size.Height / 2);
                Region r = new RectangularRegion(name, position, size);

                border = r.Border;


                // A click without dragging gives zero width or height and adds nothing; the box is
                // repainted either way.
                if (!string.IsNullOrWhiteSpace(r.Name) && border.Width > 0 && border.Height > 0)
                {
                    regions.Add(r);
                }
                pictureBox.Invalidate();
            }
        }

        #endregion Methods
    }

}
