/*
 * Resizes the fonts of WinForms and Krypton UI trees from a size keyword ("Small", "Medium" or
 * "Large", in any case). The recursive SetAllFonts overloads walk a control, a menu strip or a
 * menu item down to maxDepth. At each node they call the matching SetFont overload, then recurse
 * into child controls or items at depth + 1. SetFont chooses, by runtime type, which font property
 * to set and which minimum size to pass; for combo boxes it also sets heights from
 * GetComboboxHeight. GetFont turns the keyword into a new Font in the original family, and
 * GetPanelHeight is a separate keyword-to-height table.
 */
using ComponentFactory.Krypton.Navigator;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TurboVUi
{
    public static class FontHelper
    {
        /// <summary>
        /// Sets the list view's font, then replaces each item's font. Items go through GetFont with
        /// its default 7.8 floor, so under "Small" the items get 7.8pt while the list view itself
        /// gets 9pt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAllFonts(ref ListView listView, string fontSizeText, int depth, int maxDepth)
        {
            SetFont(ref listView, fontSizeText);

            for (int i = 0; i < listView.Items.Count; i++)
            {
                var listViewItem = listView.Items[i];
                listViewItem.Font = GetFont(listViewItem.Font, fontSizeText);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAllFonts(ref MenuStrip parentMenuStrip, string fontSizeText, int depth, int maxDepth)
        {
            // With depth 0 and maxDepth 1, the strip and its top-level items are restyled, but
            // their drop-down items are not.
            if (depth > maxDepth) return;

            SetFont(ref parentMenuStrip, fontSizeText);

            // Stops before the loop, because every child would be called with depth + 1 and would
            // return at once.
            if (depth + 1 > maxDepth) return;

            for (int j = 0; j < parentMenuStrip.Items.Count; j++)
            {
                var tsi = parentMenuStrip.Items[j];
                // Overloads are chosen by static type, so the cast is what routes menu items to
                // the overload that walks DropDownItems. Other items, such as separators, go to
                // the leaf overload.
                if (tsi is ToolStripMenuItem)
                {
                    var tsm = (ToolStripMenuItem)tsi;
                    SetAllFonts(ref tsm, fontSizeText, depth + 1, maxDepth);
                }
                else
                {
                    SetAllFonts(ref tsi, fontSizeText, depth + 1, maxDepth);
                }
            }
        }

        /// <summary>
        /// Leaf case: no children are visited from a plain ToolStripItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAllFonts(ref ToolStripItem parentToolStripItem, string fontSizeText, int depth, int maxDepth)
        {
            if (depth > maxDepth) return;

            SetFont(ref parentToolStripItem, fontSizeText);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAllFonts(ref ToolStripMenuItem parentToolStripMenuItem, string fontSizeText, int depth, int maxDepth)
        {
            if (depth > maxDepth) return;

            SetFont(ref parentToolStripMenuItem, fontSizeText);

            if (depth + 1 > maxDepth) return;

            // Nested drop-downs recurse the same way, one level deeper each time, until depth + 1
            // exceeds maxDepth.
            for (int j = 0; j < parentToolStripMenuItem.DropDownItems.Count; j++)
            {
                var tsi = parentToolStripMenuItem.DropDownItems[j];
                if (tsi is ToolStripMenuItem)
                {
                    var tsm = (ToolStripMenuItem)tsi;
                    SetAllFonts(ref tsm, fontSizeText, depth + 1, maxDepth);
                }
                else
                {
                    SetAllFonts(ref tsi, fontSizeText, depth + 1, maxDepth);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAllFonts(ref Control parentControl, string fontSizeText, int depth, int maxDepth)
        {
            if (depth > maxDepth) return;

            SetFont(ref parentControl, fontSizeText);

            if (depth + 1 > maxDepth) return;

            for (int j = 0; j < parentControl.Controls.Count; j++)
            {
                var controlInList = parentControl.Controls[j];
                // The ref argument is a local copy of the collection entry, so the child in
                // Controls is never replaced, only restyled.
                SetAllFonts(ref controlInList, fontSizeText, depth + 1, maxDepth);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFont(ref ListView listView, string fontSizeText)
        {
            if (listView != null) listView.Font = GetFont(listView.Font, fontSizeText, 9.0f);

            listView.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFont(ref MenuStrip menuStrip, string fontSizeText)
        {
            if (menuStrip != null) menuStrip.Font = GetFont(menuStrip.Font, fontSizeText, 9.0f);

            menuStrip.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFont(ref ToolStripItem toolStripItem, string fontSizeText)
        {
            if (toolStripItem != null) toolStripItem.Font = GetFont(toolStripItem.Font, fontSizeText, 9.0f);

            toolStripItem.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFont(ref ToolStripMenuItem toolStripMenuItem, string fontSizeText)
        {
            if (toolStripMenuItem != null) toolStripMenuItem.Font = GetFont(toolStripMenuItem.Font, fontSizeText, 9.0f);

            toolStripMenuItem.Invalidate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFont(ref Control control, string fontSizeText)
        {
            // The first matching branch wins and the rest are skipped. If one of these types
            // derives from another, the more derived check has to stay above it.
            if (control is ComponentFactory.Krypton.Toolkit.KryptonButton)
            {
                var button = (ComponentFactory.Krypton.Toolkit.KryptonButton)control;
                // Krypton controls draw text from their StateCommon palette font, so the palette
                // font is set rather than Control.Font. The size still comes from the button's own
                // Font family.
                if (button != null) button.StateCommon.Content.ShortText.Font = GetFont(button.Font, fontSizeText, 8.25f);
            }
            else if (control is TurboVUi_User_Combobox)
            {
                var combobox = (TurboVUi_User_Combobox)control;
                if (combobox != null)
                {
                    combobox.Font = GetFont(combobox.Font, fontSizeText, 8.25f);
                    // Height and ItemHeight get the same value: 21, 24 or 32 pixels for Small,
                    // Medium or Large.
                    combobox.Height = GetComboboxHeight(fontSizeText);
                    combobox.ItemHeight = GetComboboxHeight(fontSizeText);
                }
            }
            else if (control is ComponentFactory.Krypton.Toolkit.KryptonLabel)
            {
                var label = (ComponentFactory.Krypton.Toolkit.KryptonLabel)control;
                if (label != null) label.StateCommon.ShortText.Font = GetFont(label.Font, fontSizeText, 10.0f);
            }
            else if (control is ComponentFactory.Krypton.Toolkit.KryptonTextBox)
            {
                var textBox = (ComponentFactory.Krypton.Toolkit.KryptonTextBox)control;
                if (textBox != null) textBox.StateCommon.Content.Font = GetFont(textBox.Font, fontSizeText, 10.0f);
            }
            else if (control is ComponentFactory.Krypton.Toolkit.KryptonCheckBox)
            {
                var checkBox = (ComponentFactory.Krypton.Toolkit.KryptonCheckBox)control;
                if (checkBox != null) checkBox.StateCommon.ShortText.Font = GetFont(checkBox.Font, fontSizeText, 10.0f);
            }
            else if (control is ComponentFactory.Krypton.Navigator.KryptonNavigator)
            {
                var navigator = (ComponentFactory.Krypton.Navigator.KryptonNavigator)control;
                if (navigator != null) navigator.StateCommon.Tab.Content.ShortText.Font = GetFont(navigator.Font, fontSizeText, 10.0f);
            }
            else if (control is ComponentFactory.Krypton.Navigator.KryptonPage)
            {
                var kryptonPage = (ComponentFactory.Krypton.Navigator.KryptonPage)control;
                if (kryptonPage != null) kryptonPage.StateCommon.Tab.Content.ShortText.Font = GetFont(kryptonPage.Font, fontSizeText, 10.0f);
            }
            else if (control is TurboVUi.UserTabPage)
            {
                var page = (TurboVUi.UserTabPage)control;
                if (page != null) page.StateCommon.Tab.Content.ShortText.Font = GetFont(page.Font, fontSizeText, 10.0f);
            }
            else if (control is ComponentFactory.Krypton.Toolkit.KryptonComboBox)
            {
                var combobox = (ComponentFactory.Krypton.Toolkit.KryptonComboBox)control;
                if (combobox != null)
                {
                    combobox.Font = GetFont(combobox.Font, fontSizeText, 8.25f);
                    // By this point combobox.Font is already the new font from the line above, so
                    // the palette font uses that family and size floor.
                    combobox.StateCommon.ComboBox.Content.Font = GetFont(combobox.Font, fontSizeText, 8.25f);
                    combobox.Height = GetComboboxHeight(fontSizeText);
                    combobox.ItemHeight = GetComboboxHeight(fontSizeText);
                }
            }
            else if (control is System.Windows.Forms.ComboBox)
            {
                var combobox = (System.Windows.Forms.ComboBox)control;
                if (combobox != null)
                {
                    combobox.Font = GetFont(combobox.Font, fontSizeText, 9.0f);
                    combobox.Height = GetComboboxHeight(fontSizeText);
                    combobox.ItemHeight = GetComboboxHeight(fontSizeText);
                }
            }
            else if (control is ComponentFactory.Krypton.Toolkit.KryptonWrapLabel)
            {
                var label = (ComponentFactory.Krypton.Toolkit.KryptonWrapLabel)control;
                if (label != null) label.StateCommon.Font = GetFont(label.Font, fontSizeText, 10.0f);
            }
            else if (control is TurboVUi.TMSBody)
            {
                var tmsBody = (TurboVUi.TMSBody)control;
                // CtiFont is the control's Font, rebuilt here from its own family at the text size.
                if (tmsBody != null) tmsBody.CtiFont = GetFont(tmsBody.Font, fontSizeText, 9.0f);
            }
            else if (control is ListView)
            {
                var listView = (ListView)control;
                // A ListView reached through the Control overload gets the default 7.8 floor,
                // unlike SetFont(ref ListView), which passes 9.0.
                if (listView != null) listView.Font = GetFont(listView.Font, fontSizeText);
            }

            // Forces a repaint so the new font shows without waiting for another redraw.
            control.Invalidate();
        }

        /// <summary>
        /// Builds a new Font using only the family of the given font, so its style is not carried
        /// over. "SMALL" and any unrecognised keyword both give minSize. "MEDIUM" is 1.5 × 8 = 12pt
        /// and "LARGE" is 2.25 × 8 = 18pt, whatever minSize is. For example, a KryptonLabel under
        /// "Small" gets 10pt and under "Large" gets 18pt. A null fontSizeText throws at ToUpper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Drawing.Font GetFont(System.Drawing.Font font, string fontSizeText, float minSize = 7.8f)
        {
            // Every switch branch overwrites this value, so the given font itself is never
            // returned.
            System.Drawing.Font returnFont = font;

            switch (fontSizeText.ToUpper())
            {
                case "SMALL":
                    returnFont = new System.Drawing.Font(font.FontFamily, minSize);
                    break;
                case "MEDIUM":
                    returnFont = new System.Drawing.Font(font.FontFamily, (1.5f * 8.0f));
                    break;
                case "LARGE":
                    returnFont = new System.Drawing.Font(font.FontFamily, (2.25f * 8.0f));
                    break;
                default:
                    returnFont = new System.Drawing.Font(font.FontFamily, minSize);
                    break;
            }

            return returnFont;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetComboboxHeight(string fontSizeText)
        {
            // Pixel heights for combo boxes: 21 for Small or an unrecognised keyword, 24 for
            // Medium, 32 for Large. A null keyword throws at ToUpper.
            int returnHeight = 21;

            switch (fontSizeText.ToUpper())
            {
                case "SMALL":
                    returnHeight = 21;
                    break;
                case "MEDIUM":
                    returnHeight = 24;
                    break;
                case "LARGE":
                    returnHeight = 32;
                    break;
                default:
                    returnHeight = 21;
                    break;
            }

            return returnHeight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetPanelHeight(string fontSizeText)
        {
            // Panel heights in the same scheme: 33 for Small or an unrecognised keyword, 34 for
            // Medium, 50 for Large.
            int returnHeight = 33;

            switch (fontSizeText.ToUpper())
            {
                case "SMALL":
                    returnHeight = 33;
                    break;
                case "MEDIUM":
                    returnHeight = 34;
                    break;
                case "LARGE":
                    returnHeight = 50;
                    break;
                default:
                    returnHeight = 33;
                    break;
            }

            return returnHeight;
        }
    }
}
