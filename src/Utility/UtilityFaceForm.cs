using System;
using System.Windows.Forms;

namespace Cost.Utility
{
    /// <summary>
    /// State of the screen that opens a record in a dialog instead of a tab.
    /// </summary>
    public static class UtilityFaceForm
    {
        public static bool IsSelectNew { get; set; }
        public static Control controlfrm { get; set; }

        /// <summary>Raised with a menu item name when a page asks for that item to be opened.</summary>
        public static event Action<string> BtnRaised;

        public static void clear()
        {
            IsSelectNew = false;
            controlfrm = null;
        }

        public static void btnRaise(string itemname)
        {
            if (BtnRaised != null) BtnRaised(itemname);
        }
    }

    /// <summary>
    /// Swaps the content shown in a container: a form page or a grid view, with its message panel.
    /// </summary>
    public static class UtilityContent
    {
        public static void ShowBrowser(Control newBrowser, Panel infoPanel, Control current)
        {
            Control parent = current.Parent;
            parent.Controls.Clear();
            parent.Controls.Add(newBrowser);
            // The panel goes last: the screens find it as their container's last control.
            parent.Controls.Add(infoPanel);
        }

        public static void ShowFrmView(Control current, Panel infoPanel, Form view)
        {
            view.TopLevel = false;
            view.FormBorderStyle = FormBorderStyle.None;
            view.Dock = DockStyle.Fill;
            ShowBrowser(view, infoPanel, current);
        }
    }
}
