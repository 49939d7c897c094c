/*
 * Shows progress for long file operations as a window routed over the active one, which stays
 * active underneath. A caller sets Type, calls Show, updates the text, file and path lines as it
 * works, and calls Close at the end. Show takes the heading from the headings table, and Reset
 * clears all five labels, heading included. Each label change calls GUIWindowManager.Process, so
 * the new text is drawn at once while the caller's loop still holds the thread.
 */
using MediaPortal.GUI.Library;

namespace FileExplorer.Dialogs
{
    /// <summary>
    /// The progress dialog of the long operations. It is not modal: it shows over the window while
    /// the caller works, and its lines follow the current file, folder and target.
    /// </summary>
    public class GUIDialogOperation : GUIWindow
    {
        /// <summary>
        /// The position of each member is its index into headings. For example, AUDIO_PLAYLIST_ADD,
        /// the twelfth member, reads headings[11], which is LocalizedMessages.AddAudio. A member
        /// added without a matching heading makes Show throw an IndexOutOfRangeException.
        /// </summary>
        public enum DialogType
        {
            COPY,
            MOVE,
            DELETE,
            ENCRYPT,
            DECRYPT,
            HIDE,
            UNHIDE,
            READONLY_FLAG_ADD,
            READONLY_FLAG_REMOVE,
            AUDIO_PLAYLIST_CREATE,
            VIDEO_PLAYLIST_CREATE,
            AUDIO_PLAYLIST_ADD
        }

        // the heading of each DialogType, in the same order
        static readonly LocalizedMessages[] headings = { LocalizedMessages.Copy, LocalizedMessages.Move, LocalizedMessages.Delete, LocalizedMessages.Encrypt, LocalizedMessages.Decrypt, LocalizedMessages.Hide, LocalizedMessages.Unhide, LocalizedMessages.SetReadOnly, LocalizedMessages.RemoveReadOnly, LocalizedMessages.CreateAudio, LocalizedMessages.CreateVideo, LocalizedMessages.AddAudio };

        /// <summary>
        /// These label ids must match the control ids in File Explorer_operation.xml.
        /// </summary>
        private int lblHeadingID = 2;
        private int lblTextID = 3;
        private int lblFileID = 4;
        private int lblPathID = 5;
        private int lblToPathID = 6;

        public DialogType Type;

        public override int GetID
        {
            get { return Constants.WindowIDs.DIALOGOPERATION; }
            set { base.GetID = value; }
        }

        public override bool Init()
        {
            return Load(GUIGraphicsContext.Skin + @"\File Explorer_operation.xml");
        }

        public void Reset()
        {
            foreach (int id in new int[] { lblHeadingID, lblTextID, lblFileID, lblPathID, lblToPathID })
                GUIControl.SetControlLabel(GetID, id, string.Empty);
        }

        public void Show(int parentWindowId)
        {
            GUIControl.SetControlLabel(GetID, lblHeadingID, Language.Get(headings[(int)Type]));
            GUIWindowManager.RouteToWindow(GetID);
            GUIWindowManager.Process();
        }

        public void Close()
        {
            GUIWindowManager.UnRoute();
        }

        public void SetText(string text)
        {
            SetLine(lblTextID, text);
        }

        public void SetCurrentFile(string file)
        {
            SetLine(lblFileID, Language.Get(LocalizedMessages.File) + file);
        }

        public void SetPath(string path)
        {
            SetLine(lblPathID, Language.Get(LocalizedMessages.Path) + path);
        }

        public void SetToPath(string path)
        {
            SetLine(lblToPathID, Language.Get(LocalizedMessages.To) + path);
        }

        private void SetLine(int lblId, string text)
        {
            GUIControl.SetControlLabel(GetID, lblId, text);
            GUIWindowManager.Process();
        }
    }
}
