/*
 * Draws one address cell of the host grid. Update picks a foreground and a background brush,
 * either from the cell's own state or from an overriding dynamic status. It then fills the cell
 * rectangle inset by one unit on each side and centres the cell's address text inside it. The
 * cell's place is its column and row index times the host's ColumnWidth and RowHeight, so the host
 * must set those before Update draws anything. Setting AddressCellState or DynamicVisualState
 * redraws at once.
 */
using System.Windows;
using System.Windows.Media;
using System.Globalization;

namespace Ixmebex.UIControls
{
    public class CellDrawingVisual : DrawingVisual, IVisual
    {
        /// <summary>
        /// This is dark grey rather than black, so the address of an invalid cell in a quick-set
        /// band stays faintly readable on the black background. Other invalid cells draw black text
        /// on black.
        /// </summary>
        static private Brush m_InvalidForegroundBrushForQuickSet = new SolidColorBrush(Color.FromRgb(40, 40, 40));

        static private Brush m_InvalidForegroundBrush = Brushes.Black;
        static private Brush m_InvalidBackgroundBrush = Brushes.Black;

        static private Brush m_UnUsedForegroundBrush = Brushes.LightSkyBlue;
        static private Brush m_UnUsedBackgroundBrush = Brushes.Black;

        static private Brush m_UsedForegroundBrush = Brushes.Black;
        static private Brush m_UsedBackgroundBrush = Brushes.Tomato;

        static private Brush m_UsedByPulsePositionModeForegroundBrush = Brushes.Black;
        static private Brush m_UsedByPulsePositionModeBackgroundBrush = Brushes.SandyBrown;
        
        static private Brush m_SelectedForegroundBrush = Brushes.Black;
        static private Brush m_SelectedBackgroundBrush = Brushes.Lime;

        private Ixmebex.UI.AddressCell m_AddressCell;
        private FastAddressGridElement m_VisualHost;
        /// <summary>
        /// Starts as UseAddressCellStatus, so by default the colours follow the cell's own state.
        /// Selected forces the selected colours whatever that state is.
        /// </summary>
        private Ixmebex.UI.DynamicVisualStatus m_DynamicVisualState;

        public Ixmebex.UI.AddressCell AddressCell
        {
            get
            {
                return m_AddressCell;
            }
        }

        public Ixmebex.UI.Status AddressCellState
        {
            get
            {
                // With no cell, the state reads as Unused and a set is ignored without redrawing.
                if (m_AddressCell != null)
                {
                    return m_AddressCell.State;
                }
                return Ixmebex.UI.Status.Unused;
            }
            set
            {
                if (m_AddressCell != null)
                {
                    m_AddressCell.State = value;
                    Update();
                }
            }
        }

        public Ixmebex.UI.DynamicVisualStatus DynamicVisualState
        {
            get
            {
                return m_DynamicVisualState;
            }
            set
            {
                m_DynamicVisualState = value;
                Update();
            }
        }

        public CellDrawingVisual(Ixmebex.UI.AddressCell addrCell, FastAddressGridElement visualHost)
        {
            m_VisualHost = visualHost;
            m_AddressCell = addrCell;
            m_DynamicVisualState = Ixmebex.UI.DynamicVisualStatus.UseAddressCellStatus;
        }

        /// <summary>
        /// Gives the same rectangle that Update fills before padding: column 3 and row 2 with a 40
        /// × 20 cell give (120, 40, 40, 20).
        /// </summary>
        public Rect GetCellRect()
        {
            return new Rect(AddressCell.ColumnIndex * m_VisualHost.ColumnWidth,
                            AddressCell.RowIndex * m_VisualHost.RowHeight,
                            m_VisualHost.ColumnWidth,
                            m_VisualHost.RowHeight);
        }

        public void Update()
        {
            Brush fg = null;
            Brush bg = null;

            if (m_VisualHost.ColumnWidth <= 0 || m_VisualHost.RowHeight <= 0)
            {
                // This can happen when the container is resized so small that each cell has been
                // reduced to 0 size.  (This can happen when user tries to minimise the container).
                return;
            }

            // A DynamicVisualState other than UseAddressCellStatus or Selected leaves both brushes
            // null, so the background rectangle is drawn without a fill.
            if (DynamicVisualState == Ixmebex.UI.DynamicVisualStatus.UseAddressCellStatus)
            {
                switch (AddressCell.State)
                {
                    case Ixmebex.UI.Status.Selected:
                        fg = m_SelectedForegroundBrush;
                        bg = m_SelectedBackgroundBrush;
                        break;

                    case Ixmebex.UI.Status.Unused:
                        fg = m_UnUsedForegroundBrush;
                        bg = m_UnUsedBackgroundBrush;
                        break;

                    case Ixmebex.UI.Status.Used:
                        fg = m_UsedForegroundBrush;
                        bg = m_UsedBackgroundBrush;
                        break;

                    case Ixmebex.UI.Status.UsedByPulsePositionMode:
                        fg = m_UsedByPulsePositionModeForegroundBrush;
                        bg = m_UsedByPulsePositionModeBackgroundBrush;
                        break;

                    case Ixmebex.UI.Status.Invalid:
                    default:
                        // Only the foreground depends on the band; the background of an invalid
                        // cell is black for every band.
                        if (AddressCell.BandType == Ixmebex.UI.BandType.QuickSetWB1 ||
                            AddressCell.BandType == Ixmebex.UI.BandType.QuickSetWB2)
                        {
                            fg = m_InvalidForegroundBrushForQuickSet;
                        }
                        else
                        {
                            fg = m_InvalidForegroundBrush;
                        }
                        bg = m_InvalidBackgroundBrush;
                        break;
                }
            }
            else if (DynamicVisualState == Ixmebex.UI.DynamicVisualStatus.Selected)
            {
                fg = m_SelectedForegroundBrush;
                bg = m_SelectedBackgroundBrush;
            }

            DrawingContext dc = this.RenderOpen();

            Rect cell = new Rect(AddressCell.ColumnIndex * m_VisualHost.ColumnWidth,
                                 AddressCell.RowIndex * m_VisualHost.RowHeight,
                                 m_VisualHost.ColumnWidth,
                                 m_VisualHost.RowHeight);

            // The fill is inset by 1 on each side, so the example cell fills (121, 41, 38, 18). A
            // cell 2 or less across gets a fill of zero width rather than a negative one.
            Rect cellPadded = cell;
            cellPadded.X += 1;
            cellPadded.Y += 1;
            cellPadded.Width = cell.Width > 2 ? cell.Width - 2 : 0;
            cellPadded.Height = cell.Height > 2 ? cell.Height - 2 : 0;
            dc.DrawRectangle(bg, null, cellPadded);

            FormattedText addrText = new FormattedText(
            AddressCell.Address,
            CultureInfo.CurrentCulture,
            FlowDirection.LeftToRight,
            new Typeface("Verdana"),
            m_VisualHost.FontSize,
            fg);

            // This is CRITICAL for DPI.
            Size pt_Bound = WinformUtils.ConvertDIUToPixels(new Size(addrText.Width, addrText.Height));

            // The text is centred by subtracting its pixel size from the padded cell: a fill 38
            // wide and text 20 pixels wide put it at 121 + 9 = 130.
            Point pt = new Point(cellPadded.Left + (cellPadded.Width - pt_Bound.Width) / 2, cellPadded.Top + (cellPadded.Height - pt_Bound.Height) / 2);
            dc.DrawText(addrText, pt);
            dc.Close();
        }
    }
}
