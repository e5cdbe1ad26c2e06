/*
 * Lists control kinds passed as the Type argument of FindControl and Add. Members are ordered by
 * name, not value, and the 27 of them cover each value from 0 to 0x1a exactly once, written in
 * mixed hex and decimal.
 */
using System.Runtime.CompilerServices;
#pragma warning disable CS0108 // This member hides an inherited member; missing new keyword
#pragma warning disable CS1591
#pragma warning disable CS1573
namespace Microsoft.Office.Core {
    using System.Runtime.InteropServices;
    public enum MsoControlType
    {
        msoControlActiveX = 0x16,
        msoControlAutoCompleteCombo = 0x1a,
        /// <summary>
        /// Value 1; Connect passes this member to FindControl to look for its own button.
        /// </summary>
        msoControlButton = 1,
        msoControlButtonDropdown = 5,
        msoControlButtonPopup = 12,
        msoControlComboBox = 4,
        msoControlCustom = 0,
        msoControlDropdown = 3,
        msoControlEdit = 2,
        msoControlExpandingGrid = 0x10,
        msoControlGauge = 0x13,
        msoControlGenericDropdown = 8,
        msoControlGrid = 0x12,
        msoControlGraphicCombo = 20,
        msoControlGraphicDropdown = 9,
        msoControlGraphicPopup = 11,
        msoControlLabel = 15,
        msoControlLabelEx = 0x18,
        msoControlOCXDropdown = 7,
        msoControlPane = 0x15,
        msoControlPopup = 10,
        msoControlSpinner = 0x17,
        msoControlSplitButtonMRUPopup = 14,
        msoControlSplitButtonPopup = 13,
        msoControlSplitDropdown = 6,
        msoControlSplitExpandingGrid = 0x11,
        msoControlWorkPane = 0x19
    }
}
