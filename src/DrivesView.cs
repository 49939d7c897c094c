/*
 * Runs one list pane of a two-pane MediaPortal file explorer: it reads a directory into Info
 * records, shows them in a GUI list control, and performs the file operations picked from a
 * context menu. The constructor builds the drive list, picks a start folder (the first fixed
 * drive, or the folder configured for this pane), loads it with LoadPath and draws it with
 * FillListControl. That load-then-fill pair runs after every navigation or change, and Update runs
 * it on both panes through secondView, which also supplies the target folder for copy and move.
 * Multi-selection lives in selectedList, which is null when nothing is selected, so most
 * operations branch on that null. Long operations share one progress dialog in dlgOp, which
 * ShowDialogOperation must open before any recursive helper writes to it.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.DirectoryServices;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WindowPlugins.GUITVSeries;
using MediaPortal.Plugins.MovingPictures;
using Cornerstone.Database;
using Cornerstone.Database.Tables;

using FileExplorer.Dialogs;

using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;
using MediaPortal.Player;
using MediaPortal.Profile;
using MediaPortal.Playlists;
using MediaPortal.Configuration;

using Microsoft.VisualBasic.FileIO;

namespace FileExplorer
{
    public class DrivesView
    {
        /// <summary>
        /// Each GUIControl call in the class passes winId and lstId together; lstId also decides
        /// whether this pane reads the left or right default folder and writes the Left or Right
        /// skin properties.
        /// </summary>
        int lstId;                        // Control-ID of the left/right list component
        int winId;                        // ID of the window, which contains the left/right list component
        int lblId;                        // Control-ID of the info label
        int lblDirId;                     // Control-ID of the label, that shows the current directory

        /// <summary>
        /// When currentPath equals currentDrive, FillListControl leaves out the ".." entry, so both
        /// must be set in the same form at a root, for example both "C:\" or both "\\host\share".
        /// </summary>
        string currentPath;               // current path used for the list component
        string currentDrive;              // current drive
        /// <summary>
        /// Filled once by the constructor. SelectDrive relies on this list keeping the same order
        /// as the menu it builds, because it maps the chosen menu index back onto the list by
        /// position.
        /// </summary>
        ArrayList drives;                 // list of drives
        /// <summary>
        /// Rebuilt by every successful LoadPath. Rename, EncryptDecrypt, OnClick and others find
        /// the Info for a list item by comparing its Name with the item label, and each shown item
        /// also carries its Info in MusicTag.
        /// </summary>
        ArrayList currentPathList;        // ArrayList "hack" for selecting files and paths in the listview control
        /// <summary>
        /// Null means "no multi-selection"; OnClick sets it back to null rather than leaving it
        /// empty, and LoadPath clears it, so any navigation or refresh drops the selection.
        /// ShowMenu offers the selection-based playlist entries only while it is not null.
        /// </summary>
        ArrayList selectedList;           // ArrayList for the selected entries (files and paths)

        bool showExtensions;              // Show extensions in left/right list component
        bool trashcan;                    // Delete with or without Recycle Bin
        bool showAllFiles;                // Show files/folders marked as hidden
        bool showSystemFiles;             // Show files marked as system file
        bool showSystemDirs;              // show folder marked as system directory
        /// <summary>
        /// Written through the SelectionMode property so the skin property stays in step; while
        /// true, OnClick toggles item marks instead of opening or navigating.
        /// </summary>
        bool selectionMode;               // Indicates, if the selection mode is enabled
        /// <summary>
        /// Must be assigned before Update() or any copy/move runs, since those read secondView.Path
        /// and call secondView.Update() without a null check.
        /// </summary>
        DrivesView secondView;            // A reference to the second/the other view

        /// <summary>
        /// Output buffer filled by ReadDirectories and ReadDirectoriesWithFilter. Each playlist
        /// method replaces it with a new ArrayList before collecting, so entries never carry over
        /// between operations.
        /// </summary>
        ArrayList lstFiles;               // List of audio/video files for the different playlist actions

        /// <summary>
        /// Bit values passed to the kernel32 SetFileAttributes import through
        /// CreateWin32FileAttributes. NORMAL is only used on its own, when none of the other three
        /// flags is requested.
        /// </summary>
        static readonly uint FILE_ATTRIBUTE_NORMAL = 0x80;
        static readonly uint FILE_ATTRIBUTE_HIDDEN = 0x02;
        static readonly uint FILE_ATTRIBUTE_READONLY = 0x01;
        static readonly uint FILE_ATTRIBUTE_SYSTEM = 0x04;

        /// <summary>
        /// Set only by ShowDialogOperation. CopyDirectory, MoveDirectory, DeleteDirectory,
        /// EncryptDecryptDirectory, HideUnhideDirectory, ReadOnlyFlagDirectory and the path-based
        /// playlist builders write to it without opening it, so their callers open it first and
        /// close it afterwards.
        /// </summary>
        GUIDialogOperation dlgOp;         // Progress dialog i.e. for copy, move etc. operations

        /// <summary>
        /// Static imports from external *.dlls
        /// </summary>
        #region DllImports

        /// <summary>
        /// empties the recycle bin for the root directory spcified 
        /// </summary>
        /// <param name="hwnd">Handle to the mediaportal window</param>
        /// <param name="pszRootPath">Driveletter, i.e. "C:\\"</param>
        /// <param name="dwFlags">Flags to send</param>
        /// <returns></returns>
        [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
        static extern uint SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, RecycleFlags dwFlags);

        /// <summary>
        /// Compress the specified file
        /// </summary>
        /// <param name="file">The file to be compsessed</param>
        /// <returns></returns>
        [DllImport(@".\Plugins\Windows\Compression.dll")]
        static extern bool CompressFile(string file);

        /// <summary>
        /// Uncompress the specified file
        /// </summary>
        /// <param name="file">The file to be uncompressed</param>
        /// <returns></returns>
        [DllImport(@".\Plugins\Windows\Compression.dll")]
        static extern bool UncompressFile(string file);

        /// <summary>
        /// kernel32.dll
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="dwFileAttributes"></param>
        /// <returns></returns>
        [DllImport("kernel32.dll")]
        static extern int SetFileAttributes(string filename, uint dwFileAttributes);
        #endregion

        /// <summary>
        /// Used to store menu entry IDs. Must be identical to the language file!
        /// </summary>
        struct MenuIDs
        {
            /// <summary>
            /// These are zero-based positions in the order ShowMenu adds its entries, compared with
            /// dlg.SelectedLabel. Inserting or moving an Add call in ShowMenu shifts every later
            /// position and requires renumbering here. The two import-path entries added after
            /// position 18 have no constant and are matched by their text instead.
            /// </summary>
            public const int SelectDrive = 0;           // 1307
            public const int BrowseNetwork = 1;         // 1308
            public const int Copy = 2;                  // 115
            public const int Move = 3;                  // 116
            public const int Delete = 4;                // 117
            public const int Rename = 5;                // 118
            public const int CreateDirectory = 6;       // 119
            public const int EncryptDecrypt = 7;        // 120
            public const int CompressUncompress = 8;    // 121
            public const int HideUnhide = 9;            // 122
            public const int ReadOnlyFlag = 10;         // 123
            public const int AudioPlaylist = 11;        // 124
            public const int VideoPlayList = 12;        // 125
            public const int AddToAudioPlaylist = 13;   // 1309
            public const int AddToVideoPlaylist = 14;   // 1310
            public const int SelectAll = 15;            // 270
            public const int DisableSelections = 16;    // 1311
            public const int SelectionMode = 17;        // 1312
            public const int EmptyRecycleBin = 18;      // 1313
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="guiListViewControlID">Control-ID of the left/right list component</param>
        /// <param name="infoLabelID">Control-ID of the info label</param>
        /// <param name="dirLabelID">Control-ID of the label, that shows the current directory</param>
        public DrivesView(int windowID, int guiListViewControlID, int infoLabelID, int dirLabelID)
        {
            // The four IDs are stored first because every GUIControl call below, starting with
            // FillListControl, needs winId and lstId.
            lstId = guiListViewControlID;
            winId = windowID;
            lblId = infoLabelID;
            lblDirId = dirLabelID;

            // The order matters: SetStandardValues scans the drives list that CreateDrivesList
            // builds, and FillListControl iterates the currentPathList that LoadPath builds.
            // secondView is not known yet, so FillListControl is called directly instead of
            // Update().
            CreateDrivesList();
            SetStandardValues(lstId);
            LoadPath();
            FillListControl();
        }

        /// <summary>
        /// Creates a list of all available logical drives on this system
        /// </summary>
        private void CreateDrivesList()
        {
            // A new list is built on each call, one Drive per root string from
            // Environment.GetLogicalDrives, for example "C:\". A drive type other than the five
            // tested below leaves TypeDescription unassigned, and SelectDrive then shows the path
            // followed by that unassigned value.
            drives = new ArrayList();
            Drive d;
            foreach (string drive in Environment.GetLogicalDrives())
            {
                d = new Drive();
                d.Path = drive;
                // The type comes from MediaPortal's utility and selects the display text in the
                // chain below; the same Type is what SetStandardValues checks for FIXED.
                d.Type = MediaPortal.Util.Utils.getDriveType(drive);
                if (d.Type == Constants.DriveTypes.CD_DVD)
                {
                    d.TypeDescription = Constants.View.CD;
                }
                else if (d.Type == Constants.DriveTypes.FIXED)
                {
                    d.TypeDescription = Constants.View.HDD;
                }
                else if (d.Type == Constants.DriveTypes.RAMDISK)
                {
                    d.TypeDescription = Constants.View.RAMDISK;
                }
                else if (d.Type == Constants.DriveTypes.REMOTEDISK)
                {
                    d.TypeDescription = Constants.View.NETWORK;
                }
                else if (d.Type == Constants.DriveTypes.REMOVEABLE)
                {
                    d.TypeDescription = Constants.View.REMOVEABLE;
                }
                // Every drive is added, whatever its type, so the list and the SelectDrive menu
                // always have one entry per logical drive.
                drives.Add(d);
            }
        }

        /// <summary>
        /// Sets the standard values
        /// </summary>
        private void SetStandardValues(int lstId)
        {
            // The shared defaults run first, then a configured start folder for this pane
            // overrides the drive and path. For example, a configured "D:\Media" gives
            // currentDrive "D:\" from GetPathRoot and currentPath "D:\Media". An empty setting
            // keeps the first fixed drive.
            SetStandardValues();
            string tempPath = string.Empty;

            XmlConfig xml = new XmlConfig();

            // Only LISTBOX_LEFT reads the left setting; any other list ID, including the right
            // list, reads the right setting.
            if (lstId == Constants.ControlIDs.LISTBOX_LEFT)
            {
                tempPath = xml.ReadXmlConfig(Constants.XmlProfile.SECTION, Constants.XmlProfile.ENTRY, Constants.SetupForm.DEFAULTFOLDERLEFT, string.Empty);
            }
            else
            {
                tempPath = xml.ReadXmlConfig(Constants.XmlProfile.SECTION, Constants.XmlProfile.ENTRY, Constants.SetupForm.DEFAULTFOLDERRIGHT, string.Empty);
            }
            // The folder is taken as configured without checking that it exists; if it cannot be
            // listed, the constructor's LoadPath shows the exception and returns false.
            if (tempPath != string.Empty)
            {
                currentDrive = System.IO.Path.GetPathRoot(tempPath);
                currentPath = tempPath;
            }
        }

        /// <summary>
        /// Sets the standard values
        /// </summary>
        private void SetStandardValues()
        {
            // The first drive of type FIXED, in GetLogicalDrives order, becomes the start
            // location, with drive and path equal so no ".." entry appears. If no drive is FIXED,
            // neither field is assigned here.
            foreach (Drive d in drives)
            {
                if (d.Type == Constants.DriveTypes.FIXED)
                {
                    currentDrive = d.Path;
                    currentPath = d.Path;
                    break;
                }
            }

            // The five flags are read by position from valueStandards, indexes 0 to 4, each into
            // the field named on its line.
            showExtensions = Constants.SetupForm.valueStandards[0];
            trashcan = Constants.SetupForm.valueStandards[1];
            showAllFiles = Constants.SetupForm.valueStandards[2];
            showSystemFiles = Constants.SetupForm.valueStandards[3];
            showSystemDirs = Constants.SetupForm.valueStandards[4];
            // Set through the property, not the field, so the skin's SelectionMode property is
            // published as "False" when the pane starts.
            SelectionMode = false;
        }

        /// <summary>
        /// This method gets all files and paths of the specified path (directory) and stores them
        /// inside an collection array
        /// </summary>
        private bool LoadPath()
        {
            // The selection is dropped before the listing is tried, so even a failed navigation
            // leaves no multi-selection. On failure the method returns false and keeps the
            // previous currentPathList, which lets OnClick restore the old path.
            selectedList = null;
            String[] allEntries = null;
            try
            {
                allEntries = Directory.GetFileSystemEntries(currentPath);
            }
            catch (Exception ex)
            {
                ExceptionViewer.ShowException(ex);
                return false;
            }

            // A fresh list replaces the old one only after the listing succeeded; the Info objects
            // of the previous listing remain referenced by list items until FillListControl clears
            // them.
            currentPathList = new ArrayList();
            Info info;
            System.IO.FileInfo fi;
            DirectoryInfo di;

            foreach (string entry in allEntries)
            {
                info = new Info();

                // Any entry that is not an existing file is treated as a directory. A file stores
                // its parent folder in File.Path and its name in File.Name, while a directory
                // stores its full path in Path.Path; callers rebuild a file's full path with
                // CombinePathAndFilename(File.Path, File.Name).
                if (File.Exists(entry))
                {
                    fi = new System.IO.FileInfo(entry);
                    info.IsFile = true;
                    info.File.Name = GetFilename(entry);
                    info.File.Path = GetPath(entry);
                    info.File.CreatedOn = fi.CreationTime.ToString();
                    info.File.LastChanged = fi.LastWriteTime.ToString();
                    info.File.LastRead = fi.LastAccessTime.ToString();
                    info.File.SizeInByte = fi.Length;
                    // Each unit is derived from the one before it by dividing by 1024 as float,
                    // for example 3,145,728 bytes gives 3072 KB, then 3 MB, then about 0.0029 GB.
                    info.File.SizeInKB = info.File.SizeInByte / 1024.0f;
                    info.File.SizeInMB = info.File.SizeInKB / 1024.0f;
                    info.File.SizeInGB = info.File.SizeInMB / 1024.0f;
                    // The attribute flags are captured once here; operations such as
                    // EncryptDecrypt and HideUnhide toggle based on these cached values, not on a
                    // fresh read from disk.
                    info.File.Hidden = IsHiddenAttribute(fi.Attributes);
                    info.File.ReadOnly = IsReadOnlyAttribute(fi.Attributes);
                    info.File.SystemFile = IsSystemAttribute(fi.Attributes);
                    info.File.Compressed = IsCompressedAttribute(fi.Attributes);
                    info.File.Encrypted = IsEncryptedAttribute(fi.Attributes);
                }
                else
                {
                    di = new DirectoryInfo(entry);
                    info.IsPath = true;
                    info.Path.Name = GetFilename(entry);
                    // Unlike files, a directory's Path field keeps the full entry path, which
                    // becomes the list item's Path and is used directly by copy, move and delete.
                    info.Path.Path = entry;
                    info.Path.CreatedOn = di.CreationTime.ToString();
                    info.Path.LastChanged = di.LastWriteTime.ToString();
                    info.Path.LastRead = di.LastAccessTime.ToString();
                    info.Path.Hidden = IsHiddenAttribute(di.Attributes);
                    info.Path.ReadOnly = IsReadOnlyAttribute(di.Attributes);
                    info.Path.SystemFile = IsSystemAttribute(di.Attributes);
                    info.Path.Compressed = IsCompressedAttribute(di.Attributes);
                    info.Path.Encrypted = IsEncryptedAttribute(di.Attributes);
                }
                currentPathList.Add(info);
            }
            return true;
        }

        /// <summary>
        /// All files and paths from the current collection are added to the proper list component
        /// </summary>
        private void FillListControl()
        {
            // The control is cleared and rebuilt from currentPathList. Folders are added in one
            // pass and files in a second, so folders always come first, whatever order
            // GetFileSystemEntries returned.
            GUIControl.ClearControl(winId, lstId);
            // Add a virtual directory, simulates the operating system
            if (!currentPath.Equals(currentDrive))
            {
                GUIListItem li = new GUIListItem("..");
                li.Path = GetPath(currentPath);
                MediaPortal.Util.Utils.SetDefaultIcons(li);
                GUIControl.AddListItemControl(winId, lstId, li);
            }


            // Add paths first and then add files
            foreach (object o in currentPathList)   // Add paths
            {
                Info i = (Info)o;
                if (i.IsPath)
                {
                    // The two checks are independent: a hidden folder is shown only when
                    // showAllFiles is on, and a system folder only when showSystemDirs is on;
                    // either one can hide it.
                    bool show = true;

                    // if file has attribute "system" or "hidden" skip it, if requested
                    if (!showAllFiles && i.Path.Hidden)
                        show = false;
                    if (!showSystemDirs && i.Path.SystemFile)
                        show = false;

                    if (show)
                    {
                        GUIListItem li = new GUIListItem(i.Path.Name);
                        li.IsFolder = true;
                        li.Path = i.Path.Path;
                        // The Info record rides along in MusicTag so SelectAll and OnClick can add
                        // it to selectedList without searching currentPathList.
                        li.MusicTag = i;

                        MediaPortal.Util.Utils.SetDefaultIcons(li);
                        GUIControl.AddListItemControl(winId, lstId, li);
                    }
                }
            }

            // Add files
            foreach (object o in currentPathList)
            {
                Info i = (Info)o;
                if (i.IsFile)
                {
                    // Files use the same hidden rule, but the system rule reads showSystemFiles
                    // instead of showSystemDirs, so the two kinds of entry can be filtered
                    // separately.
                    bool show = true;

                    // if file has attribute "system" or "hidden" skip it, if requested
                    if (!showAllFiles && i.File.Hidden)
                        show = false;
                    if (!showSystemFiles && i.File.SystemFile)
                        show = false;

                    if (show)
                    {
                        GUIListItem li = new GUIListItem(i.File.Name);
                        li.IsFolder = false;
                        // For a file item, Path is the parent folder, not the file; code that
                        // needs the file appends the item Label, as Copy and Delete do.
                        li.Path = i.File.Path;
                        // The second column shows the size text formatted by MediaPortal from the
                        // byte count; folders get no Label2.
                        li.Label2 = MediaPortal.Util.Utils.GetSize(i.File.SizeInByte);
                        li.MusicTag = i;
                        GUIControl.AddListItemControl(winId, lstId, li);
                    }
                }
            }

            // Set current directory                
            SetFileExplorerProperty("CurrentDir", currentPath);
            // The path is published both as the skin property
            // "#FileExplorer.Left/Right.CurrentDir" and as the directory label of this pane.
            GUIControl.SetControlLabel(winId, lblDirId, currentPath);
        }

        /// <summary>
        /// This method is only called for the right part of the fileexplorer(standard that it is always installed)
        /// It does the following:
        /// 1. reloads the file and directory list,
        /// 2. add te content to the list component
        /// It has an flag to prevent an infinte loop, flag is set for the right part!
        /// </summary>
        public void Update()
        {
            // Refreshes this pane and then the other one, through Update(true).
            Update(true);
        }

        /// <summary>
        /// The flag stops the refresh from bouncing back and forth: this pane asks the other with
        /// false, so it refreshes only itself. When true, SecondView must be set. The LoadPath
        /// result is ignored, so after a failed listing the old entries are drawn again.
        /// </summary>
        public void Update(bool updateSecondView)
        {
            LoadPath();
            FillListControl();
            if (updateSecondView)
                SecondView.Update(false);
        }

        /// <summary>
        /// Shows the file menu with all available options
        /// </summary>
        public void ShowMenu()
        {
            // Entries are added in a fixed order so that each position equals a MenuIDs constant.
            // The four playlist entries change their text with selectedList but keep positions 11
            // to 14, and the switch picks the matching selection or single-item method.
            GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
            dlg.Reset();
            dlg.SetHeading(Constants.View.MENU);       // Menu
            dlg.Add(Constants.View.SELECTDRIVE);      // Select drive
            dlg.Add(Constants.View.BROWSENETWORK);    // Browse network
            dlg.Add(Constants.Dialog.COPY);            // Copy
            dlg.Add(Constants.Dialog.MOVE);            // Move
            dlg.Add(Constants.Dialog.DELETE);          // Delete
            dlg.Add(Constants.View.RENAME);            // Rename
            dlg.Add(Constants.View.CREATEDIR);         // Create directory
            dlg.Add(Constants.View.ENCRYPT2);          // Encrypt/Decrypt
            dlg.Add(Constants.View.COMPRESS3);         // Zip/Unzip
            dlg.Add(Constants.View.HIDEUNHIDE);        // Hide/Show
            dlg.Add(Constants.View.ADDREADONLY);       // Set/Remove Read-Only flag

            if (selectedList == null)
            {
                dlg.Add(Constants.View.CREATEAUDIODIR);    // Create audio playlist
                dlg.Add(Constants.View.CREATEVIDEODIR);    // Create video playlist
                dlg.Add(Constants.Dialog.ADDAUDIO);        // Add to Audio Playlist
                dlg.Add(Constants.Dialog.ADDVIDEO);        // Add to Video Playlist
            }
            else
            {
                dlg.Add(Constants.View.CREATEAUDIOSEL);    // Create audio playlist from selected files
                dlg.Add(Constants.View.CREATEVIDEOSEL);    // Create video playlist from selected files
                dlg.Add(Constants.View.ADDAUDIOSEL);       // Add selected files to Audio playlist
                dlg.Add(Constants.View.ADDVIDEOSEL);       // Add selected files to Video playlist
            }
            dlg.Add(Constants.View.SELECTALL);         // Select all
            dlg.Add(Constants.View.DISABLESEL);        // Disable selections

            // Position 17 shows the opposite of the current mode; choosing it flips SelectionMode
            // in the switch.
            if (selectionMode)
                dlg.Add(Constants.View.DISABLESELMODE);   // Diasble SelectionMode
            else
                dlg.Add(Constants.View.ENABLESELMODE);     // Enable SelectionMode

            dlg.Add(Constants.Dialog.EMPTYRECYCLEBIN); // Clear Recycle Bin
            // The two plugin import entries are added only with no selection, at positions 19 and
            // 20, where the switch has no case, so they are matched by label text.
            if (selectedList == null)
            {
                dlg.Add("Add MPTV-Series Import Path"); // Add as import path for official mediaportal TV-Series plugin
                dlg.Add("Add MovingPictures Import Path"); // Add as import path for the MovingPictures plugin
            }
            // The dialog is modal; after it closes, SelectedLabel and SelectedLabelText describe
            // the choice. A cancelled menu gives a position that matches no case, so nothing runs.
            dlg.DoModal(GUIWindowManager.ActiveWindow);     // Show dialog

            // The text tests run before the switch; since the import entries sit at positions
            // without a case, the switch that follows does nothing for them.
            if (dlg.SelectedLabelText == "Add MPTV-Series Import Path")
            {
                AddToMPTVSeries();
            }

            if (dlg.SelectedLabelText == "Add MovingPictures Import Path")
            {
                AddToMovPics();
            }

            // Each case calls one operation; the operations refresh the affected panes themselves.
            switch (dlg.SelectedLabel)            // Take action depending on users selection
            {
                case MenuIDs.SelectDrive:
                    {
                        SelectDrive();
                    }
                    break;

                case MenuIDs.BrowseNetwork:
                    {
                        BrowseNetwork();
                    }
                    break;

                case MenuIDs.Copy:
                    {
                        Copy();
                    }
                    break;

                case MenuIDs.Move:
                    {
                        Move();
                    }
                    break;

                case MenuIDs.Delete:
                    {
                        Delete();
                    }
                    break;

                case MenuIDs.Rename:
                    {
                        Rename();
                    }
                    break;

                case MenuIDs.CreateDirectory:
                    {
                        CreateDirectory();
                    }
                    break;

                case MenuIDs.EncryptDecrypt:
                    {
                        EncryptDecrypt();
                    }
                    break;

                case MenuIDs.CompressUncompress:
                    {
                        CompressUncompress();
                    }
                    break;

                case MenuIDs.HideUnhide:
                    {
                        HideUnhide();
                    }
                    break;

                case MenuIDs.ReadOnlyFlag:
                    {
                        SetRemoveReadOnlyFlag();
                    }
                    break;

                case MenuIDs.AudioPlaylist:
                    {
                        // With an active selection the playlist is built from selectedList,
                        // otherwise from the highlighted list item.
                        if (selectedList == null)
                            CreateAudioPlaylist();
                        else
                            CreateAudioPlaylistFromSelectedFiles();
                    }
                    break;

                case MenuIDs.VideoPlayList:
                    {
                        if (selectedList == null)
                            CreateVideoPlaylist();
                        else
                            CreateVideoPlaylistFromSelectedFiles();
                    }
                    break;

                case MenuIDs.AddToAudioPlaylist:
                    {
                        if (selectedList == null)
                            AddToAudioPlaylist();
                        else
                            AddSelectedFilesToAudioPlaylist();
                    }
                    break;

                case MenuIDs.AddToVideoPlaylist:
                    {
                        if (selectedList == null)
                            AddToVideoPlaylist();
                        else
                            AddSelectedFilesToVideoPlaylist();
                    }
                    break;

                case MenuIDs.SelectAll:
                    {
                        SelectAll();
                    }
                    break;

                case MenuIDs.DisableSelections:
                    {
                        DeleteSelections();
                    }
                    break;

                case MenuIDs.SelectionMode:
                    {
                        // Uses the property so the skin property follows the new mode.
                        SelectionMode = !SelectionMode;
                    }
                    break;

                case MenuIDs.EmptyRecycleBin:
                    {
                        EmptyRecycleBin();
                    }
                    break;
            }
        }

        private void SelectDrive()
        {
            // The drive menu lists drives in the order of the drives field, each as its root path
            // plus type text, for example "C:\" followed by the HDD text.
            GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
            dlg.Reset();
            dlg.SetHeading(Constants.View.SELECTDRIVE);      // Select drive

            // Add all drives of the current system
            foreach (Drive d in drives)
            {
                dlg.Add(d.Path + " " + d.TypeDescription);
            }
            dlg.DoModal(GUIWindowManager.ActiveWindow);     // Show dialog  

            // Walks the drives in the same order as the menu to find the chosen index. A cancelled
            // menu matches no index and leaves the view unchanged.
            int i = 0;
            foreach (Drive d in drives)
            {
                if (i == dlg.SelectedLabel)
                {
                    // Drive and path are set to the same root, so the new listing has no ".."
                    // entry.
                    currentDrive = d.Path;
                    currentPath = d.Path;
                    LoadPath();
                    FillListControl();
                    break;
                }
                i++;
            }
        }

        private void BrowseNetwork()
        {
            // Three steps: read the domain or workgroup through WMI, list the computers in it
            // through the WinNT directory provider, then list the chosen computer's shares through
            // WMI and open one as the new root.
            GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
            dlg.Reset();
            dlg.SetHeading(Constants.View.BROWSENETWORK);       // Browse Network

            // Get domain / workgroup

            SelectQuery sq = new SelectQuery("Win32_ComputerSystem");
            ManagementObjectSearcher MOS = new ManagementObjectSearcher(sq);
            String domain = "";
            // If WMI returned several Win32_ComputerSystem objects, the domain of the last one
            // would be used.
            foreach (ManagementObject MO in MOS.Get())
            {
                domain = MO["domain"] as String;
            }

            // Get all servers
            DirectoryEntry root = new DirectoryEntry();
            // Children of a WinNT domain entry include the computers, plus a "Schema" entry that
            // is skipped so only computer names reach the menu.
            root.Path = "WinNT://" + domain;

            foreach (DirectoryEntry server in root.Children)
            {
                if (server.Name != "Schema")
                    dlg.Add(server.Name);
            }

            dlg.DoModal(GUIWindowManager.ActiveWindow);     // Show dialog   
            // A negative selection means the menu was cancelled, and the method stops before any
            // remote query.
            if (dlg.SelectedLabel < 0) return;

            string choice = dlg.SelectedLabelText;

            // Get all shares
            dlg.Reset();
            dlg.SetHeading("Select Share");

            // The share query goes to the chosen computer's root\cimv2 namespace, for example
            // "\\host\root\cimv2" when the chosen name is "host".
            var scope = string.Format(@"\\{0}\root\cimv2", choice);
            var query = "select * from win32_share";
            var searcher = new ManagementObjectSearcher(scope, query);
            ManagementObjectCollection MOC = searcher.Get();

            foreach (ManagementObject o in MOC)
            {
                dlg.Add(o["Name"].ToString());
            }

            dlg.DoModal(GUIWindowManager.ActiveWindow);     // Show dialog   
            if (dlg.SelectedLabel < 0) return;

            // The share path, for example "\\host\Media", becomes both drive and path, so the
            // share root shows no ".." entry, as a local drive root would.
            currentDrive = string.Format(@"\\{0}\{1}", choice, dlg.SelectedLabelText);
            currentPath = string.Format(@"\\{0}\{1}", choice, dlg.SelectedLabelText);
            LoadPath();
            FillListControl();
        }

        private void Copy()
        {
            // Without a selection only the highlighted item is copied, after a yes/no confirmation
            // showing source and target. Only the target pane is refreshed, because the source
            // folder does not change.
            if (selectedList == null)
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);
                GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                dlgYesNo.Reset();
                if (!selectedItem.IsFolder)
                {
                    dlgYesNo.SetHeading(Constants.Operation.COPYFILE);           // *** Copy file ***
                    dlgYesNo.SetLine(1, "\"" + selectedItem.Label + "\"");
                    // Path here is this pane's current folder, and secondView.Path is the other
                    // pane's folder, which is always the copy target.
                    dlgYesNo.SetLine(2, Constants.Operation.FROM + Path);           // "From directory ..."
                    dlgYesNo.SetLine(3, Constants.Dialog.TO + secondView.Path);   // "To directory ..."
                    dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                    if (dlgYesNo.IsConfirmed)
                    {
                        // For a file item, selectedItem.Path is the parent folder, so the label is
                        // appended for both source and destination, for example "C:\Music\a.mp3"
                        // to "D:\Backup\a.mp3".
                        CopySingleFile(CombinePathAndFilename(selectedItem.Path, selectedItem.Label), CombinePathAndFilename(secondView.Path, selectedItem.Label));
                        secondView.Update();
                    }
                }
                else
                {
                    dlgYesNo.SetHeading(Constants.Operation.COPYDIR);            // *** Kopieren eines Verzeichnisses ***
                    dlgYesNo.SetLine(1, "\"" + selectedItem.Label + "\"");
                    dlgYesNo.SetLine(2, Constants.Operation.FROM + Path);           // "From directory ..."
                    dlgYesNo.SetLine(3, Constants.Dialog.TO + secondView.Path);   // "To directory ..."
                    dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                    if (dlgYesNo.IsConfirmed)
                    {
                        // The progress dialog must be opened before CopyDirectory, which writes to
                        // dlgOp for every file it copies.
                        ShowDialogOperation(GUIDialogOperation.DialogType.COPY);
                        // A folder item's Path is the full folder path, and GetFilename gives its
                        // last part, so copying "C:\Music\Rock" into "D:\Backup" creates
                        // "D:\Backup\Rock".
                        CopyDirectory(selectedItem.Path, CombinePathAndFilename(secondView.Path, GetFilename(selectedItem.Path)));
                        secondView.Update();
                        dlgOp.Close();
                    }
                }
            }
            else
            {
                // ###################################################
                // Multiple selections
                // ###################################################
                Info i;
                // The selection is copied item by item without a confirmation. Each folder opens
                // and closes its own progress dialog, and each file passes showDlg true so
                // CopySingleFile does the same. The target pane is refreshed once at the end.
                foreach (object o in selectedList)
                {
                    i = (Info)o;
                    if (i.IsPath)
                    {
                        ShowDialogOperation(GUIDialogOperation.DialogType.COPY);
                        CopyDirectory(i.Path.Path, CombinePathAndFilename(secondView.Path, GetFilename(i.Path.Path)));
                        dlgOp.Close();
                    }
                    else
                    {
                        CopySingleFile(CombinePathAndFilename(i.File.Path, i.File.Name), CombinePathAndFilename(secondView.Path, i.File.Name), true);
                    }
                }
                secondView.Update();
            }
        }

        /// <summary>
        /// Copies without its own progress dialog; CopyDirectory uses this form while its caller's
        /// dialog is already open.
        /// </summary>
        private bool CopySingleFile(string src, string dest)
        {
            return CopySingleFile(src, dest, false);
        }

        /// <summary>
        /// Returns true only when the file was copied. If the target exists, the user is asked;
        /// "no" returns false, which also makes CopyDirectory report an incomplete copy. "Yes"
        /// sends the existing file to the Recycle Bin, whatever the trashcan setting, so that
        /// File.Copy, which does not overwrite, can succeed.
        /// </summary>
        private bool CopySingleFile(string src, string dest, bool showDlg)
        {
            // check availablility
            if (File.Exists(dest))
            {
                GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                dlgYesNo.Reset();
                dlgYesNo.SetHeading(Constants.Operation.COPYINGFILE);    // There exists a file with the same name in the target folder!
                dlgYesNo.SetLine(1, Constants.Operation.THEFILE + "\"" + GetFilename(src) + "\"");
                dlgYesNo.SetLine(2, Constants.Operation.ALREADYEXIST);
                dlgYesNo.SetLine(3, Constants.Operation.OVERWRITE);
                dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                if (!dlgYesNo.IsConfirmed)
                    return false;
                else
                {
                    // first remove existing file, then copy as new one
                    // a) try send to trashcan
                    Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(dest, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
            }

            try
            {
                // With showDlg the dialog is opened here, labelled with the file name and target
                // folder, and closed right after the copy.
                if (showDlg)
                {
                    ShowDialogOperation(GUIDialogOperation.DialogType.COPY);
                    dlgOp.SetCurrentFile(GetFilename(src));
                    dlgOp.SetToPath(GetPath(dest));
                }
                File.Copy(src, dest);
                if (showDlg)
                    dlgOp.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Copy failures are shown to the user and reported as false instead of being
                // thrown to the caller.
                ExceptionViewer.ShowException(ex);
                return false;
            }
        }

        private bool CopyDirectory(string src, string dest)
        {
            // Recursively copies a folder tree and returns true only when every file and subfolder
            // was copied.
            String[] allEntries = null;
            bool complete = true;       // false once a file or folder was not copied

            try
            {
                // CreateDirectory succeeds when the folder already exists, so copying into an
                // existing folder merges into it. Failure to create the target or to list the
                // source ends the copy with false.
                Directory.CreateDirectory(dest);
                allEntries = Directory.GetFileSystemEntries(src);
            }
            catch (Exception ex)
            {
                ExceptionViewer.ShowException(ex);
                return false;
            }

            // Files go through CopySingleFile, so each clash asks the user; subfolders recurse
            // with the same rules. For example, three files with one declined overwrite returns
            // false.
            foreach (string entry in allEntries)
            {
                if (File.Exists(entry))
                {
                    // Needs dlgOp to be open, as every caller here ensures through
                    // ShowDialogOperation.
                    dlgOp.SetToPath(dest);
                    dlgOp.SetCurrentFile(GetFilename(entry));
                    complete &= CopySingleFile(entry, CombinePathAndFilename(dest, GetFilename(entry)));
                }
                else
                {
                    complete &= CopyDirectory(entry, CombinePathAndFilename(dest, GetFilename(entry)));
                }
            }
            return complete;
        }

        private void Move()
        {
            // Follows the same pattern as Copy, but the single-item path refreshes both panes
            // because the source entry disappears from this one.
            if (selectedList == null)
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);
                GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                dlgYesNo.Reset();
                if (!selectedItem.IsFolder)
                {
                    dlgYesNo.SetHeading(Constants.Operation.MOVEFILE);           // *** Move file ***
                    dlgYesNo.SetLine(1, "\"" + selectedItem.Label + "\"");
                    dlgYesNo.SetLine(2, Constants.Operation.FROM + Path);           // "From directory ..."
                    dlgYesNo.SetLine(3, Constants.Dialog.TO + secondView.Path);   // "To directory ..."
                    dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                    if (dlgYesNo.IsConfirmed)
                    {
                        MoveSingleFile(CombinePathAndFilename(selectedItem.Path, selectedItem.Label), CombinePathAndFilename(secondView.Path, selectedItem.Label));
                        Update();
                        secondView.Update();
                    }
                }
                else
                {
                    dlgYesNo.SetHeading(Constants.Operation.MOVEDIR);            // *** Move folder ***
                    dlgYesNo.SetLine(1, "\"" + selectedItem.Label + "\"");
                    dlgYesNo.SetLine(2, Constants.Operation.FROM + Path);           // "From directory ..."
                    dlgYesNo.SetLine(3, Constants.Dialog.TO + secondView.Path);   // "To directory ..."
                    dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                    if (dlgYesNo.IsConfirmed)
                    {
                        // The dialog is opened before MoveDirectory, which writes to dlgOp on both
                        // of its paths.
                        ShowDialogOperation(GUIDialogOperation.DialogType.MOVE);
                        MoveDirectory(selectedItem.Path, CombinePathAndFilename(secondView.Path, GetFilename(selectedItem.Path)));
                        Update();
                        secondView.Update();
                        dlgOp.Close();
                    }
                }
            }
            else
            {
                // ###################################################
                // Multiple selections
                // ###################################################
                Info i;
                // Selected items are moved without confirmation; folders each get their own
                // progress dialog, files move silently. Only the other pane is refreshed
                // afterwards.
                foreach (object o in selectedList)
                {
                    i = (Info)o;
                    if (i.IsPath)
                    {
                        ShowDialogOperation(GUIDialogOperation.DialogType.MOVE);
                        MoveDirectory(i.Path.Path, CombinePathAndFilename(secondView.Path, GetFilename(i.Path.Path)));
                        dlgOp.Close();
                    }
                    else
                    {
                        MoveSingleFile(CombinePathAndFilename(i.File.Path, i.File.Name), CombinePathAndFilename(secondView.Path, i.File.Name));
                    }
                }
                secondView.Update();
            }
        }

        /// <summary>
        /// Moves one file with no result value; when the target exists, the user is asked and "no"
        /// leaves both files as they are. A failed File.Move is shown to the user, not thrown.
        /// </summary>
        private void MoveSingleFile(string src, string dest)
        {
            // check availablility
            if (File.Exists(dest))
            {
                GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                dlgYesNo.Reset();
                dlgYesNo.SetHeading(Constants.Operation.MOVINGFILE);    // There exists a file with the same name in the target folder!
                dlgYesNo.SetLine(1, Constants.Operation.THEFILE + "\"" + GetFilename(src) + "\"");
                dlgYesNo.SetLine(2, Constants.Operation.ALREADYEXIST);
                dlgYesNo.SetLine(3, Constants.Operation.OVERWRITE);
                dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                if (!dlgYesNo.IsConfirmed)
                    return;
                else
                {
                    // File.Move does not overwrite: first remove the existing file, as CopySingleFile does
                    Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(dest, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
            }

            try
            {
                File.Move(src, dest);
            }
            catch (Exception ex)
            {
                ExceptionViewer.ShowException(ex);
            }
        }

        /// <summary>
        /// Moves a folder either by a direct Directory.Move or by copying and then deleting the
        /// source, as decided below. An existing target is only moved into after the user confirms.
        /// </summary>
        private void MoveDirectory(string src, string dest)
        {
            // check availablility 
            if (Directory.Exists(dest))
            {
                GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                dlgYesNo.Reset();
                dlgYesNo.SetHeading(Constants.Operation.MOVINGDIR);    // There exists a directory with the same name in the target folder!
                dlgYesNo.SetLine(1, Constants.Operation.THEDIR + "\"" + GetFilename(dest) + "\"");
                dlgYesNo.SetLine(2, Constants.Operation.ALREADYEXIST);
                dlgYesNo.SetLine(3, Constants.Operation.OVERWRITE);
                dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                // Declining leaves both folders untouched.
                if (!dlgYesNo.IsConfirmed)
                    return;
            }

            // First check, if the two drives are identical and the target is new; then the directory
            // can be moved directly. Into an existing folder it is copied, file by file, as below.
            if (this.Drive.Equals(secondView.Drive) && !Directory.Exists(dest))
            {
                // A direct move handles the whole tree in one call, so the dialog shows a wildcard
                // instead of individual file names.
                dlgOp.SetCurrentFile("*.*");
                dlgOp.SetToPath(dest);
                try
                {
                    // Directory.Move only renames within one volume, which is why this path is
                    // limited to matching drive roots and a target that does not exist.
                    Directory.Move(src, dest);
                }
                catch (Exception ex)
                {
                    ExceptionViewer.ShowException(ex);
                }
            }
            else
            {
                // The source is removed only when CopyDirectory copied all of it. It goes to the
                // recycle bin rather than being deleted permanently, whatever the trashcan setting is.
                if (CopyDirectory(src, dest))           // copy directory
                    FileSystem.DeleteDirectory(src, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);  // remove existing
            }
        }

        private void Delete()
        {
            // The selection is copied to an array and cleared before anything is deleted, and no
            // confirmation is asked in this path. Each item goes through DeleteDirectory or
            // DeleteSingleFile, which follow the trashcan setting, and this pane is refreshed once
            // at the end.
            if (selectedList != null)
            {
                Info[] fileList = new Info[selectedList.Count];
                selectedList.CopyTo(fileList);
                selectedList = null;

                for (int i = 0; i < fileList.Length; i++)
                {
                    if (fileList[i].IsPath)
                    {
                        ShowDialogOperation(GUIDialogOperation.DialogType.DELETE);
                        DeleteDirectory(fileList[i].Path.Path);
                        dlgOp.Close();
                    }
                    else
                    {
                        DeleteSingleFile(CombinePathAndFilename(fileList[i].File.Path, fileList[i].File.Name));
                    }
                }
                Update();
            }
            else
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);

                // path selected
                if (selectedItem.IsFolder)
                {
                    GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                    dlgYesNo.Reset();
                    dlgYesNo.SetHeading(Constants.Operation.DELETEDIR);             // *** Delete directory ***
                    dlgYesNo.SetLine(1, Constants.Operation.WANTDELETE);
                    // LowercaseFirst lets the sentence-start constant sit mid-sentence, for
                    // example "The directory " becomes "the directory ".
                    dlgYesNo.SetLine(2, LowercaseFirst(Constants.Operation.THEDIR) + "\"" + selectedItem.Label + "\"?");                // delete
                    dlgYesNo.SetLine(3, " ");
                    dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                    bool delete = dlgYesNo.IsConfirmed;

                    // Only asked when the first answer was yes and deletion is permanent; both
                    // answers must be yes to delete.
                    if (delete && !DeleteFilesToTrashcan)
                    {
                        dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                        dlgYesNo.Reset();
                        dlgYesNo.SetHeading(Constants.Operation.DELETEDIR);             // *** Delete directory ***
                        dlgYesNo.SetLine(1, Constants.Operation.WANTDELETE);
                        dlgYesNo.SetLine(2, LowercaseFirst(Constants.Operation.THEDIR) + "\"" + selectedItem.Label + "\"?");                // delete
                        dlgYesNo.SetLine(3, Constants.Operation.AFTERDELETE);
                        dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);
                        delete = dlgYesNo.IsConfirmed;
                    }

                    if (delete)
                    {
                        // The progress dialog is opened because DeleteDirectory writes the folder
                        // pattern into dlgOp.
                        ShowDialogOperation(GUIDialogOperation.DialogType.DELETE);
                        DeleteDirectory(selectedItem.Path);
                        dlgOp.Close();
                        Update();
                    }
                }

                // file selected
                else
                {
                    GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                    dlgYesNo.Reset();
                    dlgYesNo.SetHeading(Constants.Operation.DELETEFILE);              // *** Delete file ***
                    dlgYesNo.SetLine(1, Constants.Operation.WANTDELETE);
                    dlgYesNo.SetLine(2, LowercaseFirst(Constants.Operation.THEFILE) + "\"" + selectedItem.Label + "\"?");                    // delete         
                    dlgYesNo.SetLine(3, " ");
                    dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                    bool delete = dlgYesNo.IsConfirmed;

                    if (delete && !DeleteFilesToTrashcan)
                    {
                        dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                        dlgYesNo.Reset();
                        dlgYesNo.SetHeading(Constants.Operation.DELETEFILE);              // *** Delete file ***
                        dlgYesNo.SetLine(1, Constants.Operation.WANTDELETE);
                        dlgYesNo.SetLine(2, LowercaseFirst(Constants.Operation.THEFILE) + "\"" + selectedItem.Label + "\"?");                    // delete                  
                        dlgYesNo.SetLine(3, Constants.Operation.AFTERDELETE);
                        dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);
                        delete = dlgYesNo.IsConfirmed;
                    }

                    if (delete)
                    {
                        DeleteSingleFile(CombinePathAndFilename(selectedItem.Path, selectedItem.Label));
                        Update();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the whole tree in one call and shows any failure instead of throwing.
        /// DeleteFilesToTrashcan picks Recycle Bin or permanent deletion; UIOption.OnlyErrorDialogs
        /// lets Windows show only its error dialogs.
        /// </summary>
        private void DeleteDirectory(string dir)
        {
            if (DeleteFilesToTrashcan)
            {
                // The progress line shows the folder with a wildcard because the whole tree goes
                // in one call.
                dlgOp.SetCurrentFile(dir + "\\*.*");
                try
                {
                    FileSystem.DeleteDirectory(dir, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
                catch (Exception ex)
                {
                    ExceptionViewer.ShowException(ex);
                }
            }
            else
            {
                dlgOp.SetCurrentFile(dir + "\\*.*");
                try
                {
                    FileSystem.DeleteDirectory(dir, UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
                }
                catch (Exception ex)
                {
                    ExceptionViewer.ShowException(ex);
                }
            }
        }

        /// <summary>
        /// Deletes one file to the Recycle Bin or permanently, per DeleteFilesToTrashcan, and shows
        /// any failure instead of throwing.
        /// </summary>
        private void DeleteSingleFile(string file)
        {
            if (DeleteFilesToTrashcan)
            {
                try
                {
                    FileSystem.DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
                catch (Exception ex)
                {
                    ExceptionViewer.ShowException(ex);
                }
            }
            else
            {
                try
                {
                    FileSystem.DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
                }
                catch (Exception ex)
                {
                    ExceptionViewer.ShowException(ex);
                }
            }
        }

        private void Rename()
        {
            // Renames the highlighted item in place: the keyboard starts with the current label,
            // and the matching Info record is found by name in currentPathList.
            GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);

            VirtualKeyboard keyboard = (VirtualKeyboard)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_VIRTUAL_KEYBOARD);
            keyboard.Reset();
            keyboard.Text = selectedItem.Label;
            keyboard.DoModal(GUIWindowManager.ActiveWindow);

            // Cancelling the keyboard leaves everything unchanged; confirming with the same text
            // still calls the move.
            if (keyboard.IsConfirmed)               // rename/has confirmed
            {
                Info i;
                foreach (object o in currentPathList)
                {
                    i = (Info)o;
                    // Names are compared with ordinal Equals, and names in one folder are
                    // distinct, so at most one record is acted on for each kind.
                    if (selectedItem.IsFolder)      // path selected
                    {
                        if (i.IsPath && i.Path.Name.Equals(selectedItem.Label))
                        {
                            try
                            {
                                // SanitizePath removes a trailing separator so GetPath returns the
                                // parent; renaming "C:\Music\Rock" to "Pop" moves it to
                                // "C:\Music\Pop".
                                Directory.Move(SanitizePath(i.Path.Path), CombinePathAndFilename(GetPath(SanitizePath(i.Path.Path)), keyboard.Text));
                            }
                            catch (Exception)
                            {
                                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                                dlgOkError.Reset();
                                dlgOkError.SetHeading(Constants.Operation.ERROR);        // Error
                                dlgOkError.SetLine(1, Constants.Operation.CANTRENAMEDIR + "\"" + selectedItem.Label + "\"!");
                                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                            }

                            // The refresh runs whether or not the rename worked, and it refreshes
                            // both panes, because the other pane may show the same folder.
                            Update();
                        }
                    }
                    else if (!selectedItem.IsFolder && i.IsFile && i.File.Name.Equals(selectedItem.Label))   // file selected
                    {
                        try
                        {
                            // A file rename is a File.Move within its own folder; an existing
                            // target name makes it fail, and an error dialog is shown.
                            File.Move(CombinePathAndFilename(i.File.Path, i.File.Name), CombinePathAndFilename(i.File.Path, keyboard.Text));
                        }
                        catch (Exception)
                        {
                            GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                            dlgOkError.Reset();
                            dlgOkError.SetHeading(Constants.Operation.ERROR);        // Error
                            dlgOkError.SetLine(1, Constants.Operation.CANTRENAMEFILE + "\"" + selectedItem.Label + "\"!");
                            dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                        }

                        Update();
                    }
                }
            }
        }

        private void CreateDirectory()
        {
            // Creates a subfolder of currentPath with the typed name, starting from the NEWFOLDER
            // text.
            VirtualKeyboard keyboard = (VirtualKeyboard)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_VIRTUAL_KEYBOARD);
            keyboard.Reset();
            keyboard.Text = Constants.Operation.NEWFOLDER;       // Neuer Ordner
            keyboard.DoModal(GUIWindowManager.ActiveWindow);

            if (keyboard.IsConfirmed)
            {
                try
                {
                    // Directory.CreateDirectory does not fail when the folder already exists, so
                    // an existing name just refreshes the panes; names that cannot be created show
                    // an error dialog.
                    Directory.CreateDirectory(CombinePathAndFilename(currentPath, keyboard.Text));
                    Update();
                }
                catch (Exception)
                {
                    GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                    dlgOkError.Reset();
                    dlgOkError.SetHeading(Constants.Operation.ERROR);        // Error
                    dlgOkError.SetLine(1, Constants.Operation.CANTCREATEDIR + "\"" + keyboard.Text + "\"!");
                    dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                }
            }
        }

        private void SelectAll()
        {
            // Marks every item shown in the list; IsRemote is used as the visual "selected" flag
            // throughout this class.
            GUIListItem li = null;
            selectedList = new System.Collections.ArrayList();
            int itemcount = GUIControl.GetItemCount(winId, lstId);
            Info info;
            for (int i = 0; i < itemcount; i++)
            {
                li = GUIControl.GetListItem(winId, lstId, i);
                // The ".." entry and any item without an Info in MusicTag are skipped, and items
                // hidden by the filters are not in the list, so they are never selected.
                if (li != null && !li.Label.Equals(".."))
                {
                    if (li.MusicTag != null)
                    {
                        li.IsRemote = true;
                        info = (Info)li.MusicTag;
                        selectedList.Add(info);
                    }
                }
            }
            // Selection mode is switched off afterwards, so clicks open or navigate again while
            // the selection stays for the menu operations.
            SelectionMode = false;
        }

        /// <summary>
        /// Clears every item's mark, drops the selection, and leaves selection mode.
        /// </summary>
        private void DeleteSelections()
        {
            GUIListItem li = null;
            int itemcount = GUIControl.GetItemCount(winId, lstId);
            for (int i = 0; i < itemcount; i++)
            {
                li = GUIControl.GetListItem(winId, lstId, i);
                if (li != null)
                {
                    li.IsRemote = false;
                }
            }

            selectedList = null;
            SelectionMode = false;
        }

        private void EncryptDecrypt()
        {
            // Each selected item is toggled from the Encrypted flag captured by LoadPath:
            // encrypted items are decrypted and others encrypted. File.Encrypt and File.Decrypt
            // use the Windows Encrypting File System.
            if (selectedList != null)
            {
                Info i;
                foreach (object o in selectedList)
                {
                    i = (Info)o;
                    if (i.IsPath)
                    {
                        // The dialog type follows the direction of the toggle for this folder.
                        ShowDialogOperation(i.Path.Encrypted ? GUIDialogOperation.DialogType.DECRYPT : GUIDialogOperation.DialogType.ENCRYPT);
                        EncryptDecryptDirectory(i.Path.Path, !i.Path.Encrypted);
                        dlgOp.Close();
                    }
                    else
                    {
                        if (i.File.Encrypted)
                        {
                            try
                            {
                                File.Decrypt(CombinePathAndFilename(i.File.Path, i.File.Name));
                            }
                            catch (Exception ex)
                            {
                                ExceptionViewer.ShowException(ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                File.Encrypt(CombinePathAndFilename(i.File.Path, i.File.Name));
                            }
                            catch (Exception ex)
                            {
                                ExceptionViewer.ShowException(ex);
                            }
                        }
                    }
                }
                Update();
            }
            else
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);

                // file
                if (!selectedItem.IsFolder)
                {
                    // For one highlighted file, only the first record with the same name is
                    // toggled, and the method returns right after refreshing.
                    foreach (Object o in currentPathList)
                    {
                        Info info = (Info)o;
                        if (info.IsFile && info.File.Name.Equals(selectedItem.Label))
                        {
                            if (info.File.Encrypted)
                            {
                                try
                                {
                                    File.Decrypt(CombinePathAndFilename(info.File.Path, info.File.Name));
                                }
                                catch (Exception ex)
                                {
                                    ExceptionViewer.ShowException(ex);
                                }
                            }
                            else
                            {
                                try
                                {
                                    File.Encrypt(CombinePathAndFilename(info.File.Path, info.File.Name));
                                }
                                catch (Exception ex)
                                {
                                    ExceptionViewer.ShowException(ex);
                                }
                            }

                            Update();
                            return;
                        }
                    }
                }
                else
                    // folder
                {
                    foreach (Object o in currentPathList)
                    {
                        Info info = (Info)o;
                        if (info.IsPath && info.Path.Name.Equals(selectedItem.Label))
                        {
                            GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                            dlgYesNo.Reset();
                            dlgYesNo.SetHeading(Constants.Operation.ENCRYPTDECRYPT);               // *** Change Encytption ***
                            dlgYesNo.SetLine(1, Constants.Operation.CHANGEENCRYPT);
                            dlgYesNo.SetLine(2, Constants.Operation.ALLSUBDIR);
                            dlgYesNo.SetLine(3, Constants.Operation.CURRENTFOLDER);
                            dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                            // "Yes" applies the change to the folder and its whole tree; "no"
                            // encrypts or decrypts only the folder entry itself.
                            if (dlgYesNo.IsConfirmed)
                            {
                                if (info.Path.Encrypted)
                                {
                                    ShowDialogOperation(GUIDialogOperation.DialogType.DECRYPT);
                                }
                                else
                                {
                                    ShowDialogOperation(GUIDialogOperation.DialogType.ENCRYPT);
                                }
                                EncryptDecryptDirectory(selectedItem.Path, !info.Path.Encrypted);
                                dlgOp.Close();
                            }
                            else
                            {
                                if (info.Path.Encrypted)
                                {
                                    File.Decrypt(selectedItem.Path);
                                }
                                else
                                {
                                    File.Encrypt(selectedItem.Path);
                                }
                            }

                            // Only this pane is redrawn here, not the other one.
                            LoadPath();
                            FillListControl();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the folder itself first, then every file below it, recursing into subfolders. Each
        /// file's name and folder are shown in the open progress dialog, which the caller must have
        /// opened.
        /// </summary>
        private void EncryptDecryptDirectory(string path, bool encrypt)
        {

            if (encrypt)
            {
                File.Encrypt(path);
            }
            else
            {
                File.Decrypt(path);
            }

            String[] allEntries = Directory.GetFileSystemEntries(path);
            foreach (string entry in allEntries)
            {
                if (File.Exists(entry))
                {
                    if (encrypt)
                    {
                        dlgOp.SetCurrentFile(GetFilename(entry));
                        dlgOp.SetPath(GetPath(entry));
                        File.Encrypt(entry);
                    }
                    else
                    {
                        dlgOp.SetCurrentFile(GetFilename(entry));
                        dlgOp.SetPath(GetPath(entry));
                        File.Decrypt(entry);
                    }
                }
                else
                {
                    EncryptDecryptDirectory(entry, encrypt);
                }
            }
        }

        private void CompressUncompress()
        {
            // Files are toggled through the Compression.dll imports based on the cached Compressed
            // flag. In the selection path the boolean results are not checked; a folder's contents
            // are compressed or uncompressed with subfolders included.
            if (selectedList != null)
            {
                Info i;
                foreach (object o in selectedList)
                {
                    i = (Info)o;
                    if (i.IsPath)
                    {
                        CompressUncompressDirectory(i.Path.Path, !i.Path.Compressed, true);
                    }
                    else
                    {
                        if (i.File.Compressed)
                        {
                            UncompressFile(CombinePathAndFilename(i.File.Path, i.File.Name));
                        }
                        else
                        {
                            CompressFile(CombinePathAndFilename(i.File.Path, i.File.Name));
                        }
                    }
                }
                Update();
            }
            else
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);

                // file
                if (!selectedItem.IsFolder)
                {
                    foreach (Object o in currentPathList)
                    {
                        Info info = (Info)o;
                        if (info.IsFile && info.File.Name.Equals(selectedItem.Label))
                        {
                            // For a single file the import's result is checked, and a false result
                            // shows the COMPRESS messages and skips the refresh.
                            bool ret;
                            if (info.File.Compressed)
                            {
                                ret = UncompressFile(CombinePathAndFilename(info.File.Path, info.File.Name));
                            }
                            else
                            {
                                ret = CompressFile(CombinePathAndFilename(info.File.Path, info.File.Name));
                            }


                            if (!ret)
                            {
                                ExceptionViewer.ShowDialog(Constants.Exceptions.COMPRESS1, Constants.Exceptions.COMPRESS2);
                                return;
                            }

                            Update();
                            return;
                        }
                    }
                }
                // folder
                else
                {
                    foreach (Object o in currentPathList)
                    {
                        Info info = (Info)o;
                        if (info.IsPath && info.Path.Name.Equals(selectedItem.Label))
                        {
                            GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                            dlgYesNo.Reset();
                            dlgYesNo.SetHeading(Constants.View.COMPRESS3);               // *** Change compression ***
                            dlgYesNo.SetLine(1, Constants.Operation.CHANGECOMPRESS);
                            dlgYesNo.SetLine(2, Constants.Operation.ALLSUBDIR);
                            dlgYesNo.SetLine(3, Constants.Operation.CURRENTFOLDER);
                            dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                            // The direction follows the folder's own Compressed flag. "Yes"
                            // includes subfolders, "no" handles only files directly inside; the
                            // folder's own attribute is not changed by this path.
                            if (dlgYesNo.IsConfirmed)
                            {
                                CompressUncompressDirectory(selectedItem.Path, !info.Path.Compressed, true);
                            }
                            else
                            {
                                CompressUncompressDirectory(selectedItem.Path, !info.Path.Compressed, false);
                            }

                            Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With subfolders, entries include folders and each one recurses. Without,
        /// Directory.GetFiles returns files only, so the recursion branch is never reached. For
        /// example, a folder with two files and one subfolder handles two files in the
        /// non-recursive case.
        /// </summary>
        private void CompressUncompressDirectory(string path, bool compress, bool subfolders)
        {
            String[] allEntries = null;
            if (subfolders)
                allEntries = Directory.GetFileSystemEntries(path);
            else
                allEntries = Directory.GetFiles(path);

            foreach (string entry in allEntries)
            {
                if (File.Exists(entry))
                {
                    if (compress)
                    {
                        CompressFile(entry);
                    }
                    else
                    {
                        UncompressFile(entry);
                    }
                }
                else
                {
                    CompressUncompressDirectory(entry, compress, subfolders);
                }
            }
        }

        private void HideUnhide()
        {
            if (selectedList != null)
            {
                // For a selection, the user picks Hide, Unhide or Cancel; position 0 hides,
                // position 1 unhides, and anything else returns without changes.
                GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
                dlg.Reset();
                dlg.SetHeading(Constants.Operation.HIDEUNHIDESELECT);       // Hide-/Unhide selection
                dlg.Add(Constants.Operation.HIDESELECT);
                dlg.Add(Constants.Operation.UNHIDESELECT);
                dlg.Add(Constants.SetupForm.CANCEL);
                dlg.DoModal(winId);     // Show dialog

                bool hidden = false;
                GUIDialogOperation.DialogType opMode;

                switch (dlg.SelectedLabel)
                {
                    case 0:
                        hidden = true;
                        opMode = GUIDialogOperation.DialogType.HIDE;
                        break;

                    case 1:
                        hidden = false;
                        opMode = GUIDialogOperation.DialogType.UNHIDE;
                        break;

                    default:
                        return;

                }

                Info i;
                foreach (object o in selectedList)
                {
                    i = (Info)o;
                    if (i.IsFile)
                    {
                        // The attribute word is built from three flags, keeping each file's cached
                        // system and read-only state and setting only hidden to the chosen value.
                        SetFileAttributes(CombinePathAndFilename(i.File.Path, i.File.Name), CreateWin32FileAttributes(hidden, i.File.SystemFile, i.File.ReadOnly));
                    }
                    else
                    {
                        ShowDialogOperation(opMode);
                        HideUnhideDirectory(i.Path.Path, hidden);
                        dlgOp.Close();
                    }
                }
                Update();
            }
            else
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);

                // file
                if (!selectedItem.IsFolder)
                {

                    foreach (Object o in currentPathList)
                    {
                        Info info = (Info)o;
                        if (info.IsFile && info.File.Name.Equals(selectedItem.Label))
                        {
                            // A single file flips its hidden state and keeps its system and
                            // read-only flags from the cached record.
                            SetFileAttributes(CombinePathAndFilename(SanitizePath(info.File.Path), info.File.Name), CreateWin32FileAttributes(!info.File.Hidden, info.File.SystemFile, info.File.ReadOnly));
                            Update();
                            return;
                        }
                    }
                }
                // folder
                else
                {

                    foreach (Object o in currentPathList)
                    {
                        Info info = (Info)o;
                        if (info.IsPath && info.Path.Name.Equals(selectedItem.Label))
                        {
                            GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                            dlgYesNo.Reset();
                            dlgYesNo.SetHeading(Constants.View.HIDEUNHIDE);               // *** Hide/Unhide ***
                            dlgYesNo.SetLine(1, Constants.Operation.CHANGEHIDE);
                            dlgYesNo.SetLine(2, Constants.Operation.ALLSUBDIR);
                            dlgYesNo.SetLine(3, Constants.Operation.CURRENTFOLDER);
                            dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                            // "Yes" applies the change through the whole tree; "no" changes only
                            // the folder's own attribute.
                            if (dlgYesNo.IsConfirmed)
                            {
                                if (info.Path.Hidden)
                                {
                                    ShowDialogOperation(GUIDialogOperation.DialogType.UNHIDE);
                                }
                                else
                                {
                                    ShowDialogOperation(GUIDialogOperation.DialogType.HIDE);
                                }

                                HideUnhideDirectory(selectedItem.Path, !info.Path.Hidden);
                                dlgOp.Close();
                            }
                            else
                            {
                                SetFileAttributes(selectedItem.Path, CreateWin32FileAttributes(!info.Path.Hidden, info.Path.SystemFile, info.Path.ReadOnly));
                            }

                            Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the folder's hidden flag, then walks its contents. The folder's system and
        /// read-only flags are read again from disk, not from the cached record.
        /// </summary>
        private void HideUnhideDirectory(string path, bool hidden)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            bool systemfile = IsSystemAttribute(dirInfo.Attributes);
            bool readOnly = IsReadOnlyAttribute(dirInfo.Attributes);

            SetFileAttributes(path, CreateWin32FileAttributes(hidden, systemfile, readOnly));

            String[] allEntries = Directory.GetFileSystemEntries(path);
            foreach (string entry in allEntries)
            {
                if (File.Exists(entry))
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(entry);

                    // Files already in the wanted state are skipped, so only files that change
                    // appear in the progress dialog.
                    if (IsHiddenAttribute(fileInfo.Attributes) != hidden)
                    {
                        dlgOp.SetCurrentFile(GetFilename(entry));
                        dlgOp.SetPath(GetPath(entry));

                        systemfile = IsSystemAttribute(fileInfo.Attributes);
                        readOnly = IsReadOnlyAttribute(fileInfo.Attributes);

                        SetFileAttributes(entry, CreateWin32FileAttributes(hidden, systemfile, readOnly));
                    }
                }
                else
                {
                    // Subfolders always recurse, and each one sets its own attribute at the start
                    // of its call.
                    HideUnhideDirectory(entry, hidden);
                }
            }
        }

        private void SetRemoveReadOnlyFlag()
        {
            // Mirrors HideUnhide for the read-only flag: position 0 sets it, position 1 removes
            // it, and anything else cancels.
            if (selectedList != null)
            {
                GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
                dlg.Reset();
                dlg.SetHeading(Constants.Operation.SETREMOVEFLAGS);       // Set/Remove ReadOnly flag
                dlg.Add(Constants.Operation.SETFLAGS);
                dlg.Add(Constants.Operation.REMOVEFLAGS);
                dlg.Add(Constants.SetupForm.CANCEL);
                dlg.DoModal(winId);     // Show dialog

                bool readOnly = false;
                GUIDialogOperation.DialogType mode;

                switch (dlg.SelectedLabel)
                {
                    case 0:
                        readOnly = true;
                        mode = GUIDialogOperation.DialogType.READONLY_FLAG_ADD;
                        break;

                    case 1:
                        readOnly = false;
                        mode = GUIDialogOperation.DialogType.READONLY_FLAG_REMOVE;
                        break;

                    default:
                        return;

                }

                Info i;
                foreach (object o in selectedList)
                {
                    i = (Info)o;
                    if (i.IsFile)
                    {
                        // Each file keeps its cached hidden and system flags; only read-only takes
                        // the chosen value.
                        SetFileAttributes(CombinePathAndFilename(i.File.Path, i.File.Name), CreateWin32FileAttributes(i.File.Hidden, i.File.SystemFile, readOnly));
                    }
                    else
                    {
                        ShowDialogOperation(mode);
                        ReadOnlyFlagDirectory(i.Path.Path, readOnly);
                        dlgOp.Close();
                    }
                }
                Update();
            }
            else
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);

                // file
                if (!selectedItem.IsFolder)
                {

                    foreach (Object o in currentPathList)
                    {
                        Info info = (Info)o;
                        if (info.IsFile && info.File.Name.Equals(selectedItem.Label))
                        {
                            // A single file flips its read-only state and keeps its other two
                            // flags.
                            SetFileAttributes(CombinePathAndFilename(SanitizePath(info.File.Path), info.File.Name), CreateWin32FileAttributes(info.File.Hidden, info.File.SystemFile, !info.File.ReadOnly));
                            Update();
                            return;
                        }
                    }
                }
                // folder
                else
                {

                    foreach (Object o in currentPathList)
                    {
                        Info info = (Info)o;
                        if (info.IsPath && info.Path.Name.Equals(selectedItem.Label))
                        {
                            GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                            dlgYesNo.Reset();
                            dlgYesNo.SetHeading(Constants.Operation.SETREMOVEFLAG);        // *** Set/Remove readonly flag ***
                            dlgYesNo.SetLine(1, Constants.Operation.CHANGEFLAG);            // "Change the readonly flag for"
                            dlgYesNo.SetLine(2, Constants.Operation.ALLSUBDIR);            // "all subfolder in this folder?"
                            dlgYesNo.SetLine(3, Constants.Operation.CURRENTFOLDER);                       // "only the current folder?"
                            dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                            // "Yes" applies the change through the whole tree; "no" changes only
                            // the folder's own flag.
                            if (dlgYesNo.IsConfirmed)
                            {
                                if (info.Path.ReadOnly)
                                {
                                    ShowDialogOperation(GUIDialogOperation.DialogType.READONLY_FLAG_REMOVE);
                                }
                                else
                                {
                                    ShowDialogOperation(GUIDialogOperation.DialogType.READONLY_FLAG_ADD);
                                }

                                ReadOnlyFlagDirectory(selectedItem.Path, !info.Path.ReadOnly);
                                dlgOp.Close();
                            }
                            else
                            {
                                SetFileAttributes(selectedItem.Path, CreateWin32FileAttributes(info.Path.Hidden, info.Path.SystemFile, !info.Path.ReadOnly));
                            }

                            Update();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors HideUnhideDirectory for the read-only flag: the folder is set from fresh disk
        /// attributes, then only files whose read-only state differs are changed, and subfolders
        /// recurse.
        /// </summary>
        private void ReadOnlyFlagDirectory(string path, bool readOnly)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            bool systemfile = IsSystemAttribute(dirInfo.Attributes);
            bool hidden = IsHiddenAttribute(dirInfo.Attributes);

            SetFileAttributes(path, CreateWin32FileAttributes(hidden, systemfile, readOnly));

            String[] allEntries = Directory.GetFileSystemEntries(path);
            foreach (string entry in allEntries)
            {
                if (File.Exists(entry))
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(entry);

                    if (IsReadOnlyAttribute(fileInfo.Attributes) != readOnly)
                    {
                        dlgOp.SetCurrentFile(GetFilename(entry));
                        dlgOp.SetPath(GetPath(entry));

                        systemfile = IsSystemAttribute(fileInfo.Attributes);
                        hidden = IsHiddenAttribute(fileInfo.Attributes);

                        SetFileAttributes(entry, CreateWin32FileAttributes(hidden, systemfile, readOnly));
                    }
                }
                else
                {
                    ReadOnlyFlagDirectory(entry, readOnly);
                }
            }
        }

        private void CreateAudioPlaylist()
        {
            // Asks for a playlist name, then whether to include subfolders, and writes
            // "<name>.m3u". selectedItem.Path is the folder itself for a folder item and the
            // parent folder for a file item, which is the folder the dialog names.
            VirtualKeyboard keyboard = (VirtualKeyboard)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_VIRTUAL_KEYBOARD);
            keyboard.Reset();
            keyboard.Text = Constants.Playlist.NEWAUDIOPLAYLIST;       // Neue Audio Wiedergabeliste
            keyboard.DoModal(GUIWindowManager.ActiveWindow);

            if (keyboard.IsConfirmed)                   // name entered & confirmed
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);
                GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                dlgYesNo.Reset();
                dlgYesNo.SetHeading(Constants.Dialog.CREATEAUDIO);                 // *** Create audio playlist ***
                dlgYesNo.SetLine(1, Constants.Playlist.INCLUDEAUDIOFILES);    // "Include audio files ..."
                dlgYesNo.SetLine(2, Constants.Playlist.CURRENTFOLDERSUBDIR);  // "of this folder and the ..."
                if (selectedItem.IsFolder)
                    dlgYesNo.SetLine(3, "(" + CombinePathAndFilename(currentPath, selectedItem.Label) + ")");            // "subfolders?"
                else
                    dlgYesNo.SetLine(3, "(" + currentPath + ")");            // "subfolders?"
                dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                // The dialog opens before the builder runs, because the builder writes status text
                // and file names into dlgOp.
                ShowDialogOperation(GUIDialogOperation.DialogType.AUDIO_PLAYLIST_CREATE);
                if (dlgYesNo.IsConfirmed)
                {
                    CreateAudioPlaylist(selectedItem.Path, keyboard.Text + ".m3u", true);
                }
                else
                {
                    CreateAudioPlaylist(selectedItem.Path, keyboard.Text + ".m3u", false);
                }
                dlgOp.Close();
            }
        }

        /// <summary>
        /// Collects matching files into lstFiles and writes them as an extended M3U into
        /// MediaPortal's music playlist folder from MediaPortal.xml. If nothing is found, an OK
        /// dialog appears and no file is written. File.CreateText replaces a playlist of the same
        /// name.
        /// </summary>
        private void CreateAudioPlaylist(string path, string plsFilename, bool subfolders)
        {
            lstFiles = new ArrayList();
            dlgOp.SetText(Constants.Dialog.READFILE);
            ReadDirectories(path, subfolders, MediaPortal.Util.Utils.AudioExtensions);

            if (lstFiles.Count == 0)
            {
                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                dlgOkError.Reset();
                dlgOkError.SetHeading(Constants.Dialog.CREATEAUDIO);                     // Create audio playlist
                dlgOkError.SetLine(1, Constants.Playlist.NOAUDIOFILESFOUND);       // No audio files found!
                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                return;
            }
            MediaPortal.Profile.Settings xml = new MediaPortal.Profile.Settings(MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Config, "MediaPortal.xml"));
            string strPlaylistDir = xml.GetValueAsString("music", "playlists", string.Empty);

            // Schreiben der Dateien in das Playlist-Verzeichnis von MediaPortal
            StreamWriter oWriter = File.CreateText(CombinePathAndFilename(strPlaylistDir, plsFilename));
            // Each entry is written as two lines, "#EXTINF:0," plus the file name without its
            // extension, then the full path; for example "C:\Music\a.mp3" gives "#EXTINF:0,a" and
            // the path.
            oWriter.WriteLine("#EXTM3U");
            foreach (string audioFile in lstFiles)
            {
                dlgOp.SetCurrentFile(GetFilename(audioFile));
                oWriter.WriteLine("#EXTINF:0," + RemoveFileExtension(GetFilename(audioFile)));
                oWriter.WriteLine(audioFile);
            }
            oWriter.Close();
        }

        /// <summary>
        /// Builds an audio playlist from the selection: selected folders are searched with
        /// subfolders, and selected files are kept only when their extension, dot included (such as
        /// ".mp3"), equals one of MediaPortal's audio extensions.
        /// </summary>
        private void CreateAudioPlaylistFromSelectedFiles()
        {
            VirtualKeyboard keyboard = (VirtualKeyboard)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_VIRTUAL_KEYBOARD);
            keyboard.Reset();
            keyboard.Text = Constants.Playlist.NEWAUDIOPLAYLIST;       // Neue Audio Wiedergabeliste
            keyboard.DoModal(GUIWindowManager.ActiveWindow);

            // next step: but only if confirmed
            if (!keyboard.IsConfirmed)
                return;

            lstFiles = new ArrayList();
            ShowDialogOperation(GUIDialogOperation.DialogType.AUDIO_PLAYLIST_CREATE);
            dlgOp.SetText(Constants.Dialog.READFILE);
            foreach (Object o in selectedList)
            {
                // iterate on selected files and add audio ones
                Info i = (Info)o;
                if (i.IsPath)
                {
                    // a directory is selected, recursively add all audio files
                    ReadDirectories(i.Path.Path, true, MediaPortal.Util.Utils.AudioExtensions);
                }
                else
                {
                    // a file is selected, check extension against all the ones of audio files
                    foreach (string ext in MediaPortal.Util.Utils.AudioExtensions)
                    {
                        if (ext.Equals(GetFileExtension(i.File.Name)))
                        {
                            // extension is the one of an audio file, add
                            lstFiles.Add(CombinePathAndFilename(i.File.Path, i.File.Name));
                            break;
                        }
                    }
                }
            }

            // The dialog is closed once collection ends, since the writing below does not update
            // it.
            dlgOp.Close();

            if (lstFiles.Count == 0)
            {
                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                dlgOkError.Reset();
                dlgOkError.SetHeading(Constants.Dialog.CREATEAUDIO);                     // Create audio playlist
                dlgOkError.SetLine(1, Constants.Playlist.NOAUDIOFILESFOUND);       // No audio files found!
                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                return;
            }

            // actual playlist creation
            MediaPortal.Profile.Settings xml = new MediaPortal.Profile.Settings(MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Config, "MediaPortal.xml"));
            string strPlaylistDir = xml.GetValueAsString("music", "playlists", string.Empty);

            // Schreiben der Dateien in das Playlist-Verzeichnis von MediaPortal
            StreamWriter oWriter = File.CreateText(CombinePathAndFilename(strPlaylistDir, keyboard.Text.Trim() + ".m3u"));
            oWriter.WriteLine("#EXTM3U");
            foreach (string audioFile in lstFiles)
            {
                oWriter.WriteLine("#EXTINF:0," + RemoveFileExtension(GetFilename(audioFile)));
                oWriter.WriteLine(audioFile);
            }
            oWriter.Close();
        }

        /// <summary>
        /// Works like CreateAudioPlaylist, but with video extensions and the video progress dialog
        /// type.
        /// </summary>
        private void CreateVideoPlaylist()
        {
            VirtualKeyboard keyboard = (VirtualKeyboard)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_VIRTUAL_KEYBOARD);
            keyboard.Reset();
            keyboard.Text = Constants.Playlist.NEWVIDEOPLAYLIST;       // Neue Video Wiedergabeliste
            keyboard.DoModal(GUIWindowManager.ActiveWindow);

            if (keyboard.IsConfirmed)
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);
                GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                dlgYesNo.Reset();
                dlgYesNo.SetHeading(Constants.Dialog.CREATEVIDEO);                 // *** Create video playlist ***
                dlgYesNo.SetLine(1, Constants.Playlist.INCLUDEVIDEOFILES);    // "Include video files ..."
                dlgYesNo.SetLine(2, Constants.Playlist.CURRENTFOLDERSUBDIR);  // "of this folder and the ..."
                if (selectedItem.IsFolder)
                    dlgYesNo.SetLine(3, "(" + CombinePathAndFilename(currentPath, selectedItem.Label) + ")");            // "subfolders?"
                else
                    dlgYesNo.SetLine(3, "(" + currentPath + ")");            // "subfolders?"
                dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                ShowDialogOperation(GUIDialogOperation.DialogType.VIDEO_PLAYLIST_CREATE);
                if (dlgYesNo.IsConfirmed)
                {
                    CreateVideoPlaylist(selectedItem.Path, keyboard.Text + ".m3u", true);
                }
                else
                {
                    CreateVideoPlaylist(selectedItem.Path, keyboard.Text + ".m3u", false);
                }
                dlgOp.Close();
            }
        }

        /// <summary>
        /// Same steps as the audio builder, but it reads the "movies" playlist folder from
        /// MediaPortal.xml and matches video extensions.
        /// </summary>
        private void CreateVideoPlaylist(string path, string plsFilename, bool subfolders)
        {
            lstFiles = new ArrayList();
            dlgOp.SetText(Constants.Dialog.READFILE);
            ReadDirectories(path, subfolders, MediaPortal.Util.Utils.VideoExtensions);

            if (lstFiles.Count == 0)
            {
                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                dlgOkError.Reset();
                dlgOkError.SetHeading(Constants.Dialog.CREATEVIDEO);                     // Errpr for "Create video playlist" ...
                dlgOkError.SetLine(1, Constants.Playlist.NOVIDEOFILESFOUND);       // No video files found!
                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                return;
            }

            MediaPortal.Profile.Settings xml = new MediaPortal.Profile.Settings(MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Config, "MediaPortal.xml"));
            string strPlaylistDir = xml.GetValueAsString("movies", "playlists", string.Empty);

            // Schreiben der Dateien in das Playlist-Verzeichnis von MediaPortal
            StreamWriter oWriter = File.CreateText(CombinePathAndFilename(strPlaylistDir, plsFilename));
            oWriter.WriteLine("#EXTM3U");
            foreach (string videoFile in lstFiles)
            {
                dlgOp.SetCurrentFile(GetFilename(videoFile));
                oWriter.WriteLine("#EXTINF:0," + RemoveFileExtension(GetFilename(videoFile)));
                oWriter.WriteLine(videoFile);
            }
            oWriter.Close();
        }

        /// <summary>
        /// Same steps as CreateAudioPlaylistFromSelectedFiles, with video extensions and the
        /// "movies" playlist folder.
        /// </summary>
        private void CreateVideoPlaylistFromSelectedFiles()
        {
            VirtualKeyboard keyboard = (VirtualKeyboard)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_VIRTUAL_KEYBOARD);
            keyboard.Reset();
            keyboard.Text = Constants.Playlist.NEWVIDEOPLAYLIST;       // Neue Video Wiedergabeliste
            keyboard.DoModal(GUIWindowManager.ActiveWindow);

            if (!keyboard.IsConfirmed)
                return;

            lstFiles = new ArrayList();
            ShowDialogOperation(GUIDialogOperation.DialogType.VIDEO_PLAYLIST_CREATE);
            dlgOp.SetText(Constants.Dialog.READFILE);
            foreach (Object o in selectedList)
            {
                // iterate on selected files and add video ones
                Info i = (Info)o;
                if (i.IsPath)
                {
                    // a directory is selected, recursively add all video files
                    ReadDirectories(i.Path.Path, true, MediaPortal.Util.Utils.VideoExtensions);
                }
                else
                {
                    // a file is selected, check extension against all the ones of video files
                    foreach (string ext in MediaPortal.Util.Utils.VideoExtensions)
                    {
                        if (ext.Equals(GetFileExtension(i.File.Name)))
                        {
                            // extension is the one of a video file, add 
                            lstFiles.Add(CombinePathAndFilename(i.File.Path, i.File.Name));
                            break;
                        }
                    }
                }
            }

            dlgOp.Close();

            if (lstFiles.Count == 0)
            {
                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                dlgOkError.Reset();
                dlgOkError.SetHeading(Constants.Dialog.CREATEVIDEO);                     // Errpr for "Create video playlist" ...
                dlgOkError.SetLine(1, Constants.Playlist.NOVIDEOFILESFOUND);       // No video files found!
                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                return;
            }

            // actual playlist creation
            MediaPortal.Profile.Settings xml = new MediaPortal.Profile.Settings(MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Config, "MediaPortal.xml"));
            string strPlaylistDir = xml.GetValueAsString("movies", "playlists", string.Empty);

            // Schreiben der Dateien in das Playlist-Verzeichnis von MediaPortal
            StreamWriter oWriter = File.CreateText(CombinePathAndFilename(strPlaylistDir, keyboard.Text.Trim() + ".m3u"));
            oWriter.WriteLine("#EXTM3U");
            foreach (string videoFile in lstFiles)
            {
                oWriter.WriteLine("#EXTINF:0," + RemoveFileExtension(GetFilename(videoFile)));
                oWriter.WriteLine(videoFile);
            }
            oWriter.Close();
        }

        /// <summary>
        /// Appends to an existing audio playlist chosen from the *.m3u files in the music playlist
        /// folder; with none there, an OK dialog shows the folder and nothing is written. The menu
        /// position indexes the playlists array directly, so the range check also stops a cancelled
        /// menu.
        /// </summary>
        private void AddToAudioPlaylist()
        {
            MediaPortal.Profile.Settings xml = new MediaPortal.Profile.Settings(MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Config, "MediaPortal.xml"));
            string strPlaylistDir = xml.GetValueAsString("music", "playlists", string.Empty);
            string[] playlists = Directory.GetFiles(strPlaylistDir, "*.m3u");

            if (playlists.Length == 0)
            {
                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                dlgOkError.Reset();
                dlgOkError.SetHeading(Constants.Playlist.NOPLAYLIST);
                dlgOkError.SetLine(1, Constants.Playlist.NOPLAYLISTDIR);
                dlgOkError.SetLine(2, strPlaylistDir);
                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                return;
            }

            GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
            dlg.Reset();
            dlg.SetHeading(Constants.Playlist.SELECTPLAYLIST);      // *** Select a playlist ***

            for (int i = 0; i < playlists.Length; i++)
            {
                dlg.Add(GetFilename(playlists[i]));
            }
            dlg.DoModal(winId);

            if (dlg.SelectedLabel >= 0 && dlg.SelectedLabel < playlists.Length)
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);
                // File.AppendText is opened before the folder is scanned, and it is closed at the
                // end even when nothing was found, which leaves the file unchanged.
                StreamWriter oWriter = File.AppendText(playlists[dlg.SelectedLabel]);

                if (selectedItem.IsFolder)
                {
                    lstFiles = new ArrayList();
                    ShowDialogOperation(GUIDialogOperation.DialogType.AUDIO_PLAYLIST_ADD);
                    ReadDirectories(selectedItem.Path, true, MediaPortal.Util.Utils.AudioExtensions);
                    dlgOp.Close();

                    if (lstFiles.Count == 0)
                    {
                        GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                        dlgOkError.Reset();
                        dlgOkError.SetHeading(Constants.Dialog.ADDAUDIO);                 // "Add to audio playlist ..."
                        dlgOkError.SetLine(1, Constants.Playlist.NOAUDIOFILESFOUND);   // No audio files found!
                        dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                    }
                    else
                    {
                        foreach (string file in lstFiles)
                        {
                            // Entries added from a folder keep their extension in the #EXTINF
                            // title, unlike the playlist builders, which strip it.
                            oWriter.WriteLine("#EXTINF:0," + GetFilename(file));
                            oWriter.WriteLine(file);
                        }
                    }
                }
                else
                {
                    // A single file item is appended as it is, without checking its extension
                    // against the audio list.
                    oWriter.WriteLine("#EXTINF:0," + selectedItem.Label);
                    oWriter.WriteLine(CombinePathAndFilename(selectedItem.Path, selectedItem.Label));
                }
                oWriter.Close();
            }
        }

        /// <summary>
        /// Collects the selection the same way as CreateAudioPlaylistFromSelectedFiles, then
        /// appends it to a chosen existing playlist. The writer is opened only after at least one
        /// file was found.
        /// </summary>
        private void AddSelectedFilesToAudioPlaylist()
        {
            MediaPortal.Profile.Settings xml = new MediaPortal.Profile.Settings(MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Config, "MediaPortal.xml"));
            string strPlaylistDir = xml.GetValueAsString("music", "playlists", string.Empty);
            string[] playlists = Directory.GetFiles(strPlaylistDir, "*.m3u");

            if (playlists.Length == 0)
            {
                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                dlgOkError.Reset();
                dlgOkError.SetHeading(Constants.Playlist.NOPLAYLIST);
                dlgOkError.SetLine(1, Constants.Playlist.NOPLAYLISTDIR);
                dlgOkError.SetLine(2, strPlaylistDir);
                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                return;
            }

            GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
            dlg.Reset();
            dlg.SetHeading(Constants.Playlist.SELECTPLAYLIST);      // *** Select a playlist ***

            for (int i = 0; i < playlists.Length; i++)
            {
                dlg.Add(GetFilename(playlists[i]));
            }
            dlg.DoModal(winId);

            if (dlg.SelectedLabel >= 0 && dlg.SelectedLabel < playlists.Length)
            {
                lstFiles = new ArrayList();
                ShowDialogOperation(GUIDialogOperation.DialogType.AUDIO_PLAYLIST_ADD);
                dlgOp.SetText(Constants.Dialog.READFILE);
                foreach (Object o in selectedList)
                {
                    // iterate on selected files and add audio ones
                    Info i = (Info)o;
                    if (i.IsPath)
                    {
                        // a directory is selected, recursively add all audio files
                        ReadDirectories(i.Path.Path, true, MediaPortal.Util.Utils.AudioExtensions);
                    }
                    else
                    {
                        // a file is selected, check extension against all the ones of audio files
                        foreach (string ext in MediaPortal.Util.Utils.AudioExtensions)
                        {
                            if (ext.Equals(GetFileExtension(i.File.Name)))
                            {
                                // extension is the one of an audio file, add 
                                lstFiles.Add(CombinePathAndFilename(i.File.Path, i.File.Name));
                                break;
                            }
                        }
                    }
                }

                dlgOp.Close();

                if (lstFiles.Count == 0)
                {
                    GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                    dlgOkError.Reset();
                    dlgOkError.SetHeading(Constants.Dialog.CREATEAUDIO);                     // Create audio playlist
                    dlgOkError.SetLine(1, Constants.Playlist.NOAUDIOFILESFOUND);       // No audio files found!
                    dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                    return;
                }

                // add the actual audio file to playlist
                StreamWriter oWriter = File.AppendText(playlists[dlg.SelectedLabel]);
                foreach (string audioFile in lstFiles)
                {
                    oWriter.WriteLine("#EXTINF:0," + RemoveFileExtension(GetFilename(audioFile)));
                    oWriter.WriteLine(audioFile);
                }
                oWriter.Close();
            }
        }

        /// <summary>
        /// Same steps as AddToAudioPlaylist, but with the "movies" playlist folder and video
        /// extensions.
        /// </summary>
        private void AddToVideoPlaylist()
        {
            MediaPortal.Profile.Settings xml = new MediaPortal.Profile.Settings(MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Config, "MediaPortal.xml"));
            string strPlaylistDir = xml.GetValueAsString("movies", "playlists", string.Empty);
            string[] playlists = Directory.GetFiles(strPlaylistDir, "*.m3u");

            if (playlists.Length == 0)
            {
                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                dlgOkError.Reset();
                dlgOkError.SetHeading(Constants.Playlist.NOPLAYLIST);
                dlgOkError.SetLine(1, Constants.Playlist.NOPLAYLISTDIR);
                dlgOkError.SetLine(2, strPlaylistDir);
                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                return;
            }

            GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
            dlg.Reset();
            dlg.SetHeading(Constants.Playlist.SELECTPLAYLIST);      // *** Select a playlist ***

            for (int i = 0; i < playlists.Length; i++)
            {
                dlg.Add(GetFilename(playlists[i]));
            }
            dlg.DoModal(winId);

            if (dlg.SelectedLabel >= 0 && dlg.SelectedLabel < playlists.Length)
            {
                GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);
                StreamWriter oWriter = File.AppendText(playlists[dlg.SelectedLabel]);

                if (selectedItem.IsFolder)
                {
                    lstFiles = new ArrayList();
                    ShowDialogOperation(GUIDialogOperation.DialogType.AUDIO_PLAYLIST_ADD);
                    ReadDirectories(selectedItem.Path, true, MediaPortal.Util.Utils.VideoExtensions);
                    dlgOp.Close();

                    if (lstFiles.Count == 0)
                    {
                        GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                        dlgOkError.Reset();
                        dlgOkError.SetHeading(Constants.Dialog.ADDVIDEO);                 // "Add to video playlist ..."
                        dlgOkError.SetLine(1, Constants.Playlist.NOVIDEOFILESFOUND);   // No video files found!
                        dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                    }
                    else
                    {
                        foreach (string file in lstFiles)
                        {
                            oWriter.WriteLine("#EXTINF:0," + GetFilename(file));
                            oWriter.WriteLine(file);
                        }
                    }
                }
                else
                {
                    oWriter.WriteLine("#EXTINF:0," + selectedItem.Label);
                    oWriter.WriteLine(CombinePathAndFilename(selectedItem.Path, selectedItem.Label));
                }
                oWriter.Close();
            }
        }

        /// <summary>
        /// Same steps as AddSelectedFilesToAudioPlaylist, with the "movies" playlist folder and
        /// video extensions.
        /// </summary>
        private void AddSelectedFilesToVideoPlaylist()
        {
            MediaPortal.Profile.Settings xml = new MediaPortal.Profile.Settings(MediaPortal.Configuration.Config.GetFile(MediaPortal.Configuration.Config.Dir.Config, "MediaPortal.xml"));
            string strPlaylistDir = xml.GetValueAsString("movies", "playlists", string.Empty);
            string[] playlists = Directory.GetFiles(strPlaylistDir, "*.m3u");

            if (playlists.Length == 0)
            {
                GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                dlgOkError.Reset();
                dlgOkError.SetHeading(Constants.Playlist.NOPLAYLIST);
                dlgOkError.SetLine(1, Constants.Playlist.NOPLAYLISTDIR);
                dlgOkError.SetLine(2, strPlaylistDir);
                dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                return;
            }

            GUIDialogMenu dlg = (GUIDialogMenu)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_MENU);
            dlg.Reset();
            dlg.SetHeading(Constants.Playlist.SELECTPLAYLIST);      // *** Select a playlist ***

            for (int i = 0; i < playlists.Length; i++)
            {
                dlg.Add(GetFilename(playlists[i]));
            }
            dlg.DoModal(winId);

            if (dlg.SelectedLabel >= 0 && dlg.SelectedLabel < playlists.Length)
            {
                lstFiles = new ArrayList();
                ShowDialogOperation(GUIDialogOperation.DialogType.AUDIO_PLAYLIST_ADD);
                dlgOp.SetText(Constants.Dialog.READFILE);
                foreach (Object o in selectedList)
                {
                    // iterate on selected files and add video ones
                    Info i = (Info)o;
                    if (i.IsPath)
                    {
                        // a directory is selected, recursively add all video files
                        ReadDirectories(i.Path.Path, true, MediaPortal.Util.Utils.VideoExtensions);
                    }
                    else
                    {
                        // a file is selected, check extension against all the ones of video files
                        foreach (string ext in MediaPortal.Util.Utils.VideoExtensions)
                        {
                            if (ext.Equals(GetFileExtension(i.File.Name)))
                            {
                                // extension is the one of a video file, add 
                                lstFiles.Add(CombinePathAndFilename(i.File.Path, i.File.Name));
                                break;
                            }
                        }
                    }
                }

                dlgOp.Close();

                if (lstFiles.Count == 0)
                {
                    GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                    dlgOkError.Reset();
                    dlgOkError.SetHeading(Constants.Dialog.CREATEVIDEO);                     // Errpr for "Create video playlist" ...
                    dlgOkError.SetLine(1, Constants.Playlist.NOVIDEOFILESFOUND);       // No video files found!
                    dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                    return;
                }

                // add the actual video file to playlist
                StreamWriter oWriter = File.AppendText(playlists[dlg.SelectedLabel]);
                foreach (string videoFile in lstFiles)
                {
                    oWriter.WriteLine("#EXTINF:0," + RemoveFileExtension(GetFilename(videoFile)));
                    oWriter.WriteLine(videoFile);
                }
                oWriter.Close();
            }
        }

        private void EmptyRecycleBin()
        {
            GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
            dlgYesNo.Reset();
            // Yes is preselected, so confirming empties the bin straight away.
            dlgYesNo.SetDefaultToYes(true);
            dlgYesNo.SetHeading(Constants.Dialog.CONFIRM);   // *** Confirm ***
            dlgYesNo.SetLine(1, Constants.Dialog.EMPTYRECYCLEBIN + "?");
            dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

            if (dlgYesNo.IsConfirmed)
            {
                try
                {
                    // A null root path makes SHEmptyRecycleBin empty the Recycle Bin of every
                    // drive. The flags suppress the shell's own confirmation and progress window,
                    // since the user already confirmed. The returned value is not checked; only
                    // exceptions thrown by the call reach the catch.
                    SHEmptyRecycleBin(IntPtr.Zero, null, RecycleFlags.SHERB_NOCONFIRMATION | RecycleFlags.SHERB_NOPROGRESSUI);
                }
                catch (Exception ex)
                {
                    Log.Error("File Explorer: Unable to clear Recycle Bin: " + ex.Message);

                    GUIDialogOK dlgOkError = (GUIDialogOK)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_OK);
                    dlgOkError.Reset();
                    dlgOkError.SetHeading(Constants.Operation.ERROR);        // Error
                    dlgOkError.SetLine(1, Constants.Operation.UNABLETOEMPTYRECYCLEBIN + "!");
                    dlgOkError.DoModal(GUIWindowManager.ActiveWindow);
                }
            }
        }


        /// <summary>
        /// Shows a picture
        /// </summary>
        /// <param name="strFile">filename of picture</param>
        private void OnShowPicture(string strFile)
        {
            // Shows a single picture in MediaPortal's slideshow window: the slideshow is reset to
            // hold just this file, then activated with that file selected. A missing slideshow
            // window does nothing.
            MediaPortal.GUI.Pictures.GUISlideShow images = (MediaPortal.GUI.Pictures.GUISlideShow)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_SLIDESHOW);

            if (images == null) return;
            images.Reset();
            images.Add(strFile);

            if (images.Count > 0)
            {
                GUIWindowManager.ActivateWindow((int)GUIWindow.Window.WINDOW_SLIDESHOW);
                images.Select(strFile);
            }
        }

        private void AddToMPTVSeries()
        {
            // Adds the highlighted folder as an import path of the MP-TV Series plugin; files are
            // ignored.
            GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);

            if (selectedItem.IsFolder)
            {
                WindowPlugins.GUITVSeries.DBImportPath[] paths = WindowPlugins.GUITVSeries.DBImportPath.GetAll();
                // Existing paths are compared case-insensitively, so "D:\TV" and "d:\tv" count as
                // the same and only a warning is shown.
                if (paths.Select(p => ((DBTable)p)["Path"].ToString().ToLowerInvariant()).Contains(selectedItem.Path.ToLowerInvariant()))
                {
                    GUIDialogNotify dlg = (GUIDialogNotify)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_NOTIFY);
                    if (null == dlg) return;
                    dlg.SetHeading("Warning");
                    dlg.SetText("Import path already exists");
                    dlg.DoModal(GUIWindowManager.ActiveWindow);
                    return;
                }

                // The plugin's device monitor is stopped while the new row is written and started
                // again after the success notice.
                DeviceManager.StopMonitor();
                WindowPlugins.GUITVSeries.DBImportPath import = new WindowPlugins.GUITVSeries.DBImportPath();
                ((DBTable)import)["enabled"] = "1";
                ((DBTable)import)["ID"] = paths.Select(p => int.Parse(((DBTable)p)["ID"].ToString()) + 1).DefaultIfEmpty(0).Max();
                ((DBTable)import)["Path"] = selectedItem.Path;
                ((DBTable)import).Commit();

                GUIDialogNotify diag = (GUIDialogNotify)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_NOTIFY);
                if (null == diag) return;
                diag.SetHeading("Success");
                diag.SetText("Import path added");
                diag.DoModal(GUIWindowManager.ActiveWindow);
                DeviceManager.StartMonitor();

            }
        }

        private void AddToMovPics()
        {
            // Registers the highlighted folder with the MovingPictures plugin, checking
            // case-insensitively against its user-defined import paths first; files are ignored.
            GUIListItem selectedItem = GUIControl.GetSelectedListItem(winId, lstId);

            if (selectedItem.IsFolder)
            {
                List<MediaPortal.Plugins.MovingPictures.Database.DBImportPath> paths = MediaPortal.Plugins.MovingPictures.Database.DBImportPath.GetAllUserDefined();
                if (paths.Select(p => p.FullPath.ToLowerInvariant()).Contains(selectedItem.Path.ToLowerInvariant()))
                {
                    GUIDialogNotify dlg = (GUIDialogNotify)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_NOTIFY);
                    if (null == dlg) return;
                    dlg.SetHeading("Warning");
                    dlg.SetText("Import path already exists");
                    dlg.DoModal(GUIWindowManager.ActiveWindow);
                    return;
                }

                // The importer is stopped before the path record is committed and its scanner
                // restarted afterwards, so the new folder is picked up.
                MovingPicturesCore.Importer.Stop();
                MediaPortal.Plugins.MovingPictures.Database.DBImportPath import = MediaPortal.Plugins.MovingPictures.Database.DBImportPath.Get(selectedItem.Path);
                ((DatabaseTable)import).Commit();

                GUIDialogNotify diag = (GUIDialogNotify)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_NOTIFY);
                if (null == diag) return;
                diag.SetHeading("Success");
                diag.SetText("Import path added");
                diag.DoModal(GUIWindowManager.ActiveWindow);
                MovingPicturesCore.Importer.RestartScanner();

            }
        }

        public void OnClick()
        {
            // Handles a click on the highlighted item. In selection mode it only toggles that
            // item's mark; otherwise it navigates into folders or up through "..", or opens a file
            // by its extension.
            GUIListItem item = GUIControl.GetSelectedListItem(winId, lstId);

            if (selectionMode)
            {
                // in selection mode: 
                // 1. store selection 
                if (item.IsRemote)
                {
                    // selection is toggled off
                    item.IsRemote = false;

                    // remove item frm ArrayList
                    int selectedInArrayList = 0;
                    Info i;
                    foreach (object o in selectedList)
                    {
                        i = (Info)o;
                        if (i.IsPath && i.Path.Name.Equals(item.Label)) break;
                        if (i.IsFile && i.File.Name.Equals(item.Label)) break;
                        selectedInArrayList++;
                    }
                    selectedList.RemoveAt(selectedInArrayList);

                    // check if there are further items selected and eventually remove ArrayList (in order to indicate no selection)
                    if (selectedList.Count == 0)
                        selectedList = null;
                }
                else
                {
                    // Clicking ".." while in selection mode does not select it; it ends selection
                    // mode instead.
                    if (item.Label.Equals(".."))
                    {
                        // cannot select a virtual directory "..."
                        SelectionMode = false;
                        return;
                    }

                    // selecion is toggled on
                    if (item.MusicTag == null) return;
                    item.IsRemote = true;
                    if (selectedList == null)
                        selectedList = new ArrayList();
                    selectedList.Add((Info)item.MusicTag);
                }
                return;
            }


            // The parent path was stored on the ".." item by FillListControl, so no path
            // arithmetic is needed here.
            if (item.Label.Trim().Equals(".."))
            {
                // one level up, path can be derived from just label item
                currentPath = item.Path;
                LoadPath();
                FillListControl();
                return;
            }

            if (item.IsFolder)
            {
                foreach (Object o in currentPathList)
                {
                    Info info = (Info)o;
                    if (info.IsPath && info.Path.Name.Trim().Equals(item.Label.Trim()))
                    {
                        // Backup old values for rollback
                        string oldValue = currentPath;

                        currentPath = info.Path.Path;
                        if (!LoadPath())
                        {
                            currentPath = oldValue;
                            Update();
                            return;
                        }
                        FillListControl();
                        break;
                    }
                }
            }
            else
            {
                foreach (Object o in currentPathList)
                {
                    Info info = (Info)o;
                    if (info.IsFile && info.File.Name.Trim().Equals(item.Label.Trim()))
                    {
                        string extension = GetFileExtension(info.File.Name);

                        // The extension is lowercased and trimmed, for example "Clip.MKV" gives
                        // ".mkv", and is tested against pictures, then video, then audio, then
                        // text; the first match wins.
                        extension = extension.ToLower().Trim();

                        // picture
                        foreach (string pics in MediaPortal.Util.Utils.PictureExtensions)
                        {
                            if (pics.ToLower().Trim().Equals(extension))
                            {
                                OnShowPicture(CombinePathAndFilename(info.File.Path, info.File.Name));
                                return;
                            }
                        }

                        // video
                        foreach (string movies in MediaPortal.Util.Utils.VideoExtensions)
                        {
                            if (movies.ToLower().Trim().Equals(extension))
                            {
                                g_Player.Play(CombinePathAndFilename(info.File.Path, info.File.Name));
                                // Video switches to the full-screen player window; audio plays
                                // without leaving the explorer.
                                g_Player.ShowFullScreenWindow();
                                return;
                            }
                        }
                        // audio
                        foreach (string audio in MediaPortal.Util.Utils.AudioExtensions)
                        {
                            if (audio.ToLower().Trim().Equals(extension))
                            {
                                g_Player.Play(CombinePathAndFilename(info.File.Path, info.File.Name));
                                return;
                            }
                        }
                        // textfiles
                        foreach (string textfile in Constants.ViewerExtensions.TextPreviewExtensions)
                        {
                            if (textfile.Equals(extension))
                            {
                                global::FileExplorer.Preview.TextPreview view = (global::FileExplorer.Preview.TextPreview)GUIWindowManager.GetWindow(Constants.WindowIDs.TEXTVIEWER);
                                // If the text viewer cannot load the file, nothing is shown.
                                if (!view.LoadTextFile(CombinePathAndFilename(info.File.Path, info.File.Name)))
                                    return;

                                view.DoModal(winId);
                                return;
                            }
                        }

                        // none of the supported file types. Query user if he want to open the file in the text viewer
                        GUIDialogYesNo dlgYesNo = (GUIDialogYesNo)GUIWindowManager.GetWindow((int)GUIWindow.Window.WINDOW_DIALOG_YES_NO);
                        dlgYesNo.Reset();
                        dlgYesNo.SetDefaultToYes(true);
                        dlgYesNo.SetHeading(Constants.View.FILEPREVIEW);                          // *** File preview ***
                        dlgYesNo.SetLine(1, Constants.View.NOPREVIEW);                   // "There is no specific preview for this file type: "
                        dlgYesNo.SetLine(2, "\"" + info.File.Name + "\".");   // "Is is possible, that a textpreview for this file type is supported."
                        dlgYesNo.SetLine(3, Constants.View.OPENTEXT);                  // "Should this preview be opened?"
                        dlgYesNo.DoModal(GUIWindowManager.ActiveWindow);

                        if (dlgYesNo.IsConfirmed)
                        {
                            global::FileExplorer.Preview.TextPreview view = (global::FileExplorer.Preview.TextPreview)GUIWindowManager.GetWindow(Constants.WindowIDs.TEXTVIEWER);
                            view.LoadTextFile(CombinePathAndFilename(info.File.Path, info.File.Name));
                            view.DoModal(winId);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the info label for the highlighted item: a list of its attributes (or the NONE
        /// text), then created, accessed and written times from the cached record.
        /// </summary>
        public void OnSelectionChanged()
        {
            String attribute = String.Empty;

            GUIListItem item = GUIControl.GetSelectedListItem(winId, lstId);

            foreach (Object o in currentPathList)
            {
                Info info = (Info)o;
                if (info.IsFile && info.File.Name.Trim().Equals(item.Label.Trim()))
                {
                    // Determine the specified file attribute
                    attribute = Constants.View.ATTRIBUTES;
                    // Flags are appended in a fixed order: hidden, read-only, system, compressed,
                    // encrypted. If none was added, the text still equals ATTRIBUTES and NONE is
                    // appended.
                    if (info.File.Hidden)               // Hidden
                        attribute += Constants.View.HIDDEN;
                    if (info.File.ReadOnly)             // Readonly
                        attribute += Constants.View.READONLY;
                    if (info.File.SystemFile)           // System
                        attribute += Constants.View.SYSTEMFILE;
                    if (info.File.Compressed)           // Compressed
                        attribute += Constants.View.COMPRESSED;
                    if (info.File.Encrypted)            // Encrypted
                        attribute += Constants.View.ENCRYPTED;

                    if (attribute.Equals(Constants.View.ATTRIBUTES))
                    {
                        attribute += Constants.View.NONE;
                    }

                    attribute = attribute + "\n" + Constants.View.CREATED + info.File.CreatedOn;
                    attribute = attribute + "\n" + Constants.View.ACCESSED + info.File.LastRead;
                    attribute = attribute + "\n" + Constants.View.WRITTEN + info.File.LastChanged;

                    // Show informations about the file attributes in the InfoLabel control
                    GUIControl.SetControlLabel(winId, lblId, attribute);
                    break;
                }
                else if (info.IsPath && info.Path.Name.Trim().Equals(item.Label.Trim()))
                {
                    // Determine the specified directory attribute                    
                    attribute = Constants.View.ATTRIBUTES;
                    if (info.Path.Hidden)               // Hidden
                        attribute += Constants.View.HIDDEN;
                    if (info.Path.ReadOnly)             // Readonly
                        attribute += Constants.View.READONLY;
                    // Folders use the SYSTEMDIR text for the system flag, where files use
                    // SYSTEMFILE.
                    if (info.Path.SystemFile)           // System
                        attribute += Constants.View.SYSTEMDIR;
                    if (info.Path.Compressed)           // Compressed
                        attribute += Constants.View.COMPRESSED;
                    if (info.Path.Encrypted)            // Encrypted
                        attribute += Constants.View.ENCRYPTED;

                    if (attribute.Equals(Constants.View.ATTRIBUTES))
                    {
                        attribute += Constants.View.NONE;
                    }

                    attribute = attribute + "\n" + Constants.View.CREATED + info.Path.CreatedOn;
                    attribute = attribute + "\n" + Constants.View.ACCESSED + info.Path.LastRead;
                    attribute = attribute + "\n" + Constants.View.WRITTEN + info.Path.LastChanged;

                    // Show informations about the file attributes in the InfoLabel control
                    GUIControl.SetControlLabel(winId, lblId, attribute);
                    break;
                }
            }
            // Writes the label again in all cases; for an item without a record, such as "..",
            // attribute is still empty and the label is cleared.
            GUIControl.SetControlLabel(winId, lblId, attribute);
        }

        /// <summary>
        /// Removes one trailing separator; for example "C:\Music\" gives "C:\Music", and "C:\"
        /// gives "C:", which GetPath turns back into a root.
        /// </summary>
        private string SanitizePath(string path)
        {
            if (path.EndsWith(@"\") || path.EndsWith(@"/"))
                return path.Substring(0, path.Length - 1);
            else
                return path;
        }

        /// <summary>
        /// For two fileexlorer controls on the main window, it is neccessairy to differentiate between the
        /// two views and set different properties that are used for the skins.
        /// </summary>
        private void SetFileExplorerProperty(string propertyName, string propertyValue)
        {
            // Skin properties are never set empty; an empty or null value becomes a single space.
            if (string.IsNullOrEmpty(propertyValue))
                propertyValue = " ";
            // The pane's list ID picks the "#FileExplorer.Left." or "#FileExplorer.Right." prefix;
            // any other ID sets both to a space.
            if (lstId == Constants.ControlIDs.LISTBOX_LEFT)
            {
                GUIPropertyManager.SetProperty("#FileExplorer.Left." + propertyName, propertyValue);
            }
            else if (lstId == Constants.ControlIDs.LISTBOX_RIGHT)
            {
                GUIPropertyManager.SetProperty("#FileExplorer.Right." + propertyName, propertyValue);
            }
            else
            {
                GUIPropertyManager.SetProperty("#FileExplorer.Left." + propertyName, " ");
                GUIPropertyManager.SetProperty("#FileExplorer.Right." + propertyName, " ");
            }
        }

        /// <summary>
        /// Returns the text with its first character uppercased; null or empty gives an empty
        /// string.
        /// </summary>
        private string UppercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToUpper(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Returns the text with its first character lowercased, used to put the THEDIR and THEFILE
        /// texts mid-sentence; null or empty gives an empty string.
        /// </summary>
        private string LowercaseFirst(string s)
        {
            // Check for empty string.
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            // Return char and concat substring.
            return char.ToLower(s[0]) + s.Substring(1);
        }

        /// <summary>
        /// Check if FileAttributes contain SYSTEM attribute
        /// </summary>
        /// <param name="a">FileAttributes</param>
        /// <returns>true if System, otherwise false</returns>
        private bool IsSystemAttribute(FileAttributes a)
        {
            // Each attribute test masks one bit, so other attributes set at the same time do not
            // matter.
            return (a & System.IO.FileAttributes.System) == System.IO.FileAttributes.System;
        }

        /// <summary>
        /// Check if FileAttributes contain READONLY attribute
        /// </summary>
        /// <param name="a">FileAttributes</param>
        /// <returns>true if Readonly, otherwise false</returns>
        private bool IsReadOnlyAttribute(FileAttributes a)
        {
            return (a & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly;
        }

        /// <summary>
        /// Check if FileAttributes contain HIDDEN attribute
        /// </summary>
        /// <param name="a">FileAttributes</param>
        /// <returns>true if Hidden, otherwise false</returns>
        private bool IsHiddenAttribute(FileAttributes a)
        {
            return (a & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden;
        }

        /// <summary>
        /// Check if FileAttributes contain COMPRESSED attribute
        /// </summary>
        /// <param name="a">FileAttributes</param>
        /// <returns>true if Compressed, otherwise false</returns>        
        private bool IsCompressedAttribute(System.IO.FileAttributes a)
        {
            return (a & System.IO.FileAttributes.Compressed) == System.IO.FileAttributes.Compressed;
        }

        /// <summary>
        /// Check if FileAttributes contain ENCRYPTED attribute
        /// </summary>
        /// <param name="a">FileAttributes</param>
        /// <returns>true if Encrypted, otherwise false</returns>
        private bool IsEncryptedAttribute(FileAttributes a)
        {
            return (a & System.IO.FileAttributes.Encrypted) == System.IO.FileAttributes.Encrypted;
        }

        /// <summary>
        /// Create file attributes based on hidden, system and readonly information
        /// </summary>
        /// <param name="hidden">value to set hidden attribute</param>
        /// <param name="systemfile">value to set systemfile attribute</param>
        /// <param name="readOnly">value to set readonly attribute</param>
        /// <returns>FileAttributes</returns>
        private FileAttributes CreateFileAttributes(bool hidden, bool compressed, bool systemfile, bool readOnly)
        {
            // The same rule applies as in CreateWin32FileAttributes: Normal is used only when no
            // other flag is requested.
            FileAttributes a = 0;

            // Flags are combined with OR, for example hidden plus read-only gives Hidden |
            // ReadOnly.
            if (hidden == false && compressed == false && systemfile == false && readOnly == false)
            {
                return System.IO.FileAttributes.Normal;
            }

            if (hidden) a |= System.IO.FileAttributes.Hidden;
            if (compressed) a |= System.IO.FileAttributes.Compressed;
            if (systemfile) a |= System.IO.FileAttributes.System;
            if (readOnly) a |= System.IO.FileAttributes.ReadOnly;

            return a;
        }

        /// <summary>
        /// Create file attributes based on hidden, system and readonly information
        /// </summary>
        /// <param name="hidden">value to set hidden attribute</param>
        /// <param name="systemfile">value to set systemfile attribute</param>
        /// <param name="readOnly">value to set readonly attribute</param>
        /// <returns>uint values</returns>
        private uint CreateWin32FileAttributes(bool hidden, bool systemfile, bool readOnly)
        {
            // Builds the word for SetFileAttributes from three flags; compressed and encrypted are
            // not among them. For example hidden plus system gives 0x02 | 0x04 = 0x06, and all
            // false gives the NORMAL value alone.
            uint a = 0;

            if (hidden == false && systemfile == false && readOnly == false)
            {
                return FILE_ATTRIBUTE_NORMAL;
            }

            if (hidden) a = FILE_ATTRIBUTE_HIDDEN;
            if (systemfile) a |= FILE_ATTRIBUTE_SYSTEM;
            if (readOnly) a |= FILE_ATTRIBUTE_READONLY;

            return a;
        }

        /// <summary>
        /// Get the filename of a full pathname
        /// </summary>
        /// <param name="filePath">filepath</param>
        /// <returns>filename</returns>
        private string GetFilename(string filePath)
        {
            // A backslash is searched first; the forward slash is used only when no backslash
            // exists. "C:\Music\a.mp3" gives "a.mp3", a string without a separator is returned
            // whole, and a trailing separator gives an empty string.
            int pos = filePath.LastIndexOf("\\");

            if (pos == -1)
                pos = filePath.LastIndexOf("/");
            if (pos == -1)
                return filePath;

            return filePath.Substring(pos + 1);
        }

        /// <summary>
        /// Get the path of a specified pathname
        /// </summary>
        /// <param name="filePath">filepath</param>
        /// <returns>path</returns>
        private string GetPath(string filePath)
        {
            // One trailing separator is removed first, so a folder path gives its parent:
            // "C:\Music\Rock\" gives "C:\Music". A result ending in ":" gets a backslash, so
            // "C:\Music" gives "C:\". A string without any separator, such as "C:", is returned
            // unchanged.
            filePath = SanitizePath(filePath);
            int pos = filePath.LastIndexOf(@"\");

            if (pos == -1)
                pos = filePath.LastIndexOf("/");
            if (pos == -1)
                return filePath;

            string path = filePath.Substring(0, pos);

            if (path.EndsWith(":"))
                path += @"\";

            return path;
        }

        private string GetFileExtension(string filename)
        {
            // Returns the text from the last dot, dot included: "archive.tar.gz" gives ".gz", and
            // a name without a dot gives an empty string.
            int pos = filename.LastIndexOf(".");

            if (pos == -1)
                return string.Empty;

            return filename.Substring(pos);
        }

        private string RemoveFileExtension(string filename)
        {
            // Returns the name before the last dot, for example "a.b.mp3" gives "a.b"; a name
            // without a dot is returned whole.
            int pos = filename.LastIndexOf(".");

            if (pos == -1)
                return filename;        // No extension to remove

            return filename.Substring(0, pos);
        }

        private void ReadDirectories(string path, bool subfolders, ArrayList extensions)
        {
            // Each extension is turned into a "*.ext" pattern: "mp3" and ".mp3" both give "*.mp3",
            // and "*.mp3" is kept as it is. The folder is searched once per extension, so lstFiles
            // ends up grouped by extension.
            string filter = string.Empty;

            foreach (string ext in extensions)
            {
                if (!ext.StartsWith("*"))
                {
                    if (!ext.StartsWith("."))
                    {
                        filter = "*." + ext;
                    }
                    else
                    {
                        filter = "*" + ext;
                    }
                }
                else
                {
                    filter = ext;
                }
                ReadDirectoriesWithFilter(path, subfolders, filter);
            }
        }

        private void ReadDirectoriesWithFilter(string path, bool subfolders, string filter)
        {
            // With subfolders the tree is walked by hand, and a folder that cannot be listed is
            // skipped without any message.
            if (subfolders)
            {
                String[] allEntries = null;
                try
                {
                    allEntries = Directory.GetFileSystemEntries(path);
                }
                catch { }
                if (allEntries != null)
                {
                    foreach (string entry in allEntries)
                    {
                        if (File.Exists(entry))
                        {
                            // Each entry's extension is turned into the "*.ext" form so it can be
                            // compared with the filter. For example, "song.mp3" gives "*.mp3", and
                            // a file with no extension gives "*", which matches no filter. The
                            // comparison ignores case, as the other branch and OnClick do.
                            string temp = "*" + GetFileExtension(GetFilename(entry));

                            if (temp.ToLower().Equals(filter.ToLower()))
                                lstFiles.Add(entry);
                        }
                        else
                        {
                            ReadDirectoriesWithFilter(entry, subfolders, filter);
                        }
                    }
                }
            }
            else
            {
                String[] allEntries = null;
                try
                {
                    // With no recursion, Directory.GetFiles applies the wildcard filter itself.
                    // On Windows its matching is case-insensitive, like the string comparison used
                    // in the recursive branch.
                    allEntries = Directory.GetFiles(path, filter);
                }
                catch { }
                if (allEntries != null)
                    foreach (string entry in allEntries)
                    {
                        lstFiles.Add(entry);
                    }
            }
        }

        /// <summary>
        /// Fetches the shared operation dialog, resets it, sets its type and shows it over this
        /// window with Show rather than DoModal, so the caller keeps running and updates it. The
        /// instance is kept in dlgOp for the helpers, and a later call replaces it.
        /// </summary>
        private void ShowDialogOperation(GUIDialogOperation.DialogType type)
        {
            dlgOp = (GUIDialogOperation)GUIWindowManager.GetWindow(Constants.WindowIDs.DIALOGOPERATION);
            dlgOp.Reset();
            dlgOp.Type = type;
            dlgOp.Show(winId);
        }

        /// <summary>
        /// A backslash is inserted unless the path already ends with a separator: "C:\" plus
        /// "a.txt" gives "C:\a.txt", and "C:\Music" gives "C:\Music\a.txt".
        /// </summary>
        private string CombinePathAndFilename(String path, String filename)
        {
            if (path.EndsWith(@"\") || path.EndsWith(@"/"))
            {
                return path + filename;
            }
            return path + @"\" + filename;

        }

        #region Getter/Setter

        /// <summary>
        /// Setting the path navigates this pane at once. The drive is taken as the first three
        /// characters, for example "D:\Films" gives "D:\"; the other pane is not refreshed.
        /// </summary>
        public string Path
        {
            get { return currentPath; }
            set
            {
                currentPath = value;
                currentDrive = currentPath.Substring(0, 3);
                LoadPath();
                FillListControl();
            }
        }

        /// <summary>
        /// Read by MoveDirectory to decide whether both panes are on the same drive.
        /// </summary>
        public string Drive
        {
            get { return currentDrive; }
        }

        public bool ShowExtensions
        {
            get { return showExtensions; }
            set { showExtensions = value; }
        }

        /// <summary>
        /// Read by Delete, DeleteDirectory and DeleteSingleFile. Overwriting during copy or move,
        /// and removing a source after a copy-based move, use the Recycle Bin regardless of this
        /// value.
        /// </summary>
        public bool DeleteFilesToTrashcan
        {
            get { return trashcan; }
            set { trashcan = value; }
        }

        /// <summary>
        /// This and the two filter properties below only store the value; it takes effect on the
        /// next FillListControl.
        /// </summary>
        public bool ShowAllFiles
        {
            get { return showAllFiles; }
            set { showAllFiles = value; }
        }

        public bool ShowSystemFiles
        {
            get { return showSystemFiles; }
            set { showSystemFiles = value; }
        }

        public bool ShowSystemDirs
        {
            get { return showSystemDirs; }
            set { showSystemDirs = value; }
        }

        /// <summary>
        /// Must be set on both panes, each pointing at the other, before Update() or any copy or
        /// move is used.
        /// </summary>
        public DrivesView SecondView
        {
            get { return secondView; }
            set { secondView = value; }
        }

        /// <summary>
        /// The setter publishes the state as "True" or "False" in the pane's SelectionMode skin
        /// property.
        /// </summary>
        public bool SelectionMode
        {
            get { return selectionMode; }
            set
            {
                selectionMode = value;
                SetFileExplorerProperty("SelectionMode", value.ToString());
            }
        }

        #endregion
    }
}
