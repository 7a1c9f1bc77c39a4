/*
 * Draws an address grid as WPF child visuals and turns mouse input into a selection of address
 * cells. Assigning BandType rebuilds everything: CreateAllVisuals sets the row and column counts
 * and fills m_VisualCollection with a background, grid lines and one CellDrawingVisual per cell;
 * CalculateTableParameters derives cell and font sizes from the element size;
 * UpdateExistingVisuals asks each child to redraw. Mouse down and move show a provisional
 * selection through DynamicVisualState, and release commits AddressCellState, updates
 * m_SelectedCells and raises SelectionChangedEvent. Three flags switch cells between Unused and
 * Invalid, and m_SelectedCells must keep track of which cells are Selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Ixmebex.UI;

namespace Ixmebex.UIControls
{
    public class FastAddressGridElement : FrameworkElement
    {
        /// <summary>
        /// Raised with this element and the sorted list of selected AddressCell objects after a
        /// mouse release changes the selection; the public clearing methods, SetCellState and the
        /// flag setters do not raise it.
        /// </summary>
        public event AddressCell.SelectionChangedDelegate SelectionChangedEvent;

        /// <summary>
        /// Defaults to WB1, but no cells exist until BandType is assigned, because only its setter
        /// calls CreateAllVisuals.
        /// </summary>
        private BandType m_BandType = BandType.WB1;
        public BandType BandType
        {
            get { return m_BandType; }
            // Every assignment, even of the current value, empties the selection list and rebuilds
            // all cells from scratch, so states set earlier through SetCellState are lost and must
            // be applied again.
            set
            {
                m_BandType = value;
                m_SelectedCells.Clear();
                CreateAllVisuals();
                // Runs after CreateAllVisuals has set the row and column counts for the new band.
                CalculateTableParameters(new Size(ActualWidth, ActualHeight));
                UpdateExistingVisuals();
            }
        }

        /// <summary>
        /// Rows and columns of the cell grid for each band; CreateAllVisuals makes rows times
        /// columns cells, for example 15 × 14 = 210 for WB1 and 1 × 2 = 2 for AODC.
        /// </summary>
        private static readonly int AODC_ROWS = 1;
        private static readonly int AODC_COLS = 2;
        private static readonly int QSWB1_ROWS = 5;
        private static readonly int QSWB1_COLS = 3;
        private static readonly int QSWB2_ROWS = 4;
        private static readonly int QSWB2_COLS = 4;
        private static readonly int HPR_ROWS = 9;
        private static readonly int HPR_COLS = 9;
        private static readonly int WB1_ROWS = 15;
        private static readonly int WB1_COLS = 14;
        private static readonly int WB2_ROWS = 14;
        private static readonly int WB2_COLS = 15;
        private static readonly int WB2_PLUS_ROWS = 14;
        private static readonly int WB2_PLUS_COLS = 14;

        /// <summary>
        /// The AddressCell objects currently in Selected state; every add is preceded by a Contains
        /// check so no cell appears twice, and FireSelectionChanged sorts it before publishing.
        /// </summary>
        private List<AddressCell> m_SelectedCells = new List<AddressCell>();

        /// <summary>
        /// Also passed to every AddressCell that CreateAllVisuals builds, so it governs cells
        /// created after a later BandType change too.
        /// </summary>
        private bool m_bAllowHPR300;
        /// <summary>
        /// Set if the HPR300-400 addresses are to be selectable
        /// </summary>
        public bool AllowHPR300
        {
            get { return m_bAllowHPR300; }
            // Acts only on a real change and only while the band is HPR300_400; for other bands
            // the value is just stored for the next rebuild.
            set
            {
                if (m_bAllowHPR300 != value)
                {
                    m_bAllowHPR300 = value;
                    // Update the status of the selected HPR addresses accordingly
                    if (BandType == BandType.HPR300_400)
                    {
                        foreach (DrawingVisual dv in m_VisualCollection)
                        {
                            CellDrawingVisual cdv = dv as CellDrawingVisual;
                            // Only cells whose number minus HPR_BASE is in HPRSpecificAddressList
                            // are affected; other HPR cells keep their state.
                            if (cdv != null && AddressCell.HPRSpecificAddressList.Contains(cdv.AddressCell.AddressAsNumber() - AddressCell.HPR_BASE))
                            {
                                // Enabling turns only Invalid cells back to Unused; disabling
                                // forces every listed cell to Invalid, even a Selected one, and
                                // drops it from the list without raising SelectionChangedEvent.
                                if (cdv.AddressCellState == Status.Invalid && m_bAllowHPR300)
                                {
                                    // Now allowed, set to unused status
                                    cdv.AddressCellState = Status.Unused;
                                }
                                else if (m_bAllowHPR300 == false)
                                {
                                    cdv.AddressCellState = Status.Invalid;
                                    m_SelectedCells.Remove(cdv.AddressCell);
                                }
                                cdv.Update();
                            }
                        }
                    }
                }
            }
        }

        private bool m_bRestrictAddressRanges;
        public bool RestrictAddressRanges
        {
            get { return m_bRestrictAddressRanges; }
            // The value is stored on a real change, but cells are re-evaluated only for WB2 and
            // WB2_Plus, the only bands whose check in IsAddressRestricted reads this flag.
            set
            {
                // WB2 Only
                if (m_bRestrictAddressRanges != value)
                {
                    m_bRestrictAddressRanges = value;
                    if (BandType == BandType.WB2 || BandType == BandType.WB2_Plus)
                    {
                        ApplyRestrictAddressRange();
                    }
                }
            }
        }
        private bool m_bLmfAddressRanges;
        public bool LMFAddressRanges
        {
            get { return m_bLmfAddressRanges; }
            // Re-evaluates every cell whatever band is active; IsAddressRestricted reads this flag
            // for WB1, WB2 and WB2_Plus.
            set
            {
                // applicable to WB1, WB2 and WB2 Plus
                if (m_bLmfAddressRanges != value)
                {
                    m_bLmfAddressRanges = value;
                    ApplyRestrictAddressRange();
                }
            }
        }
        /// <summary>
        /// Brings cells in line with IsAddressRestricted: a restricted Unused cell becomes Invalid
        /// and an unrestricted Invalid cell becomes Unused. Selected cells keep their state even
        /// when now restricted, m_SelectedCells is not touched, and every cell is asked to redraw.
        /// </summary>
        private void ApplyRestrictAddressRange()
        {
            bool bRestricted = false;
            foreach (DrawingVisual dv in m_VisualCollection)
            {
                CellDrawingVisual cdv = dv as CellDrawingVisual;
                if (cdv != null)
                {
                    bRestricted = IsAddressRestricted(cdv.AddressCell.Address);
                    if (bRestricted == true && cdv.AddressCellState == Status.Unused)
                    {
                        cdv.AddressCellState = Status.Invalid;
                    }
                    else if (cdv.AddressCellState == Status.Invalid && bRestricted == false)
                    {
                        cdv.AddressCellState = Status.Unused;
                    }
                    cdv.Update();
                }
            }
        }
        /// <summary>
        /// Decides from a two-digit field of the address string; a field that does not parse as an
        /// integer, or any band other than WB1, WB2 and WB2_Plus, gives false. Substring throws if
        /// the address is shorter than the field it reads.
        /// </summary>
        private bool IsAddressRestricted(string sAddress)
        {
            bool bRet = false;
            int iTemp = 0;
            switch (this.BandType)
            {
                // WB1 reads characters 2 and 3, and only with the LMF flag: a field of 03 stays
                // allowed, 04 is restricted.
                case BandType.WB1:
                    if (this.m_bLmfAddressRanges)
                    {
                        if (int.TryParse(sAddress.Substring(2, 2), out iTemp))
                        {
                            bRet = (iTemp > 3);
                        }
                    }
                    break;
                // WB2 reads the first two characters; LMF allows 17 to 27 and the restrict flag
                // allows 20 to 30. The second test runs only if the first passed, so with both set
                // only 20 to 27 remain, and with neither nothing is restricted.
                case BandType.WB2:
                    if (int.TryParse(sAddress.Substring(0, 2), out iTemp))
                    {
                        if (m_bLmfAddressRanges)
                        {
                            bRet = (iTemp < 17 || iTemp > 27);
                        }
                        if (!bRet && m_bRestrictAddressRanges)
                        {
                            bRet = (iTemp < 20 || iTemp > 30);
                        }
                    }
                    break;
                // Same scheme as WB2, with LMF allowing 49 to 59 and the restrict flag 52 to 62,
                // so both together leave 52 to 59.
                case BandType.WB2_Plus:
                    if (int.TryParse(sAddress.Substring(0, 2), out iTemp))
                    {
                        if (this.m_bLmfAddressRanges)
                        {
                            bRet = (iTemp < 49 || iTemp > 59);
                        }
                        if (!bRet && m_bRestrictAddressRanges)
                        {
                            bRet = (iTemp < 52 || iTemp > 62);
                        }
                    }
                    break;
            }
            return bRet;
        }

        /// <summary>
        /// When false, IsShiftKeyDown always returns false, which disables range selection, and a
        /// click first clears any other selected cells.
        /// </summary>
        public bool Multiselect { get; set; }

        /// <summary>
        /// No cells are created here; the element stays empty until BandType is set. The visual
        /// collection is created last, and the earlier AllowHPR300 assignment still works because
        /// false equals the field default, so the setter body that walks the collection is skipped.
        /// </summary>
        public FastAddressGridElement()
        {
            // Enable pixel snapping to stop drawings looking fuzzy
            this.SnapsToDevicePixels = true;
            // Multiple addresses allowed by default
            this.Multiselect = true;
            // Set recommended defaults
            AllowHPR300 = false;

            // Connect event handlers
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(FastAddressGridElement_PreviewMouseLeftButtonDown);
            PreviewMouseLeftButtonUp += new MouseButtonEventHandler(FastAddressGridElement_PreviewMouseLeftButtonUp);
            PreviewMouseMove += new MouseEventHandler(FastAddressGridElement_PreviewMouseMove);
            MouseLeave += new MouseEventHandler(FastAddressGridElement_MouseLeave);
            Loaded += new RoutedEventHandler(FastAddressGridElement_Loaded);
            SizeChanged += new SizeChangedEventHandler(FastAddressGridElement_SizeChanged);

            // Create our visual collection
            m_VisualCollection = new VisualCollection(this);
        }

        /// <summary>
        /// Recomputes the cached cell and font sizes for the new size, then redraws all children;
        /// row and column counts stay as they are, since only CreateAllVisuals sets them.
        /// </summary>
        void FastAddressGridElement_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CalculateTableParameters(e.NewSize);
            UpdateExistingVisuals();
        }

        /// <summary>
        /// Repeats the size calculation with the laid-out ActualWidth and ActualHeight, so drawing
        /// after load uses real dimensions rather than the field defaults.
        /// </summary>
        void FastAddressGridElement_Loaded(object sender, RoutedEventArgs e)
        {
            // Update our visuals
            CalculateTableParameters(new Size(ActualWidth, ActualHeight));
            UpdateExistingVisuals();
        }

        #region Public Properties and Methods
        /// <summary>
        /// Returns the font size used to draw texts for this grid
        /// </summary>
        public double FontSize
        {
            // Never below 7; see CalculateTableParameters.
            get
            {
                return m_FontSize;
            }
        }

        /// <summary>
        /// Returns a Rect representing the whole elemnt area
        /// </summary>
        public Rect ClientRect
        {
            get
            {
                // Built from Width and Height, which WPF leaves as NaN unless set explicitly, not
                // from the laid-out ActualWidth and ActualHeight.
                return new Rect(0, 0, Width, Height);
            }
        }

        /// <summary>
        /// Returns a Rect representing the grid area
        /// </summary>
        public Rect GridRect
        {
            get
            {
                // Uses the truncated integer cell sizes, so it can be a little smaller than the
                // element: 15 columns of 50 and 14 rows of 25 give 750 × 350. MeasureOverride
                // falls back to this size when offered infinite space.
                return new Rect(0, 0, m_ColumnCount * m_ColumnWidth, m_RowHeight * m_RowCount);
            }
        }
        /// <summary>
        /// Returns the current number of columns
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return m_ColumnCount;
            }
        }

        /// <summary>
        /// Returns the current number of rows
        /// </summary>
        public int RowCount
        {
            get
            {
                return m_RowCount;
            }
        }

        /// <summary>
        /// Returns the current row height
        /// </summary>
        public int RowHeight
        {
            get
            {
                return m_RowHeight;
            }
        }

        /// <summary>
        /// Returns the current column width
        /// </summary>
        public int ColumnWidth
        {
            get
            {
                return m_ColumnWidth;
            }
        }

        /// <summary>
        /// Returns the visual collection - used by the hit test windows
        /// </summary>
        public VisualCollection VisualCollection
        {
            get
            {
                return m_VisualCollection;
            }
        }

        /// <summary>
        /// Clears all cells to Status.Unused
        /// </summary>
        public void ClearAllCellsToUnused()
        {
            // Invalid cells are left alone, so range restrictions survive; every other cell
            // becomes Unused and loses any drag preview. No SelectionChangedEvent is raised.
            foreach (DrawingVisual dv in m_VisualCollection)
            {
                CellDrawingVisual cdv = dv as CellDrawingVisual;
                if (cdv != null && cdv.AddressCellState != Status.Invalid)
                {
                    cdv.AddressCellState = Status.Unused;
                    cdv.DynamicVisualState = DynamicVisualStatus.UseAddressCellStatus;
                }
            }
            m_SelectedCells.Clear();
        }

        /// <summary>
        /// Clears all cells that are currently selected
        /// </summary>
        public void ClearSelectedCells()
        {
            // Touches only Selected cells, unlike ClearAllCellsToUnused; the mouse-down handler
            // calls it in single-select mode, and it raises no event itself.
            foreach (DrawingVisual dv in m_VisualCollection)
            {
                CellDrawingVisual cdv = dv as CellDrawingVisual;
                if (cdv != null && cdv.AddressCellState == Status.Selected)
                {
                    cdv.AddressCellState = Status.Unused;
                    cdv.DynamicVisualState = DynamicVisualStatus.UseAddressCellStatus;
                }
            }
            m_SelectedCells.Clear();
        }

        /// <summary>
        /// Writes the state straight onto the AddressCell of every cell with that address, so the
        /// Unused or Invalid range rules are not reapplied here. The same pass then rebuilds
        /// m_SelectedCells from the states of all cells.
        /// </summary>
        public bool SetCellState(string address, Status state)
        {
            bool bRet = false;
            foreach (DrawingVisual dv in m_VisualCollection)
            {
                CellDrawingVisual cdv = dv as CellDrawingVisual;
                if (cdv != null)
                {
                    if (cdv.AddressCell.Address == address)
                    {
                        cdv.AddressCell.State = state;
                        cdv.Update();
                    }

                    // Runs for every cell, not only the matching one, so afterwards the list holds
                    // exactly the cells that are Selected.
                    if (cdv.AddressCell.State == Status.Selected)
                    {
                        if (m_SelectedCells.Contains(cdv.AddressCell) == false)
                        {
                            this.m_SelectedCells.Add(cdv.AddressCell);
                        }
                        bRet = true;
                    }
                    else
                    {
                        if (m_SelectedCells.Contains(cdv.AddressCell) == true)
                        {
                            m_SelectedCells.Remove(cdv.AddressCell);
                        }
                    }
                }
            }

            // True when any cell in the grid is Selected after the call, not when the address was
            // found; an unknown address still returns true if other cells are selected.
            return bRet;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Creates new drawing visuals based on the current band type
        /// </summary>
        private void CreateAllVisuals()
        {
            // Any exception ends creation silently, which can leave only part of the grid in the
            // collection.
            try
            {
                switch (this.m_BandType)
                {
                    case(Ixmebex.UI.BandType.WB1):
                        m_RowCount = WB1_ROWS;
                        m_ColumnCount = WB1_COLS;
                        break;
                    case(Ixmebex.UI.BandType.WB2):
                        m_RowCount = WB2_ROWS;
                        m_ColumnCount = WB2_COLS;
                        break;
                    case(Ixmebex.UI.BandType.WB2_Plus):
                        m_RowCount = WB2_PLUS_ROWS;
                        m_ColumnCount = WB2_PLUS_COLS;
                        break;
                    case(Ixmebex.UI.BandType.HPR300_400):
                        m_RowCount = HPR_ROWS;
                        m_ColumnCount = HPR_COLS;
                        break;
                    case(Ixmebex.UI.BandType.QuickSetWB1):
                        m_RowCount = QSWB1_ROWS;
                        m_ColumnCount = QSWB1_COLS;
                        break;
                    case(Ixmebex.UI.BandType.QuickSetWB2):
                        m_RowCount = QSWB2_ROWS;
                        m_ColumnCount = QSWB2_COLS;
                        break;
                    case(Ixmebex.UI.BandType.AODC):
                        m_RowCount = AODC_ROWS;
                        m_ColumnCount = AODC_COLS;
                        break;
                    // An unknown band returns before the collection is cleared, so the previous
                    // visuals and counts remain.
                    default:
                        return;
                }

                // We start again here, so clear out the current visual collection
                m_VisualCollection.Clear();

                // Create the slanted stripe background
                BackgroundDrawingVisual bgdv = new BackgroundDrawingVisual(this);
                // Collection order is drawing order: background first, grid lines over it, cells
                // on top; GetVisualChild indexes follow the same order.
                m_VisualCollection.Add(bgdv);

                // Create the horizontal and vertical grid lines
                GridDrawingVisual gdv = new GridDrawingVisual(this);
                m_VisualCollection.Add(gdv);

                // Create the address cell visuals
                for (int R = 0; R < m_RowCount; R++)
                {
                    // Cells are added row by row, so HitTest and every loop over the collection
                    // visit them in row-major order.
                    for (int C = 0; C < m_ColumnCount; C++)
                    {
                        AddressCell asc = new AddressCell(R,C,m_BandType, this.AllowHPR300);
                        // A cell becomes Invalid here only if AddressCell gave it Unused and the
                        // current flags restrict its address; any other initial state is kept.
                        if (asc.State == Status.Unused && IsAddressRestricted(asc.Address))
                        {
                            asc.State = Status.Invalid;
                        }
                        CellDrawingVisual cdv = new CellDrawingVisual(asc, this);
                        m_VisualCollection.Add(cdv);
                    }
                }
            }
            catch
            {
                // Ignore
            }
        }

        /// <summary>
        /// This function causes all our visuals to simply ask to be redrawn
        /// </summary>
        private void UpdateExistingVisuals()
        {
            // Only children implementing IVisual are redrawn, and an exception from one is
            // swallowed so the rest still update.
            foreach (Visual v in m_VisualCollection)
            {
                IVisual iv = v as IVisual;
                if (iv != null)
                {
                    try
                    {
                        iv.Update();
                    }
                    catch
                    {
                        // Ignore errors
                    }
                }
            }
        }
        #endregion

        #region Visual Implementation
        private VisualCollection m_VisualCollection;

        /// <summary>
        /// WPF uses these two overrides to find the children it renders and hit-tests, so they must
        /// stay in step with m_VisualCollection.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return m_VisualCollection.Count;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= m_VisualCollection.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            return m_VisualCollection[index];
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Takes all space offered; an infinite available dimension, such as inside a
            // ScrollViewer or StackPanel, takes the grid's own size.
            return new Size(double.IsInfinity(availableSize.Width) ? GridRect.Width : availableSize.Width,
                            double.IsInfinity(availableSize.Height) ? GridRect.Height : availableSize.Height);
        }

        /// <summary>
        /// Accepts the whole final size; the children are DrawingVisuals with no layout of their
        /// own, so there is nothing to arrange.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }
        #endregion

        #region Mouse Event Handling
        /// <summary>
        /// True from a left button press on this element until its release; the move handler
        /// previews only while it is set.
        /// </summary>
        private bool m_bLeftMouseDown = false;
        /// <summary>
        /// Anchor for shift ranges: set only when a plain click turns an Unused cell Selected, and
        /// kept when a plain click unselects a cell.
        /// </summary>
        private CellDrawingVisual m_FirstCellVisualInSelection;
        /// <summary>
        /// The one cell currently showing a drag preview through its DynamicVisualState, or null
        /// when there is none.
        /// </summary>
        private CellDrawingVisual m_LastDraggedOverCellVisual;

        /// <summary>
        /// Performs a hit test returning the drawing visual under the specified point if there is one
        /// </summary>
        /// <param name="pt">Point to test</param>
        /// <param name="cellRect">Returns the rect of the cell of the returned drawing visual, if any</param>
        /// <returns>Returns the drawing visual under the specified point if there is one, else returns null</returns>
        private DrawingVisual HitTest(Point pt, out Rect cellRect)
        {
            // Tests only cell visuals, in collection order, and stops at the first whose rectangle
            // contains the point; a point outside every cell gives null and Rect.Empty.
            DrawingVisual dvRet = null;
            cellRect = Rect.Empty;

            // The foreach casts each child to DrawingVisual, so every child in the collection must
            // derive from DrawingVisual or the loop throws InvalidCastException.
            foreach (DrawingVisual dv in m_VisualCollection)
            {
                CellDrawingVisual cdv = dv as CellDrawingVisual;
                if (cdv != null)
                {
                    Rect r = cdv.GetCellRect();
                    if (r.Contains(pt))
                    {
                        dvRet = dv;
                        cellRect = r;
                        break;
                    }
                }
            }
            return dvRet;
        }

        /// <summary>
        /// Notifies anyone listening of a change in the selected cells
        /// </summary>
        private void FireSelectionChanged()
        {
            // Sorts m_SelectedCells in place with CellComparer so handlers see addresses in order;
            // the list handed to them is m_SelectedCells itself.
            m_SelectedCells.Sort(new CellComparer());
            if (SelectionChangedEvent != null)
            {
                SelectionChangedEvent(this, m_SelectedCells);
            }
        }

        /// <summary>
        /// Determines whether the shift key is down or not
        /// </summary>
        /// <returns>Returns true if either of the shift keys are down, false otherwise</returns>
        private bool IsShiftKeyDown()
        {
            // Returns false whenever Multiselect is false, so range selection is unavailable in
            // single-select mode.
            return (Multiselect && (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)));
        }

        /// <summary>
        /// Determines whether the ctrl key is down or not
        /// </summary>
        /// <returns>Returns true if either of the ctrl keys are down, false otherwise</returns>
        private bool IsCtrlKeyDown()
        {
            return (Multiselect && (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)));
        }

        /// <summary>
        /// Does nothing unless the left button went down on this element and the pointer is over a
        /// cell.
        /// </summary>
        void FastAddressGridElement_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point pt = e.GetPosition((IInputElement)sender);
            Rect cellRect;
            DrawingVisual dv = HitTest(pt, out cellRect);
            if (dv != null)
            {
                // Is mouse over a cell?
                CellDrawingVisual cdvUnderMouse = dv as CellDrawingVisual;
                if (cdvUnderMouse != null && m_bLeftMouseDown)
                {
                    // With shift held, the range from the anchor is passed as VisuallyOnly;
                    // hovering the anchor cell itself, or having no anchor, does nothing.
                    if (IsShiftKeyDown())
                    {
                        if (m_FirstCellVisualInSelection != null)
                        {
                            if (cdvUnderMouse != m_FirstCellVisualInSelection)
                            {
                                SetSelectedRange(m_FirstCellVisualInSelection, cdvUnderMouse, SelectionType.VisuallyOnly);
                            }
                        }
                    }
                    else if (cdvUnderMouse != m_LastDraggedOverCellVisual)
                    {
                        // Only allow selection if the cell is unused - we don't allow reselection
                        if (cdvUnderMouse.AddressCellState == Status.Unused || cdvUnderMouse.AddressCellState == Status.Selected)
                        {
                            // Only the last cell entered keeps a preview. Leaving a cell flips its
                            // DynamicVisualState: a shown Selected goes back to
                            // UseAddressCellStatus, and anything else is set to Selected.
                            if (m_LastDraggedOverCellVisual != null)
                            {
                                // Reset our last dragged over cell
                                if (m_LastDraggedOverCellVisual.DynamicVisualState == DynamicVisualStatus.Selected)
                                {
                                    // Was temporarilly selected, so switch back
                                    m_LastDraggedOverCellVisual.DynamicVisualState = DynamicVisualStatus.UseAddressCellStatus;
                                }
                                else
                                {
                                    m_LastDraggedOverCellVisual.DynamicVisualState = DynamicVisualStatus.Selected;
                                } 
                            }

                            // Temporarilly set this cell to Status.Selected
                            if (cdvUnderMouse.AddressCellState == Status.Unused)
                            {
                                // An Unused cell previews as Selected, while a Selected cell is
                                // set to UseAddressCellStatus.
                                cdvUnderMouse.DynamicVisualState = DynamicVisualStatus.Selected;
                            }
                            else if (cdvUnderMouse.AddressCellState == Status.Selected)
                            {
                                cdvUnderMouse.DynamicVisualState = DynamicVisualStatus.UseAddressCellStatus;
                            }
                            m_LastDraggedOverCellVisual = cdvUnderMouse;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the cell under the pointer at release is committed; cells dragged over earlier were
        /// just previews. Exceptions are swallowed.
        /// </summary>
        void FastAddressGridElement_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Cleared first, so later moves stop previewing even when the release lands
                // outside every cell.
                m_bLeftMouseDown = false;

                Point pt = e.GetPosition((IInputElement)sender);
                Rect cellRect;
                DrawingVisual dv = HitTest(pt, out cellRect);
                if (dv != null)
                {
                    CellDrawingVisual cdvUnderMouse = dv as CellDrawingVisual;
                    if (cdvUnderMouse != null)
                    {
                        // A shift release commits the range: cells between the anchor and this
                        // cell by AddressAsNumber become Selected and every other Unused or
                        // Selected cell becomes Unused, so the range replaces the previous
                        // selection.
                        if (IsShiftKeyDown())
                        {
                            if (m_FirstCellVisualInSelection != null)
                            {
                                if (cdvUnderMouse != m_FirstCellVisualInSelection)
                                {
                                    SetSelectedRange(m_FirstCellVisualInSelection, cdvUnderMouse, SelectionType.VisualAndObject);
                                    FireSelectionChanged();
                                }
                            }
                        }
                        else
                        {
                            // Only allow selection if the cell is unused - we don't allow reselection
                            if (cdvUnderMouse.AddressCellState == Status.Unused || cdvUnderMouse.AddressCellState == Status.Selected)
                            {
                                // A plain click toggles: Unused becomes Selected and the new
                                // anchor, and Selected becomes Unused. Cells in any other state
                                // are ignored and raise no event.
                                if (cdvUnderMouse.AddressCellState == Status.Unused)
                                {
                                    cdvUnderMouse.AddressCellState = Status.Selected;
                                    
                                    // If we we dragged over a cell and selected it but now let go over another cell then we must correct the
                                    // visual state of the last selected one here
                                    if (m_LastDraggedOverCellVisual != null && m_LastDraggedOverCellVisual != cdvUnderMouse)
                                    {
                                        m_LastDraggedOverCellVisual.DynamicVisualState = DynamicVisualStatus.UseAddressCellStatus;
                                    }

                                    if (m_SelectedCells.Contains(cdvUnderMouse.AddressCell) == false)
                                    {
                                        m_SelectedCells.Add(cdvUnderMouse.AddressCell);
                                    }

                                    m_FirstCellVisualInSelection = cdvUnderMouse;
                                }
                                else if (cdvUnderMouse.AddressCellState == Status.Selected)
                                {
                                    if (m_SelectedCells.Contains(cdvUnderMouse.AddressCell))
                                    {
                                        m_SelectedCells.Remove(cdvUnderMouse.AddressCell);
                                    }
                                    cdvUnderMouse.AddressCellState = Status.Unused;
                                }
                                FireSelectionChanged();
                            }
                        }
                    }
                }
                // Reset on every release, so the next drag starts with no preview cell.
                m_LastDraggedOverCellVisual = null;
            }
            catch (Exception)
            {
                // ignore
            }
        }

        /// <summary>
        /// Only previews the change; stored cell states change on release.
        /// </summary>
        void FastAddressGridElement_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_bLeftMouseDown = true;

            Point pt = e.GetPosition((IInputElement)sender);
            Rect cellRect;
            DrawingVisual dv = HitTest(pt, out cellRect);
            if (dv != null)
            {
                // Is mouse over a cell?
                CellDrawingVisual cdvUnderMouse = dv as CellDrawingVisual;
                if (cdvUnderMouse != null)
                {
                    if (IsShiftKeyDown())
                    {
                        if (m_FirstCellVisualInSelection != null)
                        {
                            if (cdvUnderMouse != m_FirstCellVisualInSelection)
                            {
                                SetSelectedRange(m_FirstCellVisualInSelection, cdvUnderMouse, SelectionType.VisuallyOnly);
                            }
                        }
                    }
                    else
                    {
                        // Only allow selection if the cell is unused - we don't allow reselection
                        if (cdvUnderMouse.AddressCellState == Status.Unused || cdvUnderMouse.AddressCellState == Status.Selected)
                        {
                            // In single-select mode the existing selection is cleared first, so a
                            // Selected cell under the pointer is already Unused below and previews
                            // as Selected. Clicking the one selected cell therefore keeps it
                            // selected instead of toggling it off.
                            if (Multiselect == false)
                            {
                                // We don't want to allow multiple addresses so first of all we unselect
                                // any other currently selected cells
                                ClearSelectedCells();
                            }

                            if (cdvUnderMouse.AddressCellState == Status.Unused)
                            {
                                cdvUnderMouse.DynamicVisualState = DynamicVisualStatus.Selected;
                            }
                            else if (cdvUnderMouse.AddressCellState == Status.Selected)
                            {
                                cdvUnderMouse.DynamicVisualState = DynamicVisualStatus.UseAddressCellStatus;
                            }
                            // Recorded so the move handler knows which preview to flip when the
                            // pointer enters another cell.
                            m_LastDraggedOverCellVisual = cdvUnderMouse; 
                        }
                    }
                }
            }
        }

        void FastAddressGridElement_MouseLeave(object sender, MouseEventArgs e)
        {
            // Drops the drag preview when the pointer leaves, so no cell stays shown as
            // temporarily selected.
            if (m_LastDraggedOverCellVisual != null)
            {
                m_LastDraggedOverCellVisual.DynamicVisualState = DynamicVisualStatus.UseAddressCellStatus;
            }
            m_LastDraggedOverCellVisual = null;
        } 
        #endregion

        #region Private Members
        /// <summary>
        /// We cache the results of CalculateTableParameters for speed.
        /// </summary>
        private int m_ColumnCount = WB2_COLS;
        /// <summary>
        /// Start at the WB2 counts and fixed sizes; the counts change only in CreateAllVisuals and
        /// the sizes only in CalculateTableParameters.
        /// </summary>
        private int m_RowCount = WB2_ROWS;
        private int m_RowHeight = 25;
        private int m_ColumnWidth = 50;
        private double m_FontSize = 16;

        /// <summary>
        /// Caculates all our table dimensions, etc, for a given drawing rect.
        /// These are cached for speed purposes.
        /// </summary>
        /// <param name="newSize">Element size parameters</param>
        private void CalculateTableParameters(Size newSize)
        {
            // Cell sizes are truncated to int, and the font size is the smaller of a height-based
            // and a width-based estimate, with a floor of 7.
            double fontHeight = 0;
            double fontWidth = 0;

            // AODC cells take a fifth of their share: 400 × 200 with 2 columns and 1 row gives 40
            // × 40 cells and font estimates of 200 / 24 ≈ 8.3 and 400 / 2 / 32 = 6.25, so 6.25 is
            // raised to 7.
            if (m_BandType == BandType.AODC)
            {
                m_ColumnWidth = (int)(newSize.Width / m_ColumnCount / 5.0);
                m_RowHeight = (int)(newSize.Height / m_RowCount / 5.0);
                fontHeight = newSize.Height / m_RowCount / 24.0;
                fontWidth = newSize.Width / m_ColumnCount / 32.0;
            }
            else if (m_BandType == BandType.QuickSetWB1 || m_BandType == BandType.QuickSetWB2)
            {
                // QuickSet cells fill the area: QuickSetWB1 at 300 × 250 gives 100 × 50 cells and
                // font estimates of 50 / 1.5 ≈ 33.3 and 100 / 3.4 ≈ 29.4, so about 29.4.
                m_ColumnWidth = (int)(newSize.Width / m_ColumnCount);
                m_RowHeight = (int)(newSize.Height / m_RowCount); 
                fontHeight = (newSize.Height / m_RowCount/1.5);
                fontWidth = newSize.Width / m_ColumnCount / 3.4;
            }
            else
            {
                // Other bands keep 2 pixels off the height: WB2 at 750 × 352 gives 50 × 25 cells
                // and font estimates of 352 / 14 / 2.4 ≈ 10.5 and 50 / 3.2 ≈ 15.6, so about 10.5.
                m_ColumnWidth = (int)(newSize.Width / m_ColumnCount);
                m_RowHeight = (int)((newSize.Height-2) / m_RowCount);
                fontHeight = (newSize.Height / m_RowCount / 2.4);
                fontWidth = newSize.Width / m_ColumnCount / 3.2;
            }

            m_FontSize = (fontHeight < fontWidth) ? fontHeight : fontWidth;
            // A zero size, as before layout, gives zero cell sizes, and this floor keeps the font
            // at 7.
            if (m_FontSize < 7)
            {
                m_FontSize = 7;
            }
        }

        /// <summary>
        /// The range is inclusive by AddressAsNumber, not by grid position, and works in either
        /// direction: from 12 to 7 covers 7 through 12. Only Unused and Selected cells are
        /// considered. With VisualAndObject, cells inside become Selected and cells outside become
        /// Unused, with the list kept in step; with any other selection type no cell or list entry
        /// changes.
        /// </summary>
        private void SetSelectedRange(CellDrawingVisual from, CellDrawingVisual to, SelectionType selectionType)
        {
            int addr1 = from.AddressCell.AddressAsNumber();
            int addr2 = to.AddressCell.AddressAsNumber();
            // The two branches differ only in which endpoint serves as the lower bound.
            if (addr1 <= addr2)
            {
                // L -> R
                foreach (DrawingVisual dv in m_VisualCollection)
                {
                    CellDrawingVisual cdv = dv as CellDrawingVisual;
                    if (cdv != null)
                    {
                        if (cdv.AddressCellState == Status.Unused || cdv.AddressCellState == Status.Selected)
                        {
                            int currAddr = cdv.AddressCell.AddressAsNumber();
                            if (addr1 <= currAddr && currAddr <= addr2)
                            {
                                if (selectionType == SelectionType.VisualAndObject)
                                {
                                    cdv.AddressCellState = Status.Selected;
                                    if (m_SelectedCells.Contains(cdv.AddressCell) == false)
                                    {
                                        m_SelectedCells.Add(cdv.AddressCell);
                                    }
                                }
                            }
                            else
                            {
                                if (selectionType == SelectionType.VisualAndObject)
                                {
                                    cdv.AddressCellState = Status.Unused;
                                    if (m_SelectedCells.Contains(cdv.AddressCell))
                                    {
                                        m_SelectedCells.Remove(cdv.AddressCell);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // R -> L
                foreach (DrawingVisual dv in m_VisualCollection)
                {
                    CellDrawingVisual cdv = dv as CellDrawingVisual;
                    if (cdv != null)
                    {
                        if (cdv.AddressCellState == Status.Unused || cdv.AddressCellState == Status.Selected)
                        {
                            int currAddr = cdv.AddressCell.AddressAsNumber();
                            if (addr2 <= currAddr && currAddr <= addr1)
                            {
                                if (selectionType == SelectionType.VisualAndObject)
                                {
                                    cdv.AddressCellState = Status.Selected;
                                    if (m_SelectedCells.Contains(cdv.AddressCell) == false)
                                    {
                                        m_SelectedCells.Add(cdv.AddressCell);
                                    }
                                }
                            }
                            else
                            {
                                if (selectionType == SelectionType.VisualAndObject)
                                {
                                    cdv.AddressCellState = Status.Unused;
                                    if (m_SelectedCells.Contains(cdv.AddressCell))
                                    {
                                        m_SelectedCells.Remove(cdv.AddressCell);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
