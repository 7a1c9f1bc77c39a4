/*
 * Builds a resizable, light-dismiss WPF popup that hosts a WpfAddressSelector and reports what the
 * user picked. The constructor lays out a 2x2 grid: the selector fills the large cell and a resize
 * thumb sits in the bottom-right corner cell. Popup toggles the window, clearing the previous
 * selection and anchoring it under a target control. Selections from the inner selector are
 * forwarded through SelectionMadeEvent and recorded in a flag. When the popup closes without one,
 * subscribers get a (null, null) call instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Ixmebex.UI
{
    /// <summary>
    /// Encapsulates address selector user-input dialog, a resizable popup that
    /// allows selection of user-programmer address
    /// </summary>
    public class PopupAddressSelector
    {
        /// <summary>
        /// Handlers receive a null sender and a null selection when the popup closed without the
        /// inner selector reporting a choice.
        /// </summary>
        public delegate void SelectionMadeDelegate(object sender, List<AddressCell> selection);
        public event SelectionMadeDelegate SelectionMadeEvent;
 
        /// <summary>
        /// Side length of the resize thumb, and the size of the fixed bottom row and right column
        /// that hold it.
        /// </summary>
        readonly int THUMB_SPACE = 16;

        Popup m_PopupWindow;
        WpfAddressSelector m_WpfAddressSelector;
        
        public WpfAddressSelector AddressSelector
        {
            get { return m_WpfAddressSelector; }
        }

        public PopupAddressSelector()
        {
            m_PopupWindow = new Popup();
            // With StaysOpen false, a click outside closes the popup, which raises Closed and can
            // trigger the (null, null) notification.
            m_PopupWindow.StaysOpen = false;
            m_PopupWindow.Width = 716;
            m_PopupWindow.Height = 516;
            // These minimums equal the initial size and the lower clamps used in ThumbDragDelta.
            m_PopupWindow.MinWidth = 716;
            m_PopupWindow.MinHeight = 516;
            
            Border borderChild = new Border();
            // NaN means auto size, so the border follows the popup as it is resized.
            borderChild.Width = double.NaN;
            borderChild.Height = double.NaN;
            borderChild.HorizontalAlignment = HorizontalAlignment.Stretch;
            borderChild.VerticalAlignment = VerticalAlignment.Stretch;
            borderChild.BorderBrush = Brushes.White;
            borderChild.BorderThickness = new Thickness(1);
            borderChild.Background = Brushes.Black;

            m_PopupWindow.Child = borderChild;

            Grid chart = new Grid();
            chart.Width = double.NaN;
            chart.Height = double.NaN;
            chart.HorizontalAlignment = HorizontalAlignment.Stretch;
            chart.VerticalAlignment = VerticalAlignment.Stretch;
            chart.Background = Brushes.Black;

            borderChild.Child = chart;

            RowDefinition r1 = new RowDefinition();
            // This star row, like the star column below, takes all space left over after the fixed
            // THUMB_SPACE row or column. Its weight of 200 has no effect because it is the only
            // star entry.
            r1.Height = new GridLength(200, System.Windows.GridUnitType.Star);

            RowDefinition r2 = new RowDefinition();
            r2.Height = new GridLength(THUMB_SPACE);

            chart.RowDefinitions.Add(r1);
            chart.RowDefinitions.Add(r2);

            ColumnDefinition c1 = new ColumnDefinition();
            c1.Width = new GridLength(200, System.Windows.GridUnitType.Star);

            ColumnDefinition c2 = new ColumnDefinition();
            c2.Width = new GridLength(THUMB_SPACE);

            chart.ColumnDefinitions.Add(c1);
            chart.ColumnDefinitions.Add(c2);

            Style thumbStyle = new Style(typeof(Thumb));

            // The drag handlers are attached through the style's EventSetters. Only DragDelta does
            // any work; the started and completed handlers are empty.
            thumbStyle.Setters.Add(new EventSetter(Thumb.DragStartedEvent, new DragStartedEventHandler(ThumbDragStarted)));
            thumbStyle.Setters.Add(new EventSetter(Thumb.DragDeltaEvent, new DragDeltaEventHandler(ThumbDragDelta)));
            thumbStyle.Setters.Add(new EventSetter(Thumb.DragCompletedEvent, new DragCompletedEventHandler(ThumbDragCompleted)));
            thumbStyle.Setters.Add(new Setter(Stylus.IsPressAndHoldEnabledProperty, false));
            thumbStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Black));
            thumbStyle.Setters.Add(new Setter(Control.ForegroundProperty, Brushes.Transparent));
            thumbStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch));
            thumbStyle.Setters.Add(new Setter(Control.VerticalContentAlignmentProperty, VerticalAlignment.Stretch));
            thumbStyle.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0)));
            thumbStyle.Setters.Add(new Setter(Control.BorderBrushProperty, Brushes.Black));

            // This runtime-parsed template replaces the default thumb look with a gripper image
            // loaded from a pack resource URI.
            string thumbgripstring = "<ControlTemplate TargetType=\"{x:Type Thumb}\"> <Grid> <Image Stretch=\"None\" Source=\"/WpfFastAddressGrid;component/Gripper3Stroke11x11.png\" /> </Grid> </ControlTemplate> ";
            var encoding = new ASCIIEncoding();
            var byteArray = encoding.GetBytes(thumbgripstring);
            var stream = new System.IO.MemoryStream(byteArray);

            var context = new ParserContext();
            // The empty prefix maps to the WPF presentation namespace and "x" maps to the XAML
            // namespace, so {x:Type Thumb} resolves.
            context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");

            var templ = (ControlTemplate)System.Windows.Markup.XamlReader.Load(stream, context);

            thumbStyle.Setters.Add(new Setter(Control.TemplateProperty, templ));

            Thumb thumb = new Thumb();
            thumb.Width = THUMB_SPACE;
            thumb.Height = THUMB_SPACE;
            thumb.HorizontalAlignment = HorizontalAlignment.Stretch;
            thumb.VerticalAlignment = VerticalAlignment.Stretch;
            // The cursor also decides which axes ThumbDragDelta resizes; SizeNWSE means both.
            thumb.Cursor = Cursors.SizeNWSE;
            thumb.Style = thumbStyle;
            thumb.Margin = new Thickness(0);
            thumb.BorderThickness = new Thickness(0);
            thumb.BorderBrush = Brushes.Black;

            chart.Children.Add(thumb);
            Grid.SetRow(thumb, 1);
            Grid.SetColumn(thumb, 1);

            m_WpfAddressSelector = new WpfAddressSelector();
            m_WpfAddressSelector.Height = double.NaN;
            m_WpfAddressSelector.Width = double.NaN;
            m_WpfAddressSelector.Margin = new Thickness(0, 0, 0, 0);
            m_WpfAddressSelector.HorizontalAlignment = HorizontalAlignment.Stretch;
            m_WpfAddressSelector.VerticalAlignment = VerticalAlignment.Stretch;
            Grid.SetRow(m_WpfAddressSelector, 0);
            Grid.SetColumn(m_WpfAddressSelector, 0);

            chart.Children.Add(m_WpfAddressSelector);

            // These subscriptions are made once per instance and are never removed.
            m_WpfAddressSelector.SelectionMadeEvent += new WpfAddressSelector.SelectionMadeDelegate(m_WpfAddressSelector_SelectionMadeEvent);
            m_PopupWindow.Closed += new EventHandler(m_PopupWindow_Closed);
        }

        void ThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = sender as Thumb;

            // Each axis is clamped to 716–1280 in width and 516–900 in height. For example, width
            // 716 plus a change of +50 gives 766. Width 716 with a change of −100 gives max(616,
            // 716) = 716.
            if (thumb.Cursor == Cursors.SizeWE || thumb.Cursor == Cursors.SizeNWSE)
            {
                m_PopupWindow.Width = Math.Min(1280, Math.Max((m_PopupWindow.Width) + e.HorizontalChange, 716));
            }

            if (thumb.Cursor == Cursors.SizeNS || thumb.Cursor == Cursors.SizeNWSE)
            {
                m_PopupWindow.Height = Math.Min(900, Math.Max((m_PopupWindow.Height) + e.VerticalChange, 516));
            }
        }

        void ThumbDragStarted(object sender, DragStartedEventArgs e)
        {
        }

        void ThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Acts as a toggle. If the popup is open, it closes it, which raises Closed. Otherwise it
        /// clears the old selection and opens it anchored to popupTarget.
        /// </summary>
        public void Popup(Control popupTarget, Window parentForm)
        {
            Point relativePoint;

            if (m_PopupWindow.IsOpen)
            {
                m_PopupWindow.IsOpen = false;
            }
            else
            {
                m_WpfAddressSelector.ClearSelectedCells();

                // PointToScreen returns device pixels. TransformFromDevice converts them to
                // device-independent units so the placement is correct under DPI scaling.
                // FromVisual returns null if parentForm isn't shown, and the next line would then
                // throw.
                relativePoint = popupTarget.PointToScreen(new System.Windows.Point(0, 0));

                var source = PresentationSource.FromVisual(parentForm);
                var transformToDevice = source.CompositionTarget.TransformFromDevice.Transform(relativePoint);
                // The 4x20 rectangle starts 4 units left of the target's left edge at its bottom.
                // PlacementMode.Right places the popup at that rectangle's right side, so the
                // popup's left edge lines up with the target's left edge, unless screen bounds
                // force WPF to reposition it.
                m_PopupWindow.PlacementRectangle = new Rect(new Point(transformToDevice.X - 4, transformToDevice.Y + popupTarget.ActualHeight),
                                                            new System.Windows.Size(4,20));
                m_PopupWindow.Placement = PlacementMode.Right;
                m_PopupWindow.IsOpen = true;
            }
        }

        /// <summary>
        /// Set when the inner selector reports a choice and cleared after each close, so every
        /// opening starts unset.
        /// </summary>
        bool m_bOKorCancelPressed = false;

        void m_WpfAddressSelector_SelectionMadeEvent(object sender, List<AddressCell> selection)
        {
            // The flag is set before forwarding, so the Closed handler won't also send a null
            // notification for this opening.
            m_bOKorCancelPressed = true;

            if (SelectionMadeEvent != null)
            {
                SelectionMadeEvent(sender, selection);
            }
        }

        void m_PopupWindow_Closed(object sender, EventArgs e)
        {
            // A close with no reported choice, from an outside click or a second Popup call,
            // notifies subscribers with null sender and null selection.
            if (m_bOKorCancelPressed == false && SelectionMadeEvent != null)
            {
                SelectionMadeEvent(null, null);
            }

            m_bOKorCancelPressed = false;
        }
    }
}
