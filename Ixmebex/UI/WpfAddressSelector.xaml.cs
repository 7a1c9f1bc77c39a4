/*
 * Hosts seven band-specific address selectors on a tab control and combines them into one picker
 * whose selection is reported through two events. Each inner selector's SelectionChangedEvent goes
 * to one shared handler. That handler clears the other selectors, stores the sender's list, greys
 * or enables OK, and then raises either SelectionMadeEvent at once (buttons Hidden) or
 * SelectionClickEvent (buttons shown), leaving SelectionMadeEvent to the OK and Cancel clicks.
 * Which tabs are present is driven by BandType values: a beacon type name maps to a list of bands,
 * and the show and hide methods insert or remove fixed TabItem instances while keeping the order
 * WB1, WB2, WB2+, HPR, QuickSet, AODC. Settings such as Multiselect are forwarded to the inner
 * selectors, and SetCellState pushes a state for an address to every selector and brings the
 * matching tab forward.
 */
namespace Ixmebex.UI
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;

    using Ixmebex.UIControls;
    using Ixmebex.WpfControls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for WpfAddressSelector.xaml
    /// </summary>
    public partial class WpfAddressSelector : UserControl
    {
        /// <summary>
        /// Signature shared by both events; the list is the selection recorded from one inner
        /// selector, and the Cancel path passes null in its place.
        /// </summary>
        public delegate void SelectionMadeDelegate(object sender, List<AddressCell> selection);

        /// <summary>
        /// Static, so one command object is shared by every instance of this control; each
        /// constructor call adds the Escape gesture to it again. EscapeCommandHandler acts only
        /// while the Cancel button is visible.
        /// </summary>
        public static RoutedCommand      EscapeCommand = new RoutedCommand();
        /// <summary>
        /// Static like EscapeCommand; the constructor adds the Enter and Return gestures to it, and
        /// OKCommandHandler forwards to the OK click only while the OK button is visible.
        /// </summary>
        public static RoutedCommand      OKCommand     = new RoutedCommand();
        /// <summary>
        /// Raised with the final selection: by the OK click, by the Cancel click with a null list,
        /// or directly from a selection change when the OK button is Hidden.
        /// </summary>
        public event SelectionMadeDelegate SelectionMadeEvent;
        /// <summary>
        /// Raised on each selection change while the OK button is not Hidden, so a host showing the
        /// buttons can follow clicks before the user confirms with OK.
        /// </summary>
        public event SelectionMadeDelegate SelectionClickEvent;

        /// <summary>
        /// Band-to-tab pairs whose list order is the tab order ShowTab preserves. There is one pair
        /// per tab, so the shared quickset tab is keyed only by QuickSetWB2, which is why ShowTab
        /// folds both quickset flags into that single value.
        /// </summary>
        private List<Tuple<BandType, TabItem>> m_BandTypeTabAssociation;


        #region Properties
        /// <summary>
        /// The visibility checks here only test whether this control's Items contain a given
        /// TabItem, and the insert positions assume it holds only the six known tabs, so items
        /// added or removed through this property change what those methods see.
        /// </summary>
        public TabControl TabControl { get { return m_TabControl; } }

        /// <summary>
        /// Get\Set the cells that have been selected.
        /// </summary>
        public List<AddressCell> SelectedCells
        {
            get { return m_SelectedCells; }
            // Replaces the stored list only; cell states in the inner selectors are not changed,
            // and the next selection change from any selector overwrites this value.
            set { m_SelectedCells = value; }
        }

        /// <summary>
        /// Starts as an empty list, so SelectedCells is non-null before the first selection change;
        /// afterwards it is whatever list the sending selector passed, and Cancel does not reset
        /// it.
        /// </summary>
        private List<AddressCell> m_SelectedCells = new List<AddressCell>();

        public bool Multiselect
        {
            get
            {
                // Reads only the WB1 selector, relying on the setter having written the same value
                // to all seven selectors.
                return m_WpfAddressSelectorWB1.Multiselect;
            }
            set
            {
                // Every inner selector receives the value, including both quickset selectors and
                // AODC, so the WB1 value read by the getter matches the rest.
                m_WpfAddressSelectorWB1.Multiselect = value;
                m_WpfAddressSelectorWB2.Multiselect = value;
                m_WpfAddressSelectorWB2_Plus.Multiselect = value;
                m_WpfAddressSelectorHPR400.Multiselect = value;
                m_WpfAddressSelectorQuicksetWB1.Multiselect = value;
                m_WpfAddressSelectorQuicksetWB2.Multiselect = value;
                m_WpfAddressSelectorAODC.Multiselect = value;
            }
        }

        /// <summary>
        /// Property to indicate that when HPR400 band is chosen that HPR300 selections
        /// are also allowed
        /// </summary>
        public bool AllowHPR300
        {
            get
            {
                // Only the HPR400 selector holds this flag; no other selector is read or written.
                return m_WpfAddressSelectorHPR400.AllowHPR300;
            }
            set
            {
                m_WpfAddressSelectorHPR400.AllowHPR300 = value;
            }
        }

        /// <summary>
        /// Property to indicate that address ranges on WB2 and WB2 Plus addresses should be restricted
        /// rather than melding all cells into a few selectable ranges
        /// </summary>
        public bool RestrictAddressRanges
        {
            get
            {
                // Read back from WB2 alone; the setter writes WB2 and WB2 Plus only, leaving the
                // other five selectors unaffected.
                return m_WpfAddressSelectorWB2.RestrictAddressRanges;
            }
            set
            {
                m_WpfAddressSelectorWB2.RestrictAddressRanges = value;
                m_WpfAddressSelectorWB2_Plus.RestrictAddressRanges = value;
            }
        }

        /// <summary>
        /// Property to indicate whether addresssing must be from the LMF specific ranges
        /// </summary>
        public bool LMFAddressRanges
        {
            get
            {
                // Read back from WB2; the setter writes WB1, WB2 and WB2 Plus, leaving the HPR,
                // quickset and AODC selectors untouched.
                return m_WpfAddressSelectorWB2.LMFAddressRanges;
            }
            set
            {
                m_WpfAddressSelectorWB1.LMFAddressRanges = value;
                m_WpfAddressSelectorWB2.LMFAddressRanges = value;
                m_WpfAddressSelectorWB2_Plus.LMFAddressRanges = value;
            }
        }
        
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public WpfAddressSelector()
        {
            // Must run first: it creates the named selectors, buttons and tabs that every
            // following line uses.
            this.InitializeComponent();

            // These gestures go onto the static commands, so they are added once more for each
            // instance constructed.
            EscapeCommand.InputGestures.Add(new KeyGesture(Key.Escape, ModifierKeys.None));
            OKCommand.InputGestures.Add(new KeyGesture(Key.Enter, ModifierKeys.None));
            OKCommand.InputGestures.Add(new KeyGesture(Key.Return, ModifierKeys.None));

            // Subscribe to all wpf address selector selection changed events
            m_WpfAddressSelectorWB1.SelectionChangedEvent += new AddressCell.SelectionChangedDelegate(SelectionChangedEventHandler);
            m_WpfAddressSelectorWB2.SelectionChangedEvent += new AddressCell.SelectionChangedDelegate(SelectionChangedEventHandler);
            m_WpfAddressSelectorWB2_Plus.SelectionChangedEvent += new AddressCell.SelectionChangedDelegate(SelectionChangedEventHandler);
            m_WpfAddressSelectorHPR400.SelectionChangedEvent += new AddressCell.SelectionChangedDelegate(SelectionChangedEventHandler);
            m_WpfAddressSelectorQuicksetWB1.SelectionChangedEvent += new AddressCell.SelectionChangedDelegate(SelectionChangedEventHandler);
            m_WpfAddressSelectorQuicksetWB2.SelectionChangedEvent += new AddressCell.SelectionChangedDelegate(SelectionChangedEventHandler);
            m_WpfAddressSelectorAODC.SelectionChangedEvent += new AddressCell.SelectionChangedDelegate(SelectionChangedEventHandler);

            // Stay grey until we know something's been selected
            this.m_OKButton.Greyed = true;

            // Set the proper button styles
            m_OKButton.PresetStyle = MyButton.Style.OK;
            m_CancelButton.PresetStyle = MyButton.Style.Cancel;

            // Create association between band type and tab
            m_BandTypeTabAssociation = new List<Tuple<BandType, TabItem>>();
            // The order of these adds is the tab order ShowTab keeps; QuickSetWB1 has no pair of
            // its own, as the single quickset tab is listed under QuickSetWB2.
            m_BandTypeTabAssociation.Add(new Tuple<BandType, TabItem>(BandType.WB1, m_WB1TAB));
            m_BandTypeTabAssociation.Add(new Tuple<BandType, TabItem>(BandType.WB2, m_WB2TAB));
            m_BandTypeTabAssociation.Add(new Tuple<BandType, TabItem>(BandType.WB2_Plus, m_WB2_PlusTAB));
            m_BandTypeTabAssociation.Add(new Tuple<BandType, TabItem>(BandType.HPR300_400, m_HPR400TAB));
            m_BandTypeTabAssociation.Add(new Tuple<BandType, TabItem>(BandType.QuickSetWB2, m_QuicksetTAB));
            m_BandTypeTabAssociation.Add(new Tuple<BandType, TabItem>(BandType.AODC, m_AODCTAB));
        }

        /// <summary>
        /// Applies each entry's own state through SetCellState; a null list is ignored. With
        /// Multiselect off, ClearSelectedCells runs on all selectors before each entry whose state
        /// is Selected, so of entries A and B both marked Selected, B is applied after A's
        /// selection has been cleared.
        /// </summary>
        public void PreSelectCells(List<BeaconAddressInfo> alreadyUsedCells)
        {
            if (alreadyUsedCells != null)
            {
                foreach (BeaconAddressInfo cell in alreadyUsedCells)
                {
                    this.SetCellState(cell.Address, cell.State);
                }
            }
        }
        /// <summary>
        /// Gives every address the same state. Unlike PreSelectCells there is no null check, so
        /// addresses must be non-null; the same single-select clearing applies to each address
        /// through SetCellState.
        /// </summary>
        public void PreSelectCellsIdentical(List<string> addresses, Status state)
        {
            foreach (string cell in addresses)
            {
                this.SetCellState(cell, state);
            }
        }

        /// <summary>
        /// Property to toggle visibility of the ok and cancel buttons which 
        /// are useful when launching address selector as a popup
        /// </summary>
        public Boolean IsOKCancelVisible
        {
            get
            {
                // Tests only the OK button; the setter always changes both buttons together, so
                // this reflects both.
                return (this.m_OKButton.Visibility == System.Windows.Visibility.Visible);
            }
            set
            {
                SetOKCancelButtonVisibility(value);
            }
        }

        private void SetOKCancelButtonVisibility(Boolean bVisible)
        {
            // Hidden keeps the buttons' layout space. SelectionChangedEventHandler checks for
            // exactly Hidden to decide whether a change is final, so this method and that check
            // must use the same value.
            this.m_OKButton.Visibility = bVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            this.m_CancelButton.Visibility = bVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Remove all tabs
        /// </summary>
        public void HideAllTabs()
        {
            // Removes the TabItems from the control only; the tab fields with their selectors and
            // cell states remain, and ShowTab or ShowIndividualTab can insert the same instances
            // again.
            this.m_TabControl.Items.Clear();
        }

        /// <summary>
        /// Hide a tab
        /// </summary>
        public void HideTab(BandType tabToRemove)
        {
            // A value matching none of the cases, such as a combination of flags, removes nothing.
            // Both quickset values remove the one shared quickset tab.
            if (IsTabVisible(tabToRemove))
            {
                switch (tabToRemove)
                {
                    case BandType.WB1:
                        this.m_TabControl.Items.Remove(this.m_WB1TAB);
                        break;
                    case BandType.WB2:
                        this.m_TabControl.Items.Remove(this.m_WB2TAB);
                        break;
                    case BandType.WB2_Plus:
                        this.m_TabControl.Items.Remove(this.m_WB2_PlusTAB);
                        break;
                    case BandType.HPR300_400:
                        this.m_TabControl.Items.Remove(this.m_HPR400TAB);
                        break;
                    case BandType.QuickSetWB1:
                    case BandType.QuickSetWB2:
                        this.m_TabControl.Items.Remove(this.m_QuicksetTAB);
                        break;
                    case BandType.AODC:
                        this.m_TabControl.Items.Remove(this.m_AODCTAB);
                        break;
                }
            }
        }

        /// <summary>
        /// Show tabs
        /// </summary>
        public void ShowTab(BandType tabs)
        {
            // We don't want quickset 1 and 2 so convert any quicksets to both
            int nextIndex = 0;
            if (tabs.HasFlag(BandType.QuickSetWB1) || tabs.HasFlag(BandType.QuickSetWB2))
            {
                // Clear both quickset bits, then set QuickSetWB2 alone, since that is the only
                // quickset key in m_BandTypeTabAssociation; for example WB1|QuickSetWB1 becomes
                // WB1|QuickSetWB2 and adds the quickset tab once.
                tabs &= ~(BandType.QuickSetWB1 | BandType.QuickSetWB2);
                tabs |= BandType.QuickSetWB2;
            }

            // Cycle through the band types to determine which tabs need to be added
            foreach (Tuple<BandType, TabItem> tabPair in m_BandTypeTabAssociation)
            {
                // Each pair is tested with HasFlag, so a combined BandType value can add several
                // tabs in one pass. Unlike ShowIndividualTab, this method leaves the selected tab
                // unchanged.
                BandType band = tabPair.Item1;
                TabItem tab = tabPair.Item2;

                // nextIndex counts the tabs that come before the current pair in the final order,
                // whether already present or just inserted. With WB1 and HPR shown,
                // ShowTab(WB2_Plus) counts WB1 (1), skips WB2, inserts WB2 Plus at 1 (2), then
                // counts HPR, giving WB1, WB2+, HPR.
                if (IsTabVisible(band))
                {
                    // Tab already visible, add to the next index and continue
                    nextIndex++;
                }
                else
                {
                    // See if the tab needs to be added
                    if ( tabs.HasFlag(band) )
                    {
                        // Insert the tab into the correct tab order (WB1, WB2, WB2+, HPR, QuickSet, AODC)
                        m_TabControl.Items.Insert(nextIndex++, tab);
                    }
                }
            }
        }

        /// <summary>
        /// Show a tab for the specified band
        /// </summary>
        public void ShowIndividualTab(BandType tabToShow)
        {
            // Each nested branch counts how many earlier tabs in the WB1, WB2, WB2+, HPR, QuickSet
            // order are present and inserts at that count; for HPR with only WB1 and WB2 Plus
            // shown, the path WB1, not WB2, WB2+ gives index 2. A combined flag value matches no
            // case. The selection reset to index 0 at the end runs even when the tab was already
            // visible.
            if (!IsTabVisible(tabToShow))
            {
                switch (tabToShow)
                {
                    case BandType.WB1:
                        // WB1 is first in the order, so it always goes to index 0.
                        this.m_TabControl.Items.Insert(0, this.m_WB1TAB);                        
                        break;

                    case BandType.WB2:
                        if (IsTabVisible(BandType.WB1))
                        {
                            this.m_TabControl.Items.Insert(1, this.m_WB2TAB);
                        }
                        else
                        {
                            this.m_TabControl.Items.Insert(0, this.m_WB2TAB);
                        }
                        break;

                    case BandType.WB2_Plus:
                        if (IsTabVisible(BandType.WB1))
                        {
                            if (IsTabVisible(BandType.WB2))
                            {
                                this.m_TabControl.Items.Insert(2, this.m_WB2_PlusTAB);
                            }
                            else
                            {
                                this.m_TabControl.Items.Insert(1, this.m_WB2_PlusTAB);
                            }
                        }
                        else
                        {
                            if (IsTabVisible(BandType.WB2))
                            {
                                this.m_TabControl.Items.Insert(1, this.m_WB2_PlusTAB);
                            }
                            else
                            {
                                this.m_TabControl.Items.Insert(0, this.m_WB2_PlusTAB);
                            }
                        }
                        break;

                    case BandType.HPR300_400:
                        if (IsTabVisible(BandType.WB1))
                        {
                            if (IsTabVisible(BandType.WB2))
                            {
                                if (IsTabVisible(BandType.WB2_Plus))
                                {
                                    this.m_TabControl.Items.Insert(3, this.m_HPR400TAB);
                                }
                                else
                                {
                                    this.m_TabControl.Items.Insert(2, this.m_HPR400TAB);
                                }
                            }
                            else
                            {
                                if (IsTabVisible(BandType.WB2_Plus))
                                {
                                    this.m_TabControl.Items.Insert(2, this.m_HPR400TAB);
                                }
                                else
                                {
                                    this.m_TabControl.Items.Insert(1, this.m_HPR400TAB);
                                }
                            }
                        }
                        else
                        {
                            if (IsTabVisible(BandType.WB2))
                            {
                                if (IsTabVisible(BandType.WB2_Plus))
                                {
                                    this.m_TabControl.Items.Insert(2, this.m_HPR400TAB);
                                }
                                else
                                {
                                    this.m_TabControl.Items.Insert(1, this.m_HPR400TAB);
                                }
                            }
                            else
                            {
                                if (IsTabVisible(BandType.WB2_Plus))
                                {
                                    this.m_TabControl.Items.Insert(1, this.m_HPR400TAB);
                                }
                                else
                                {
                                    this.m_TabControl.Items.Insert(0, this.m_HPR400TAB);
                                }
                            }
                        }
                        break;

                    case BandType.QuickSetWB1:
                    case BandType.QuickSetWB2:
                        // Both quickset values place the one quickset tab after whichever of the
                        // four earlier tabs are shown; with none of them shown it goes to index 0,
                        // with all four to index 4.
                        if (IsTabVisible(BandType.WB1))
                        {
                            if (IsTabVisible(BandType.WB2))
                            {
                                if (IsTabVisible(BandType.WB2_Plus))
                                {
                                    if (IsTabVisible(BandType.HPR300_400))
                                    {
                                        this.m_TabControl.Items.Insert(4, this.m_QuicksetTAB);
                                    }
                                    else
                                    {
                                        this.m_TabControl.Items.Insert(3, this.m_QuicksetTAB);
                                    }
                                }
                                else
                                {
                                    if (IsTabVisible(BandType.HPR300_400))
                                    {
                                        this.m_TabControl.Items.Insert(3, this.m_QuicksetTAB);
                                    }
                                    else
                                    {
                                        this.m_TabControl.Items.Insert(2, this.m_QuicksetTAB);
                                    }
                                }
                            }
                            else
                            {
                                if (IsTabVisible(BandType.WB2_Plus))
                                {
                                    if (IsTabVisible(BandType.HPR300_400))
                                    {
                                        this.m_TabControl.Items.Insert(3, this.m_QuicksetTAB);
                                    }
                                    else
                                    {
                                        this.m_TabControl.Items.Insert(2, this.m_QuicksetTAB);
                                    }
                                }
                                else
                                {
                                    if (IsTabVisible(BandType.HPR300_400))
                                    {
                                        this.m_TabControl.Items.Insert(2, this.m_QuicksetTAB);
                                    }
                                    else
                                    {
                                        this.m_TabControl.Items.Insert(1, this.m_QuicksetTAB);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (IsTabVisible(BandType.WB2))
                            {
                                if (IsTabVisible(BandType.WB2_Plus))
                                {
                                    if (IsTabVisible(BandType.HPR300_400))
                                    {
                                        this.m_TabControl.Items.Insert(3, this.m_QuicksetTAB);
                                    }
                                    else
                                    {
                                        this.m_TabControl.Items.Insert(2, this.m_QuicksetTAB);
                                    }
                                }
                                else
                                {
                                    if (IsTabVisible(BandType.HPR300_400))
                                    {
                                        this.m_TabControl.Items.Insert(2, this.m_QuicksetTAB);
                                    }
                                    else
                                    {
                                        this.m_TabControl.Items.Insert(1, this.m_QuicksetTAB);
                                    }
                                }
                            }
                            else
                            {
                                if (IsTabVisible(BandType.WB2_Plus))
                                {
                                    if (IsTabVisible(BandType.HPR300_400))
                                    {
                                        this.m_TabControl.Items.Insert(2, this.m_QuicksetTAB);
                                    }
                                    else
                                    {
                                        this.m_TabControl.Items.Insert(1, this.m_QuicksetTAB);
                                    }
                                }
                                else
                                {
                                    if (IsTabVisible(BandType.HPR300_400))
                                    {
                                        this.m_TabControl.Items.Insert(1, this.m_QuicksetTAB);
                                    }
                                    else
                                    {
                                        this.m_TabControl.Items.Insert(0, this.m_QuicksetTAB);
                                    }
                                }
                            }
                        }
                        break;

                    case BandType.AODC:
                        // AODC is last in the order, so it is appended instead of inserted at a
                        // computed index.
                        this.m_TabControl.Items.Add(this.m_AODCTAB);
                        break;
                }
            }

            // Select the first tab item
            if (m_TabControl.Items.Count > 0)
                m_TabControl.SelectedIndex = 0;
        }


        /// <summary>
        /// Returns true or false depending on whether tab is
        /// currently visible
        /// </summary>
        public Boolean IsTabVisible(BandType tabType)
        {
            // Stays false for any value no case names, such as None or a combination of flags.
            Boolean bIsVisible = false;

            switch (tabType)
            {
                case BandType.WB1:
                    bIsVisible = this.m_TabControl.Items.Contains(this.m_WB1TAB);
                    break;

                case BandType.WB2:
                    bIsVisible = this.m_TabControl.Items.Contains(this.m_WB2TAB);
                    break;

                case BandType.WB2_Plus:
                    bIsVisible = this.m_TabControl.Items.Contains(this.m_WB2_PlusTAB);
                    break;

                case BandType.HPR300_400:
                    bIsVisible = this.m_TabControl.Items.Contains(this.m_HPR400TAB);
                    break;

                case BandType.QuickSetWB1:
                case BandType.QuickSetWB2:
                    // Both quickset values test the same tab, so showing it makes both report
                    // visible.
                    bIsVisible = this.m_TabControl.Items.Contains(this.m_QuicksetTAB);
                    break;

                case BandType.AODC:
                    bIsVisible = this.m_TabControl.Items.Contains(this.m_AODCTAB);
                    break;
            }

            return bIsVisible;
        }


        /// <summary>
        /// Return the band type from the open tab
        /// </summary>
        public BandType GetActiveTabBandType()
        {
            // Stays None when nothing is selected or the selected item is not one of the six known
            // tabs.
            BandType activeTabType = BandType.None;

            // The as-cast yields null when nothing is selected, which equals none of the tab
            // fields.
            TabItem ti = this.m_TabControl.SelectedItem as TabItem;
            if (ti == this.m_WB1TAB)
            {
                activeTabType = BandType.WB1;
            }
            else if (ti == this.m_WB2TAB)
            {
                activeTabType = BandType.WB2;
            }
            else if (ti == this.m_WB2_PlusTAB)
            {
                activeTabType = BandType.WB2_Plus;
            }
            else if (ti == this.m_HPR400TAB)
            {
                activeTabType = BandType.HPR300_400;
            }
            else if (ti == this.m_QuicksetTAB)
            {
                // The shared quickset tab always reports QuickSetWB1, never QuickSetWB2, so
                // callers cannot tell the two quickset bands apart from this value.
                activeTabType = BandType.QuickSetWB1;
            }
            else if (ti == this.m_AODCTAB)
            {
                activeTabType = BandType.AODC;
            }

            return activeTabType;
        }

        /// <summary>
        /// Clear all cells
        /// </summary>
        public void ClearAllCellsToUnused()
        {
            // OK is greyed before clearing; it is enabled again only by
            // SelectionChangedEventHandler when a later change brings a non-empty selection.
            this.m_OKButton.Greyed = true;

            // All
            this.m_WpfAddressSelectorAODC.ClearAllCellsToUnused();
            this.m_WpfAddressSelectorQuicksetWB1.ClearAllCellsToUnused();
            this.m_WpfAddressSelectorQuicksetWB2.ClearAllCellsToUnused();
            this.m_WpfAddressSelectorWB2_Plus.ClearAllCellsToUnused();
            this.m_WpfAddressSelectorWB2.ClearAllCellsToUnused();
            this.m_WpfAddressSelectorWB1.ClearAllCellsToUnused();
            this.m_WpfAddressSelectorHPR400.ClearAllCellsToUnused();
        }

        /// <summary>
        /// Clears the selected cells in all address selector elements
        /// </summary>
        public void ClearSelectedCells()
        {
            // Same pattern as ClearAllCellsToUnused, but each selector clears only its selected
            // cells; SelectedCells keeps its last list until the next selection change.
            this.m_OKButton.Greyed = true;

            // All
            this.m_WpfAddressSelectorAODC.ClearSelectedCells();
            this.m_WpfAddressSelectorQuicksetWB1.ClearSelectedCells();
            this.m_WpfAddressSelectorQuicksetWB2.ClearSelectedCells();
            this.m_WpfAddressSelectorWB2_Plus.ClearSelectedCells();
            this.m_WpfAddressSelectorWB2.ClearSelectedCells();
            this.m_WpfAddressSelectorWB1.ClearSelectedCells();
            this.m_WpfAddressSelectorHPR400.ClearSelectedCells();
        }

        /// <summary>
        /// Looks through all components to find one with the matching address and
        /// if found, sets its state appropriately 
        /// </summary>
        public void SetCellState(String address, Status state)
        {
            // If we are going to set a cell of another color, remove any existing colors
            if (state == Status.Selected && !Multiselect)
            {
                // In single-select mode the current selection in all seven selectors is cleared
                // first; with Multiselect on, or for any other state, existing cells are not
                // cleared here.
                ClearSelectedCells();
            }

            // Check each selector for the address
            if (this.m_WpfAddressSelectorAODC.SetCellState(address, state))
            {
                this.m_TabControl.SelectedItem = m_AODCTAB;       // brings the right tab to front
            }

            // Every selector is asked, not just until the first match, and each match selects its
            // own tab, so if an address is found in several selectors the last one asked, WB1,
            // ends up in front. Because of the ||, QuicksetWB2 is asked only when QuicksetWB1
            // reports no match.
            if (this.m_WpfAddressSelectorQuicksetWB1.SetCellState(address, state) || this.m_WpfAddressSelectorQuicksetWB2.SetCellState(address, state))
            {
                this.m_TabControl.SelectedItem = m_QuicksetTAB;       // brings the right tab to front
            }

            if (this.m_WpfAddressSelectorHPR400.SetCellState(address, state) )
            {
                this.m_TabControl.SelectedItem = m_HPR400TAB;       // brings the right tab to front
            }

            if (this.m_WpfAddressSelectorWB2_Plus.SetCellState(address, state))
            {
                this.m_TabControl.SelectedItem = m_WB2_PlusTAB;       // brings the right tab to front
            }

            if (this.m_WpfAddressSelectorWB2.SetCellState(address, state))
            {
                this.m_TabControl.SelectedItem = m_WB2TAB;       // brings the right tab to front
            }

            if (this.m_WpfAddressSelectorWB1.SetCellState(address, state))
            {
                this.m_TabControl.SelectedItem = m_WB1TAB;       // brings the right tab to front
            }

            //this an easy fix for painting problem in InstallMode using Multiselect and search feature.
            this.m_TabControl.InvalidateVisual();

        }

        /// <summary>
        /// Called when the selection of an address in one of the wpf address selector objects change
        /// </summary>
        private void SelectionChangedEventHandler(object sender, List<AddressCell> selection)
        {
            // All seven selectors report here and are told apart by reference comparison with
            // sender. The clearing and OK-button update run inside this block; the event
            // notification after it runs whatever happens in the block.
            try
            {
                // Ensures only a single item will be selected at one time from any of the address selectors so clear others
                if (!Object.ReferenceEquals(this.m_WpfAddressSelectorWB1, sender))
                {
                    // Clearing the other six selectors keeps the stored list tied to the sender
                    // alone, so SelectedCells holds cells from one band at a time.
                    this.m_WpfAddressSelectorWB1.ClearSelectedCells();
                }
                if (!Object.ReferenceEquals(this.m_WpfAddressSelectorWB2, sender))
                {
                    this.m_WpfAddressSelectorWB2.ClearSelectedCells();
                }
                if (!Object.ReferenceEquals(this.m_WpfAddressSelectorWB2_Plus, sender))
                {
                    this.m_WpfAddressSelectorWB2_Plus.ClearSelectedCells();
                }
                if (!Object.ReferenceEquals(this.m_WpfAddressSelectorHPR400, sender))
                {
                    this.m_WpfAddressSelectorHPR400.ClearSelectedCells();
                }
                if (!Object.ReferenceEquals(this.m_WpfAddressSelectorQuicksetWB1, sender))
                {
                    this.m_WpfAddressSelectorQuicksetWB1.ClearSelectedCells();
                }
                if (!Object.ReferenceEquals(this.m_WpfAddressSelectorQuicksetWB2, sender))
                {
                    this.m_WpfAddressSelectorQuicksetWB2.ClearSelectedCells();
                }
                if (!Object.ReferenceEquals(this.m_WpfAddressSelectorAODC, sender))
                {
                    this.m_WpfAddressSelectorAODC.ClearSelectedCells();
                }

                // Record selection
                m_SelectedCells = selection;

                // Enable OK button if any selection is being maintained
                if (m_SelectedCells.Count > 0)
                {
                    // Enabled only for a non-empty list; a change that leaves zero cells selected
                    // greys OK again.
                    m_OKButton.Greyed = false;
                }
                else
                {
                    m_OKButton.Greyed = true;
                }
            }
            catch
            {
            }

            // Hidden is the value SetOKCancelButtonVisibility uses for no buttons. In that mode
            // each change is final and goes out as SelectionMadeEvent; with visible buttons only
            // SelectionClickEvent fires and SelectionMadeEvent waits for OK or Cancel. A Collapsed
            // button would take the second branch.
            if (this.m_OKButton.Visibility == System.Windows.Visibility.Hidden)
            {
                // Buttons hidden so no 'OK' from user expected. Send selection via the event!
                if (SelectionMadeEvent != null)
                {
                    // Passes the list just stored, the same reference the inner selector sent.
                    SelectionMadeEvent(this, this.SelectedCells);
                }
            }
            else
            {
                // Signal that the control has been clicked
                if (SelectionClickEvent != null)
                {
                    SelectionClickEvent(this, this.SelectedCells);
                }
            }
        }

        /// <summary>
        /// Routing handling for escape command
        /// </summary>
        void EscapeCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Gated on visibility, so Escape does nothing when the control is used without its
            // buttons; the click handler ignores its arguments, so nulls are passed.
            if (m_CancelButton.Visibility == System.Windows.Visibility.Visible)
            {
                m_CancelButton_Click(null, null);
            }
        }

        /// <summary>
        /// Routing handling for OK command
        /// </summary>
        void OKCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Same gating as EscapeCommandHandler; only Visibility is checked here, not the Greyed
            // state.
            if (m_OKButton.Visibility == System.Windows.Visibility.Visible)
            {
                m_OKButton_Click(null, null);
            }
        }

        /// <summary>
        /// Called by the MyButtons within the control
        /// </summary>
        private void m_OKButton_Click(object sender, EventArgs e)
        {
            // Closes the host popup only for the exact chain Grid inside Border inside Popup; with
            // any other parent arrangement no popup is closed here, and the event below is raised
            // either way.
            if (this.Parent != null)
            {
                // If there is a Grid within a Border within a Popup, Hide the popup
                Grid g = this.Parent as Grid;
                if (g != null)
                {
                    Border border = g.Parent as Border;
                    if (border != null)
                    {
                        System.Windows.Controls.Primitives.Popup p = border.Parent as System.Windows.Controls.Primitives.Popup;
                        if (p != null)
                        {
                            p.IsOpen = false;
                        }
                    }
                }
            }

            if (this.SelectionMadeEvent != null)
            {
                // Raised after any popup is closed, with the current SelectedCells; if no
                // selection change has happened yet this is the initial empty list.
                this.SelectionMadeEvent(this, this.SelectedCells);
            }
        }

        /// <summary>
        /// Called by the MyButtons within the control
        /// </summary>
        private void m_CancelButton_Click(object sender, EventArgs e)
        {
            // Same popup-closing walk as the OK click, for the same Grid, Border, Popup chain.
            if (this.Parent != null)
            {
                // If there is a Grid within a Border within a Popup, Hide the popup
                Grid g = this.Parent as Grid;
                if (g != null)
                {
                    Border border = g.Parent as Border;
                    if (border != null)
                    {
                        System.Windows.Controls.Primitives.Popup p = border.Parent as System.Windows.Controls.Primitives.Popup;
                        if (p != null)
                        {
                            p.IsOpen = false;
                        }
                    }
                }
            }

            // Handlers must accept a null list, which is how a Cancel is told apart from an OK
            // with an empty selection.
            if (this.SelectionMadeEvent != null)
            {
                // Send null as there is no selection and the cancel button clicked
                this.SelectionMadeEvent(this, null);
            }
        }

        /// <summary>
        /// Done at load time rather than in the constructor, once the elements are part of a loaded
        /// tree; the final Keyboard.Focus call targets this control itself.
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Ensure that key presses are picked up by binding routed commands
            // Force focus
            m_WpfAddressSelectorWB1.Focus();
            Keyboard.Focus(this);
        }

        /// <summary>
        /// Shows only certain tabs depending on the supplied beacon type name
        /// </summary>
        public void ShowTabsForBeaconType(string beaconTypeName)
        {
            // An unknown name yields an empty list, which leaves no tabs after HideAllTabs.
            List<BandType> tabsToShow = GetFrequencyBandsFromBeaconType(beaconTypeName);

            // Make the tabs
            this.HideAllTabs();
            // Each band goes through ShowTab, which keeps the fixed tab order whatever the list
            // order and folds both quickset values into one tab, so a list naming QuickSetWB1 and
            // QuickSetWB2 adds it once. For "DPT 6G" this gives WB1, WB2, WB2+, QuickSet, and WB2
            // is then selected.
            foreach (BandType type in tabsToShow)
            {
                this.ShowTab(type);
            }

            // WB2 selected by default if WB2 is one of the options, otherwise the first tab
            if (tabsToShow.Contains(BandType.WB2))
            {
                m_TabControl.SelectedItem = m_WB2TAB;
            }
            else
            {
                m_TabControl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns the band types that apply to a certain beacon type name
        /// </summary>
        public static List<BandType> GetFrequencyBandsFromBeaconType(String typeName)
        {
            List<BandType> supportedBandTypes = new List<BandType>();

            // Names are matched exactly and case-sensitively; a null or unlisted name matches no
            // case and the list stays empty. A new list is built on each call, so callers may
            // change the result freely.
            switch (typeName)
            {
                case "Compatt 6":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.WB2, BandType.WB2_Plus });
                    break;

                case "Compatt 5":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.HPR300_400 });
                    break;

                case "DPT 6G":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.WB2, BandType.WB2_Plus, BandType.QuickSetWB1, BandType.QuickSetWB2 });
                    break;

                // The names with and without the i suffix map to the same bands, here and for DPT
                // and DPTi.
                case "DPTi 6G":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.WB2, BandType.WB2_Plus, BandType.QuickSetWB1, BandType.QuickSetWB2 });
                    break;

                case "DPT":
                    // Lists naming only QuickSetWB1 still show the shared quickset tab, because
                    // ShowTab treats either quickset value the same.
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.HPR300_400, BandType.QuickSetWB1 });
                    break;

                case "DPTi":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.HPR300_400, BandType.QuickSetWB1 });
                    break;

                case "WMT":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.WB2, BandType.WB2_Plus, BandType.QuickSetWB1 });
                    break;

                case "WSM 6":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.WB2, BandType.WB2_Plus, BandType.QuickSetWB1, BandType.QuickSetWB2 });
                    break;

                case "WSM":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.QuickSetWB1 });
                    break;

                case "GyroCompatt 6":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.WB2, BandType.WB2_Plus });
                    break;

                case "GyroCompatt 5":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.HPR300_400 });
                    break;

                case "RovNav 6":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.WB2, BandType.WB2_Plus });
                    break;

                case "NanoResponder":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.QuickSetWB1  });
                    break;

                case "AvTrak 6":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1, BandType.WB2, BandType.WB2_Plus });
                    break;

                case "AvTrak 2":
                    supportedBandTypes.AddRange(new BandType[] { BandType.WB1 });
                    break;

                // HPR and PGT get only the HPR300_400 band, so after ShowTabsForBeaconType that is
                // the sole tab and index 0 selects it.
                case "HPR":
                    supportedBandTypes.AddRange(new BandType[] { BandType.HPR300_400 });
                    break;

                case "PGT":
                    supportedBandTypes.AddRange(new BandType[] { BandType.HPR300_400 });
                    break;

                // AODC is the only name that brings in the AODC tab.
                case "AODC":
                    supportedBandTypes.AddRange(new BandType[] { BandType.AODC });
                    break;
            }

            return supportedBandTypes;
        }
    }
}
