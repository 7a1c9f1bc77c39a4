/*
 * Builds the address label and starting status for one cell of an address grid from its row,
 * column and band type, then turns that label back into an integer so that CellComparer can sort
 * cells. The constructor chooses a labelling scheme for each band and marks reserved or optional
 * addresses as Invalid, using static lookup tables shared by every cell. AddressAsNumber undoes
 * that labelling: purely numeric labels parse directly, and lettered labels get a base value
 * chosen by their first letter. Address must be set before AddressAsNumber or the comparer runs; a
 * null Address reaches StartsWith and throws.
 */
namespace Ixmebex.UI {
    using System;
    using System.Windows;
    using System.ComponentModel;
    using System.Windows.Documents;
    using System.Collections.Generic;
    using Ixmebex.UIControls;
    public enum SelectionType {
        VisuallyOnly,
        VisualAndObject,
    }
    /// <summary>
    /// The constructor only ever sets Unused or Invalid; the other states are left to callers.
    /// </summary>
    public enum Status {
        Invalid,
        Unused,
        UsedByPulsePositionMode,
        Used,
        Selected,
    }
    public enum DynamicVisualStatus {
        UseAddressCellStatus,
        Selected,
    }
    /// <summary>
    /// The flag values are powers of two so they can be combined. All is the sum of every listed
    /// flag: 1+4+8+16+32+64+128 = 253. The Banding aliases share the values of WB1, WB2 and
    /// WB2_Plus.
    /// </summary>
    [FlagsAttribute]
    public enum BandType {
        [Description("None")]
        None = 0,
        [Description("Wideband 1")]
        WB1 = 1,
        [Description("Wideband 2")]
        WB2 = 4,
        [Description("Wideband 2 Plus")]
        WB2_Plus = 8,
        [Description("HPR 300/400")]
        HPR300_400 = 16,
        [Description("QuickSet (WB1)")]
        QuickSetWB1 = 32,
        [Description("QuickSet (WB2)")]
        QuickSetWB2 = 64,
        [Description("AODC")]
        AODC = 128,
        [Description("All")]
        All = 253,
        Banding1 = WB1, Banding6 = WB2, BandingLMF = WB2_Plus,
    }
    public class AddressCell {
        #region Members
        /// <summary>
        /// AddressAsNumber adds one of these bases to the digits of a lettered address, so each
        /// letter sorts as its own block. HPR_BASE is the largest, so HPR addresses sort after the
        /// QuickSet ones.
        /// </summary>
        public static readonly int QSA_BASE = 0x01000000;
        public static readonly int QSB_BASE = 0x02000000;
        public static readonly int QSC_BASE = 0x03000000;
        public static readonly int QSW_BASE = 0x04000000;
        public static readonly int QSX_BASE = 0x05000000;
        public static readonly int QSY_BASE = 0x06000000;
        public static readonly int QSZ_BASE = 0x07000000;
        public static readonly int HPR_BASE = 0x10000000;
        public static readonly int AODC_BASE = 0x02000000;


        private static readonly string[] m_AODCAddresses = new string[2] { "AODC A", "AODC B" };
        private static readonly string[] m_QuicksetWB1Prefix = new string[3] { "A", "B", "C" };
        private static readonly string[] m_QuicksetWB2Prefix = new string[4] { "W", "X", "Y", "Z" };
        private static readonly string m_DptiPrefix = "M";
        /// <summary>
        /// These HPR values are marked Invalid whatever AllowHPR300 says.
        /// </summary>
        private static readonly List<int> m_CompletelyInvalidHPRAddressList = new List<int> { 19, 29, 39, 49, 59, 69, 79, 89, 66, 77, 88 };
        /// <summary>
        /// These values are marked Invalid only when AllowHPR300 is false.
        /// </summary>
        private static readonly List<int> m_HPR300SpecificAddressList = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 22, 33, 44, 55 };
        /// <summary>
        /// These labels are marked Invalid when built. They are instance fields, so each cell holds
        /// its own copy.
        /// </summary>
        private List<string> m_OptionalQSAddressListWB1 = new List<string> { "A4", "B4", "C4", "MA", "MB", "MC" };
        private List<string> m_OptionalQSAddressListWB2 = new List<string> { "W4", "X4", "Y4", "Z4" };
        private Status m_State = Status.Unused;
        #endregion

        #region Properties
        public string Address {
            get;
            set;
        }
        public int RowIndex {
            get;
            set;
        }
        public int ColumnIndex {
            get;
            set;
        }
        public bool AllowHPR300 {
            get;
            set;
        }
        /// <summary>
        /// Returns the shared static list itself, so a caller that changes it changes the check for
        /// every cell constructed afterwards.
        /// </summary>
        public static List<int> HPRSpecificAddressList {
            get {
                return m_HPR300SpecificAddressList;
            }
        }
        public Status State {
            get {
                return m_State;
            }
            set {
                m_State = value;
            }
        }
        public BandType BandType {
            get;
            set;
        }
        public String TooltipText {
            get;
            set;
        }

        #endregion

        #region Constructors

        public AddressCell( int rowIndex, int columnIndex, BandType bandType, bool bAllowHPR300 = false ) {
            this.RowIndex       = rowIndex;
            this.ColumnIndex    = columnIndex;
            this.BandType       = bandType;
            this.AllowHPR300    = bAllowHPR300;

            m_State            = Status.Unused;

            // Any band without a case here, such as None, All or a combination of flags, leaves
            // Address null and State Unused.
            switch (this.BandType) {
                case BandType.WB1:
                    {
                        // For WB1 the row gives the high digits and the column the low digits. Row
                        // 2, column 4 gives (3*100)+5 = 305, shown as "0305".
                        int value = rowIndex + 1;
                        int colValue = columnIndex + 1;
                        value *= 100;
                        value += colValue;
                        this.Address = value.ToString( "0000" );
                    }
                    break;
                case BandType.WB2:
                case BandType.WB2_Plus: {
                        // For WB2 the column gives the high digits and the row the low digits,
                        // which is the reverse of WB1. For WB2, column 0 and row 0 give
                        // (1+16)*100+1 = 1701. For WB2_Plus the same cell gives (1-1+50)*100+1 =
                        // 5001.
                        int colValue    = columnIndex + 1;
                        int rowValue    = rowIndex + 1;

                        switch( this.BandType ) {
                            case BandType.WB2:
                                colValue += 16;
                                break;
                            case BandType.WB2_Plus:
                                colValue--;
                                colValue += 50;
                                break;
                        }
                        colValue *= 100;
                        colValue += rowValue;
                        this.Address = colValue.ToString( "0000" );
                    }
                    break;
                case BandType.HPR300_400: {
                        // For HPR the address is row*10 + column+1, and "00" pads it to two
                        // digits. Row 1, column 8 gives 19, "B19", which is always Invalid. Row 0,
                        // column 0 gives "B01", which is Invalid unless AllowHPR300 is set.
                        int value = columnIndex + 1;
                        int rowValue = rowIndex;
                        rowValue *= 10;
                        value += rowValue;
                        
                        
                        this.Address = "B" + value.ToString( "00");
                        if( m_CompletelyInvalidHPRAddressList.Contains( value ) ) {
                            m_State = Status.Invalid;
                        }
                        else {
                            if( !AllowHPR300 && m_HPR300SpecificAddressList.Contains(value)) {
                                m_State = Status.Invalid;
                            }
                        }
                        // Do not filter out HPR400 specific Addresses. Client may want to use their HPR400s on HPR300 systems too.
                    }
                    break;
                case BandType.AODC:
                    // columnIndex must be 0 or 1, or indexing this two-entry array throws.
                    this.Address = m_AODCAddresses[columnIndex];
                    break;
                case BandType.QuickSetWB1:
                    // Rows 0 to 3 give a letter plus the row number, for example column 1 and row
                    // 3 give "B4", which is in the optional list and so Invalid. Rows 4 and up
                    // give "M" plus the letter with no number, for example "MA". Every such label
                    // is in the optional list, so those cells are always Invalid. columnIndex must
                    // be 0 to 2.
                    if ( rowIndex < 4 ) {
                        this.Address = m_QuicksetWB1Prefix[columnIndex];
                    }
                    else {
                        this.Address = m_DptiPrefix + m_QuicksetWB1Prefix[columnIndex];
                    }
                    int nRowNumber = rowIndex + 1;
                    if ( rowIndex < 4 ) {
                        this.Address += nRowNumber;
                    }
                    if ( m_OptionalQSAddressListWB1.Contains( this.Address ) ) {
                        m_State = Status.Invalid;
                    }
                    else {
                        m_State = Status.Unused;
                    }
                    break;
                case BandType.QuickSetWB2:
                    // Rows 4 and up leave only the bare letter, such as "W". That label is not in
                    // the optional list, so it stays Unused. AddressAsNumber later returns -1 for
                    // it because there are no digits to parse. columnIndex must be 0 to 3.
                    this.Address = m_QuicksetWB2Prefix[columnIndex];
                    int nRowNumberB = rowIndex + 1;
                    if ( rowIndex < 4 ) {
                        this.Address += nRowNumberB;
                    }
                    if( m_OptionalQSAddressListWB2.Contains( this.Address ) ) {
                        m_State = Status.Invalid;
                    }
                    else {
                        m_State = Status.Unused;
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Chains to the main constructor, so the address and state are built before the tooltip is
        /// stored.
        /// </summary>
        public AddressCell( int rowIndex, int columnIndex, BandType bandType, String toolTipText, bool bAllowHPR300 = false ) : this( rowIndex, columnIndex, bandType, bAllowHPR300 ) {
            this.TooltipText = toolTipText;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts the label back into an integer. WB1 and WB2 labels such as "0305" parse
        /// directly to 305. "AODC A" and "AODC B" give AODC_BASE and AODC_BASE+1. A QuickSet label
        /// such as "A4" gives QSA_BASE+4. Labels starting with "M" give -1.
        /// </summary>
        public int AddressAsNumber() {
            int iResult = -1;
            // TryParse sets iResult to 0 when it fails, so the -1 set above does not survive a
            // failed parse; the check near the end restores it.
            if( Int32.TryParse( this.Address, out iResult ) ) {
                return iResult;
            }

            bool bSuccess = false;
            if ( Address == m_AODCAddresses[0] ) {
                iResult = AODC_BASE;
                bSuccess = true;
            }
            else if ( Address == m_AODCAddresses[1] ) {
                iResult = AODC_BASE + 1;
                bSuccess = true;
            }
            else if ( Address.StartsWith( "A" ) ) {
                bSuccess = Int32.TryParse( Address.Substring( 1 ), out iResult );
                if( bSuccess ) {
                    iResult += QSA_BASE;
                }
            }
            else if ( Address.StartsWith( "B" ) ) {
                string substring = Address.Substring( 1 );
                bSuccess = Int32.TryParse( Address.Substring( 1 ), out iResult );
                if ( bSuccess ) {
                    // HPR labels always have two digits, so "B01" goes to HPR_BASE+1. A one-digit
                    // QuickSet label such as "B1" goes to QSB_BASE+1.
                    if( substring.Length == 2 ) {
                        iResult += HPR_BASE;
                    }
                    else {
                        iResult += QSB_BASE;
                    }
                }
            }
            else if ( Address.StartsWith( "C" ) ) {
                bSuccess = Int32.TryParse( Address.Substring( 1 ), out iResult );
                if ( bSuccess ) {
                    iResult += QSC_BASE;
                }
            }
            else if ( Address.StartsWith( "W" ) ) {
                bSuccess = Int32.TryParse( Address.Substring( 1 ), out iResult );
                if ( bSuccess ) {
                    iResult += QSW_BASE;
                }
            } 
            else if ( Address.StartsWith( "X" ) ) {
                bSuccess = Int32.TryParse( Address.Substring( 1 ), out iResult );
                if ( bSuccess ) {
                    iResult += QSX_BASE;
                }
            } 
            else if ( Address.StartsWith( "Y" ) ) {
                bSuccess = Int32.TryParse( Address.Substring( 1 ), out iResult );
                if ( bSuccess ) {
                    iResult += QSY_BASE;
                }
            } 
            else if ( Address.StartsWith( "Z" ) ) {
                bSuccess = Int32.TryParse( Address.Substring( 1 ), out iResult );
                if ( bSuccess ) {
                    iResult += QSZ_BASE;
                }
            }
            else {
                iResult = -1;
            }

            // Any branch that did not set bSuccess gives -1.
            if( !bSuccess ) {
                iResult = -1;
            }

            return iResult;
        }

        #endregion

        #region Events
        public delegate void SelectionChangedDelegate( object sender, List<AddressCell> selection );
        

        #endregion

    }
    /// <summary>
    /// Orders cells by AddressAsNumber. Cells that give -1 sort first and compare equal to each
    /// other.
    /// </summary>
    public class CellComparer : IComparer<AddressCell> {
        #region IComparer<AddressCell> Members

        public int Compare( AddressCell a, AddressCell b ) {
            // Null arguments are rejected rather than ordered, so any collection being sorted must
            // not contain nulls.
            if ( a == null || b == null ) {
                throw new ArgumentException();
            }

            int iA = a.AddressAsNumber();
            int iB = b.AddressAsNumber();

            if( iA < iB ) {
                return -1;
            }

            if( iA > iB ) {
                return 1;
            }

            return 0;
        }

        #endregion
    }
}
