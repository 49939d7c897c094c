using System;
using System.IO;
using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;

namespace FileExplorer.Preview
{
    /// <summary>
    /// The text viewer: shows a file's name and text until the user goes back (DoModal).
    /// </summary>
    public class TextPreview : GUIDialogWindow
    {
        private int lblFileID = 2;
        private int lblTextID = 3;

        public override int GetID
        {
            get { return Constants.WindowIDs.TEXTVIEWER; }
            set { base.GetID = value; }
        }

        public override bool Init()
        {
            return Load(GUIGraphicsContext.Skin + @"\File Explorer_textviewer.xml");
        }

        /// <summary>
        /// Reads the file; where it can't, tells the user and returns false.
        /// </summary>
        public bool LoadTextFile(string path)
        {
            try
            {
                GUIControl.SetControlLabel(GetID, lblTextID, File.ReadAllText(path));
            }
            catch (Exception ex)
            {
                Log.Error("File Explorer: " + ex.Message);
                ExceptionViewer.ShowDialog(Language.Get(LocalizedMessages.Cantread1), Language.Get(LocalizedMessages.Cantread2));
                return false;
            }
            GUIControl.SetControlLabel(GetID, lblFileID, path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1));
            return true;
        }
    }
}
