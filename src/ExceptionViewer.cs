/*
 * Logs an exception's message and then shows it in the host's OK dialog. The first line separates
 * access-denied errors from all others, and the exception message is the second line. ShowDialog
 * resets the dialog before filling it, so lines from an earlier call do not remain, and it blocks
 * in DoModal until the user answers.
 */
using System;
using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;

namespace FileExplorer
{
    /// <summary>
    /// Tells the user of an error in the host's OK dialog.
    /// </summary>
    public static class ExceptionViewer
    {
        public static void ShowException(Exception ex)
        {
            Log.Error("File Explorer: " + ex.Message);
            if (ex is UnauthorizedAccessException)
                ShowDialog(Language.Get(LocalizedMessages.Denied), ex.Message);
            else
                ShowDialog(Language.Get(LocalizedMessages.Unknown), ex.Message);
        }

        public static void ShowDialog(string line1, string line2)
        {
            GUIDialogOK dlgOk = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
            dlgOk.Reset();
            dlgOk.SetHeading(Language.Get(LocalizedMessages.Exception));
            dlgOk.SetLine(1, line1);
            dlgOk.SetLine(2, line2);
            dlgOk.DoModal(GUIWindowManager.ActiveWindow);
        }
    }
}
