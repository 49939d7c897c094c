/*
 * Holds the plugin's window, control and drive-type numbers, its setting names and defaults, and
 * every text it shows, grouped into nested static classes. The texts are static readonly fields
 * filled through Language.Get, so the language file is read when the first such field is touched,
 * and Config.Dir.Language must be set before then, as the example host does before it loads the
 * plugin. A key missing from that file makes the dictionary indexer in Language.Get throw; that
 * surfaces as a TypeInitializationException and leaves the nested class unusable for the rest of
 * the run. Each text is fixed at first use, so later edits to the language file are not seen until
 * the process restarts.
 */
namespace FileExplorer
{
    /// <summary>
    /// Ids, setting names and the texts of the plugin. The texts come from the language file, under
    /// the LocalizedMessages key of the same name.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// GUIDialogOperation and TextPreview return DIALOGOPERATION and TEXTVIEWER from their
        /// GetID getters whatever value is set, because their setters write to the base field but
        /// their getters return the constant. These numbers must therefore differ from the ids of
        /// the host's own windows.
        /// </summary>
        public static class WindowIDs
        {
            public const int MAIN = 7860;
            public const int DIALOGOPERATION = 7861;
            public const int TEXTVIEWER = 7862;
        }

        /// <summary>
        /// Ids of the two list controls in the skin. The GUIControl helpers find a control by
        /// window id plus control id, so these must match the id elements of the skin file. Ids
        /// repeat freely between windows: GUIDialogOperation uses 2 to 6 for its labels in its own
        /// skin.
        /// </summary>
        public static class ControlIDs
        {
            public const int LISTBOX_LEFT = 3;
            public const int LISTBOX_RIGHT = 4;
        }

        /// <summary>
        /// These values are those of the .NET DriveType enum that Utils.getDriveType casts to int,
        /// with 4 for a network drive. The values 0 and 1 (unknown drive, no root directory) have
        /// no constant here, so such drives match none of these.
        /// </summary>
        public static class DriveTypes
        {
            // the drive type numbers of Windows, as Utils.getDriveType returns them
            public const int REMOVEABLE = 2;
            public const int FIXED = 3;
            public const int REMOTEDISK = 4;
            public const int CD_DVD = 5;
            public const int RAMDISK = 6;
        }

        /// <summary>
        /// XmlConfig appends ".xml" to the file name it is given and looks a value up by section
        /// name and then entry name.
        /// </summary>
        public static class XmlProfile
        {
            // the settings file and its section
            public const string SECTION = "File Explorer";
            public const string ENTRY = "explorer";
        }

        public static class SetupForm
        {
            // setting names: show extensions, delete to recycle bin, show hidden files, show system
            // files, show system folders; valueStandards holds their defaults in the same order
            public static readonly string[] valueNames = { "ShowExtensions", "DeleteToRecycleBin", "ShowHiddenFiles", "ShowSystemFiles", "ShowSystemFolders" };
            /// <summary>
            /// Index i here is the default of valueNames[i]. For example, index 2 pairs
            /// ShowHiddenFiles with false, so hidden files stay hidden when the settings file lacks
            /// that entry. Both arrays must keep the same length and order, or a default lands on
            /// the wrong setting or the index runs out of range.
            /// </summary>
            public static readonly bool[] valueStandards = { true, true, false, false, false };
            /// <summary>
            /// The names of the two start-folder entries, read as strings through XmlConfig's
            /// string overload. Being const, they are copied into the calling code, and reading
            /// them does not start the class's static initialization.
            /// </summary>
            public const string DEFAULTFOLDERLEFT = "DefaultFolderLeft";
            public const string DEFAULTFOLDERRIGHT = "DefaultFolderRight";
            /// <summary>
            /// Reading any static readonly member of SetupForm, even valueNames, runs this lookup.
            /// The language file must therefore be readable before any setting is read through this
            /// class.
            /// </summary>
            public static readonly string CANCEL = Language.Get(LocalizedMessages.Cancel);
        }

        /// <summary>
        /// Path.GetExtension keeps the case of the name, so ".TXT" matches none of these entries
        /// until it is lower-cased.
        /// </summary>
        public static class ViewerExtensions
        {
            // lower case, with the dot
            public static readonly string[] TextPreviewExtensions = { ".txt", ".log", ".ini", ".nfo", ".xml" };
        }

        public static class Skin
        {
            public static readonly string MENULEFT = Language.Get(LocalizedMessages.MenuLeft);
            public static readonly string MENURIGHT = Language.Get(LocalizedMessages.MenuRight);
        }

        /// <summary>
        /// Each field holds the text under the LocalizedMessages key of the same name. Because each
        /// nested class is initialized on its own, a key missing here breaks only View and not the
        /// other groups.
        /// </summary>
        public static class View
        {
            public static readonly string ACCESSED = Language.Get(LocalizedMessages.Accessed);
            public static readonly string ADDAUDIOSEL = Language.Get(LocalizedMessages.AddAudioSel);
            public static readonly string ADDREADONLY = Language.Get(LocalizedMessages.AddReadOnly);
            public static readonly string ADDVIDEOSEL = Language.Get(LocalizedMessages.AddVideoSel);
            public static readonly string ATTRIBUTES = Language.Get(LocalizedMessages.Attributes);
            public static readonly string BROWSENETWORK = Language.Get(LocalizedMessages.BrowseNetwork);
            public static readonly string CD = Language.Get(LocalizedMessages.CD);
            public static readonly string COMPRESS3 = Language.Get(LocalizedMessages.Compress3);
            public static readonly string COMPRESSED = Language.Get(LocalizedMessages.Compressed);
            public static readonly string CREATEAUDIODIR = Language.Get(LocalizedMessages.CreateAudioDir);
            public static readonly string CREATEAUDIOSEL = Language.Get(LocalizedMessages.CreateAudioSel);
            public static readonly string CREATED = Language.Get(LocalizedMessages.Created);
            public static readonly string CREATEDIR = Language.Get(LocalizedMessages.CreateDir);
            public static readonly string CREATEVIDEODIR = Language.Get(LocalizedMessages.CreateVideoDir);
            public static readonly string CREATEVIDEOSEL = Language.Get(LocalizedMessages.CreateVideoSel);
            public static readonly string DISABLESEL = Language.Get(LocalizedMessages.DisableSel);
            public static readonly string DISABLESELMODE = Language.Get(LocalizedMessages.DisableSelMode);
            public static readonly string ENABLESELMODE = Language.Get(LocalizedMessages.EnableSelMode);
            public static readonly string ENCRYPT2 = Language.Get(LocalizedMessages.Encrypt2);
            public static readonly string ENCRYPTED = Language.Get(LocalizedMessages.Encrypted);
            public static readonly string FILEPREVIEW = Language.Get(LocalizedMessages.FilePreview);
            public static readonly string HDD = Language.Get(LocalizedMessages.HDD);
            public static readonly string HIDDEN = Language.Get(LocalizedMessages.Hidden);
            public static readonly string HIDEUNHIDE = Language.Get(LocalizedMessages.HideUnhide);
            public static readonly string MENU = Language.Get(LocalizedMessages.Menu);
            public static readonly string NETWORK = Language.Get(LocalizedMessages.Network);
            public static readonly string NONE = Language.Get(LocalizedMessages.None);
            public static readonly string NOPREVIEW = Language.Get(LocalizedMessages.NoPreview);
            public static readonly string OPENTEXT = Language.Get(LocalizedMessages.OpenText);
            public static readonly string RAMDISK = Language.Get(LocalizedMessages.RamDisk);
            public static readonly string READONLY = Language.Get(LocalizedMessages.ReadOnly);
            public static readonly string REMOVEABLE = Language.Get(LocalizedMessages.Removeable);
            public static readonly string RENAME = Language.Get(LocalizedMessages.Rename);
            public static readonly string SELECTALL = Language.Get(LocalizedMessages.SelectAll);
            public static readonly string SELECTDRIVE = Language.Get(LocalizedMessages.SelectDrive);
            public static readonly string SYSTEMDIR = Language.Get(LocalizedMessages.SystemDir);
            public static readonly string SYSTEMFILE = Language.Get(LocalizedMessages.SystemFile);
            public static readonly string WRITTEN = Language.Get(LocalizedMessages.Written);
        }

        /// <summary>
        /// COPY, MOVE, DELETE, CREATEAUDIO, CREATEVIDEO and ADDAUDIO use the same keys that
        /// GUIDialogOperation shows as headings. TO uses the key that SetToPath puts in front of
        /// the target path. Editing one of these texts in the language file therefore changes both
        /// places.
        /// </summary>
        public static class Dialog
        {
            public static readonly string ADDAUDIO = Language.Get(LocalizedMessages.AddAudio);
            public static readonly string ADDVIDEO = Language.Get(LocalizedMessages.AddVideo);
            public static readonly string CONFIRM = Language.Get(LocalizedMessages.Confirm);
            public static readonly string COPY = Language.Get(LocalizedMessages.Copy);
            public static readonly string CREATEAUDIO = Language.Get(LocalizedMessages.CreateAudio);
            public static readonly string CREATEVIDEO = Language.Get(LocalizedMessages.CreateVideo);
            public static readonly string DELETE = Language.Get(LocalizedMessages.Delete);
            public static readonly string EMPTYRECYCLEBIN = Language.Get(LocalizedMessages.EmptyRecycleBin);
            public static readonly string MOVE = Language.Get(LocalizedMessages.Move);
            public static readonly string READFILE = Language.Get(LocalizedMessages.ReadFile);
            public static readonly string TO = Language.Get(LocalizedMessages.To);
        }

        /// <summary>
        /// Texts of the file operations and of their confirmation and error messages. Like the
        /// other groups, they are looked up only when this class is first used.
        /// </summary>
        public static class Operation
        {
            public static readonly string AFTERDELETE = Language.Get(LocalizedMessages.AfterDelete);
            public static readonly string ALLSUBDIR = Language.Get(LocalizedMessages.AllSubdir);
            public static readonly string ALREADYEXIST = Language.Get(LocalizedMessages.AlreadyExist);
            public static readonly string CANTCREATEDIR = Language.Get(LocalizedMessages.CantCreateDir);
            public static readonly string CANTRENAMEDIR = Language.Get(LocalizedMessages.CantRenameDir);
            public static readonly string CANTRENAMEFILE = Language.Get(LocalizedMessages.CantRenameFile);
            public static readonly string CHANGECOMPRESS = Language.Get(LocalizedMessages.ChangeCompress);
            public static readonly string CHANGEENCRYPT = Language.Get(LocalizedMessages.ChangeEncrypt);
            public static readonly string CHANGEFLAG = Language.Get(LocalizedMessages.ChangeFlag);
            public static readonly string CHANGEHIDE = Language.Get(LocalizedMessages.ChangeHide);
            public static readonly string COPYDIR = Language.Get(LocalizedMessages.CopyDir);
            public static readonly string COPYFILE = Language.Get(LocalizedMessages.CopyFile);
            public static readonly string COPYINGFILE = Language.Get(LocalizedMessages.CopyingFile);
            public static readonly string CURRENTFOLDER = Language.Get(LocalizedMessages.CurrentFolder);
            public static readonly string DELETEDIR = Language.Get(LocalizedMessages.DeleteDir);
            public static readonly string DELETEFILE = Language.Get(LocalizedMessages.DeleteFile);
            public static readonly string ENCRYPTDECRYPT = Language.Get(LocalizedMessages.EncryptDecrypt);
            public static readonly string ERROR = Language.Get(LocalizedMessages.Error);
            public static readonly string FROM = Language.Get(LocalizedMessages.From);
            public static readonly string HIDESELECT = Language.Get(LocalizedMessages.HideSelect);
            public static readonly string HIDEUNHIDESELECT = Language.Get(LocalizedMessages.HideUnhideSelect);
            public static readonly string MOVEDIR = Language.Get(LocalizedMessages.MoveDir);
            public static readonly string MOVEFILE = Language.Get(LocalizedMessages.MoveFile);
            public static readonly string MOVINGDIR = Language.Get(LocalizedMessages.MovingDir);
            public static readonly string MOVINGFILE = Language.Get(LocalizedMessages.MovingFile);
            public static readonly string NEWFOLDER = Language.Get(LocalizedMessages.NewFolder);
            public static readonly string OVERWRITE = Language.Get(LocalizedMessages.Overwrite);
            public static readonly string REMOVEFLAGS = Language.Get(LocalizedMessages.RemoveFlags);
            public static readonly string SETFLAGS = Language.Get(LocalizedMessages.SetFlags);
            public static readonly string SETREMOVEFLAG = Language.Get(LocalizedMessages.SetRemoveFlag);
            public static readonly string SETREMOVEFLAGS = Language.Get(LocalizedMessages.SetRemoveFlags);
            public static readonly string THEDIR = Language.Get(LocalizedMessages.TheDir);
            public static readonly string THEFILE = Language.Get(LocalizedMessages.TheFile);
            public static readonly string UNABLETOEMPTYRECYCLEBIN = Language.Get(LocalizedMessages.UnableToEmptyRecycleBin);
            public static readonly string UNHIDESELECT = Language.Get(LocalizedMessages.UnhideSelect);
            public static readonly string WANTDELETE = Language.Get(LocalizedMessages.WantDelete);
        }

        /// <summary>
        /// Texts of playlist creation, resolved on first use of this class, apart from the other
        /// groups.
        /// </summary>
        public static class Playlist
        {
            public static readonly string CURRENTFOLDERSUBDIR = Language.Get(LocalizedMessages.CurrentFolderSubdir);
            public static readonly string INCLUDEAUDIOFILES = Language.Get(LocalizedMessages.IncludeAudioFiles);
            public static readonly string INCLUDEVIDEOFILES = Language.Get(LocalizedMessages.IncludeVideoFiles);
            public static readonly string NEWAUDIOPLAYLIST = Language.Get(LocalizedMessages.NewAudioPlaylist);
            public static readonly string NEWVIDEOPLAYLIST = Language.Get(LocalizedMessages.NewVideoPlaylist);
            public static readonly string NOAUDIOFILESFOUND = Language.Get(LocalizedMessages.NoAudioFilesFound);
            public static readonly string NOPLAYLIST = Language.Get(LocalizedMessages.NoPlaylist);
            public static readonly string NOPLAYLISTDIR = Language.Get(LocalizedMessages.NoPlaylistDir);
            public static readonly string NOVIDEOFILESFOUND = Language.Get(LocalizedMessages.NoVideoFilesFound);
            public static readonly string SELECTPLAYLIST = Language.Get(LocalizedMessages.SelectPlaylist);
        }

        /// <summary>
        /// Texts kept for reporting exceptions, resolved the same way on first use.
        /// </summary>
        public static class Exceptions
        {
            public static readonly string COMPRESS1 = Language.Get(LocalizedMessages.Compress1);
            public static readonly string COMPRESS2 = Language.Get(LocalizedMessages.Compress2);
        }
    }
}
