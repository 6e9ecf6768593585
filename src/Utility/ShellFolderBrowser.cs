/*
 * Wraps FolderBrowserDialog behind shell-style browse flags. Of those flags, only the
 * new-dialog-style bit has an effect: it shows the new-folder button.
 */
using System;
using System.Windows.Forms;

namespace Cost.Utility
{
    [Flags]
    public enum BrowseFlags
    {
        BIF_RETURNONLYFSDIRS = 0x0001,
        BIF_EDITBOX = 0x0010,
        BIF_VALIDATE = 0x0020,
        BIF_NEWDIALOGSTYLE = 0x0040,
        /// <summary>
        /// Combines the new-dialog-style and edit-box bits, 0x0040 | 0x0010 = 0x0050.
        /// </summary>
        BIF_USENEWUI = BIF_NEWDIALOGSTYLE | BIF_EDITBOX,
        ShowDirectory = 0x0100,
        ShowFiles = 0x4000,
        ReturnOnlyFSDirs = BIF_RETURNONLYFSDIRS,
        Validate = BIF_VALIDATE,
        NewDialogStyle = BIF_NEWDIALOGSTYLE
    }

    /// <summary>
    /// Asks for a folder.
    /// </summary>
    public class ShellFolderBrowser
    {
        public BrowseFlags BrowseFlags { get; set; }
        public string FolderPath { get; private set; }

        public bool ShowDialog()
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                // Any flag value that includes the 0x0040 bit, BIF_USENEWUI among them, turns the
                // button on.
                fbd.ShowNewFolderButton = (BrowseFlags & BrowseFlags.BIF_NEWDIALOGSTYLE) != 0;
                // Cancelling returns false and leaves FolderPath as it was.
                if (fbd.ShowDialog() != DialogResult.OK) return false;
                FolderPath = fbd.SelectedPath;
                return true;
            }
        }
    }
}
