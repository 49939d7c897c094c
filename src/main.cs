/*
 * Runs a two-pane file browser window in which each list is driven by its own DrivesView. Key
 * presses, list clicks, menu-button clicks and selection changes are routed to whichever view owns
 * the sending control. On page load it builds both views, links each to the other, reads the
 * display and delete settings once from the XML config and copies them to the right view. It then
 * either restores the folders saved in static fields when the window was last left, or calls
 * Update on both views.
 */
using System;
using System.IO;
using MediaPortal.Configuration;
using MediaPortal.Player;
using MediaPortal.Playlists;
using MediaPortal.GUI.Library;
using Action = MediaPortal.GUI.Library.Action;

using Microsoft.Win32.SafeHandles;
using Cornerstone.Database;
namespace FileExplorer
{
	/// <summary>
	/// Values are separate bits, so flags can be OR-ed together, e.g. 1 | 2 = 3 sets both
	/// NOCONFIRMATION and NOPROGRESSUI for the shell's recycle bin calls.
	/// </summary>
	internal enum RecycleFlags : uint
	{
		SHERB_NOCONFIRMATION = 0x00000001,
		SHERB_NOPROGRESSUI = 0x00000002,
		SHERB_NOSOUND = 0x00000004
	}
	public struct Drive
	{
		public string Path;
		public string TypeDescription;
		public int Type;
	}

	public struct PathInfo
	{
		public string Name;
		public string Path;
		public string CreatedOn;
		public string LastChanged;
		public string LastRead;

		public bool ReadOnly;
		public bool Hidden;
		public bool SystemFile;
		public bool Encrypted;
		public bool Compressed;
	}

	/// <summary>
	/// Inside namespace FileExplorer an unqualified FileInfo resolves to this struct rather than
	/// System.IO.FileInfo, even though System.IO is imported.
	/// </summary>
	public struct FileInfo
	{
		public string Path;
		public string Name;
		public float SizeInByte;
		public float SizeInKB;
		public float SizeInMB;
		public float SizeInGB;
		public string LastChanged;
		public string CreatedOn;
		public string LastRead;

		public bool ReadOnly;
		public bool Hidden;
		public bool SystemFile;
		public bool Encrypted;
		public bool Compressed;
	}

	/// <summary>
	/// Both File and Path are value-type structs and so always exist; IsFile and IsPath are the
	/// flags that tell which of them to read.
	/// </summary>
	public struct Info
	{
		public bool IsFile;
		public bool IsPath;
		public FileInfo File;
		public PathInfo Path;
	}
	/// <summary>
	/// Members are numbered implicitly from 0 in declaration order, so inserting or reordering one
	/// renumbers every member after it.
	/// </summary>
	public enum LocalizedMessages
	{
		// default messages
		PluginName,
		SetupFormName,
		Description,
		valueName1,
		valueName2,
		valueName3,
		valueName4,
		valueName5,
		valueDescription1,
		valueDescription2,
		valueDescription3,
		valueDescription4,
		valueDescription5,
		Apply,
		Cancel,
		Exception,
		Unknown,
		Denied,
		// dialog messages
		Compress1,
		Compress2,
		Cantread1,
		Cantread2,
		CreateAudio,
		AddFile,
		Path,
		Compress,
		CompressFile,
		Copy,
		File,
		To,
		Decrypt,
		Delete,
		Encrypt,
		Hide,
		Move,
		SetReadOnly,
		RemoveReadOnly,
		Uncompress,
		Unhide,
		CreateVideo,
		AddAudio,
		ReadFile,
		AddVideo,
		// FileExplorer.xml messages
		MenuLeft,
		MenuRight,
		Folder,
		CD,
		HDD,
		RamDisk,
		Network,
		Removeable,
		// FileMenu.cs messages
		Menu,
		SelectDrive,
		Rename,
		CreateDir,
		Encrypt2,
		Compress3,
		HideUnhide,
		AddReadOnly,
		CreateAudioDir,
		CreateVideoDir,
		CreateAudioSel,
		CreateVideoSel,
		AddAudioSel,
		AddVideoSel,
		SelectAll,
		DisableSel,
		DisableSelMode,
		EnableSelMode,
		FilePreview,
		NoPreview,
		OpenText,
		// InfoMenu.cs
		Attributes,
		Hidden,
		ReadOnly,
		SystemFile,
		Compressed,
		Encrypted,
		None,
		Created,
		Accessed,
		Written,
		// Util.cs
		SystemDir,
		// OperationMenu.cs
		CopyFile,
		From,
		CopyDir,
		CopyingFile,
		TheFile,
		AlreadyExist,
		Overwrite,
		MoveFile,
		MoveDir,
		MovingFile,
		MovingDir,
		TheDir,
		DeleteDir,
		WantDelete,
		AfterDelete,
		DeleteFile,
		Error,
		CantRenameDir,
		CantRenameFile,
		NewFolder,
		CantCreateDir,
		EncryptDecrypt,
		ChangeEncrypt,
		AllSubdir,
		CurrentFolder,
		ChangeCompress,
		// SpecialMenu.cs
		HideUnhideSelect,
		HideSelect,
		UnhideSelect,
		ChangeHide,
		SetRemoveFlags,
		SetFlags,
		RemoveFlags,
		SetRemoveFlag,
		ChangeFlag,
		NewAudioPlaylist,
		IncludeAudioFiles,
		CurrentFolderSubdir,
		NoAudioFilesFound,
		NewVideoPlaylist,
		IncludeVideoFiles,
		NoVideoFilesFound,
		NoPlaylist,
		NoPlaylistDir,
		SelectPlaylist,
		DefaultFolderLeft,
		DefaultFolderRight,
		Browse,
		// recycle bin
		EmptyRecycleBin,
		Confirm,
		UnableToEmptyRecycleBin,
		BrowseNetwork,
	}

	public class FileExplorer : GUIWindow
	{
		/// <summary>
		/// Each attribute binds the field to the skin control with that id, so the fields only
		/// refer to controls after the skin file has been loaded.
		/// </summary>
		[SkinControlAttribute(11)]
		protected GUIButtonControl btnMenuLeft;
		[SkinControlAttribute(2)]
		protected GUIButtonControl btnMenuRight;
		[SkinControlAttribute(Constants.ControlIDs.LISTBOX_LEFT)]
		protected GUIListControl lstLeft;
		[SkinControlAttribute(Constants.ControlIDs.LISTBOX_RIGHT)]
		protected GUIListControl lstRight;

		/// <summary>
		/// These label ids are passed with the list ids to the DrivesView constructors in
		/// OnPageLoad; 6 and 9 go to the left pane, 7 and 10 to the right.
		/// </summary>
		private int lblLeftID = 6; // left label
		private int lblRightID = 7; // right label
		private int lblDirLeftID = 9; // left folder label
		private int lblDirRightID = 10; // right folder label

		/// <summary>
		/// Static so the folders outlive the views, which are rebuilt on every page load; both stay
		/// null until OnPageDestroy has run once.
		/// </summary>
		private static string pathLeft;
		private static string pathRight;
		private DrivesView viewLeft;
		private DrivesView viewRight;

		public FileExplorer()
		{
		}
		/// <summary>
		/// The getter always returns the fixed main window id, whatever was passed to the setter.
		/// </summary>
		public override int GetID // windows ID
		{
			get
			{
				return Constants.WindowIDs.MAIN;
			}
			set
			{
				base.GetID = value;
			}
		}
		public override bool Init()
		{
			// Returns the result of Load on the window's skin file, taken from the current skin
			// folder.
			return Load(GUIGraphicsContext.Skin + @"\File Explorer_main.xml");
		}
		public override void OnAction(Action action)
		{ // if the user pressed a button
			// Only this key opens a menu, and only for the list that has focus; with neither list
			// focused nothing opens, and base.OnAction runs in every case.
			if (action.wID == Action.ActionType.ACTION_VK_W32_O)
			{
				if (lstLeft.Focus)
				{ // open popup menu (active control is the left list)
					viewLeft.ShowMenu();
				}
				else if (lstRight.Focus)
				{ // open popup menu (active control is the right list)
					viewRight.ShowMenu();
				}
			}
			base.OnAction(action);
		}
		protected override void OnClicked(int controlId, GUIControl control, Action.ActionType actionType)
		{
			// The two checks are independent and need the select action; any other action on a
			// list, or any other control, just goes to the base handler.
			if (controlId == lstLeft.GetID && actionType == Action.ActionType.ACTION_SELECT_ITEM)
			{ // user pressed a button
				viewLeft.OnClick();
			}
			if (controlId == lstRight.GetID && actionType == Action.ActionType.ACTION_SELECT_ITEM)
			{ // user pressed a button
				viewRight.OnClick();
			}
			base.OnClicked(controlId, control, actionType);
		}
		public override bool OnMessage(GUIMessage message)
		{
			if (message.Message == GUIMessage.MessageType.GUI_MSG_CLICKED)
			{
				// The base handler runs first and its result is ignored; returning true marks
				// every click message as handled, whichever control sent it.
				base.OnMessage(message);
				if (btnMenuLeft.GetID == message.SenderControlId)
				{ // user presses the left menu button
					viewLeft.ShowMenu();
				}
				else if (btnMenuRight.GetID == message.SenderControlId)
				{ // user presses the right menu button
					viewRight.ShowMenu();
				}
				return true;
			}
			// Tells the owning view that its highlighted item changed, so per-selection display
			// can follow the cursor.
			if (message.Message == GUIMessage.MessageType.GUI_MSG_ITEM_SELECT)
			{
				base.OnMessage(message);
				if (lstLeft.GetID == message.SenderControlId)
				{
					viewLeft.OnSelectionChanged();
				}
				else if (lstRight.GetID == message.SenderControlId)
				{
					viewRight.OnSelectionChanged();
				}
				return true;
			}
			return base.OnMessage(message);
		}
		protected override void OnPageLoad()
		{
			GUIPropertyManager.SetProperty("#currentmodule", "File Explorer"); // set module for recently/last played plugin

			// localized buttons of the skin
			btnMenuLeft.Label = Constants.Skin.MENULEFT;
			btnMenuRight.Label = Constants.Skin.MENURIGHT;

			// New views on every page load mean any view state other than the path, such as
			// settings, must be set again below.
			viewLeft = new DrivesView(GetID, Constants.ControlIDs.LISTBOX_LEFT, lblLeftID, lblDirLeftID);
			viewRight = new DrivesView(GetID, Constants.ControlIDs.LISTBOX_RIGHT, lblRightID, lblDirRightID);

			// Each view holds the other as SecondView, so a view can reach the opposite pane.
			viewLeft.SecondView = viewRight;
			viewRight.SecondView = viewLeft;

			// read out the settings
			XmlConfig xmlConfig = new XmlConfig();

			// Setting i is read with valueNames[i] as key and valueStandards[i] as default, i from
			// 0 to 4, so both arrays must follow the same order.
			viewLeft.ShowExtensions = xmlConfig.ReadXmlConfig(Constants.XmlProfile.SECTION, Constants.XmlProfile.ENTRY, Constants.SetupForm.valueNames[0], Constants.SetupForm.valueStandards[0]);
			viewLeft.DeleteFilesToTrashcan = xmlConfig.ReadXmlConfig(Constants.XmlProfile.SECTION, Constants.XmlProfile.ENTRY, Constants.SetupForm.valueNames[1], Constants.SetupForm.valueStandards[1]);
			viewLeft.ShowAllFiles = xmlConfig.ReadXmlConfig(Constants.XmlProfile.SECTION, Constants.XmlProfile.ENTRY, Constants.SetupForm.valueNames[2], Constants.SetupForm.valueStandards[2]);
			viewLeft.ShowSystemFiles = xmlConfig.ReadXmlConfig(Constants.XmlProfile.SECTION, Constants.XmlProfile.ENTRY, Constants.SetupForm.valueNames[3], Constants.SetupForm.valueStandards[3]);
			viewLeft.ShowSystemDirs = xmlConfig.ReadXmlConfig(Constants.XmlProfile.SECTION, Constants.XmlProfile.ENTRY, Constants.SetupForm.valueNames[4], Constants.SetupForm.valueStandards[4]);

			// The right view takes the left view's values instead of reading the config a second
			// time, so both panes always share the same settings.
			viewRight.ShowExtensions = viewLeft.ShowExtensions;
			viewRight.DeleteFilesToTrashcan = viewLeft.DeleteFilesToTrashcan;
			viewRight.ShowAllFiles = viewLeft.ShowAllFiles;
			viewRight.ShowSystemFiles = viewLeft.ShowSystemFiles;
			viewRight.ShowSystemDirs = viewLeft.ShowSystemDirs;

			// pathLeft and pathRight are saved together, so a non-null pathLeft means both hold
			// the panes' last folders.
			if (pathLeft != null)
			{
				viewLeft.Path = pathLeft;
				viewRight.Path = pathRight;
			}
			else
			{
				viewLeft.Update();
				viewRight.Update();
			}		
		}
		protected override void OnPageDestroy(int new_WindowId)
		{
			// Saved here and read back in the next OnPageLoad, which lets a return to this window
			// reopen the same two folders.
			pathLeft = viewLeft.Path;
			pathRight = viewRight.Path;

			base.OnPageDestroy(new_WindowId);
		}
	}
}
