// Stand-in for MediaPortal, the host program that loads File Explorer. A whole media center is not
// rebuilt: these are the members the plugin and the example host call, kept plain. Windows are
// built from the skin's control list, printed as text, and the user's answers to dialogs are read
// from standard input (see the README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using MediaPortal.GUI.Library;

namespace MediaPortal.GUI.Library
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SkinControlAttribute : Attribute
    {
        public readonly int ID;

        public SkinControlAttribute(int id)
        {
            ID = id;
        }
    }

    public class Action
    {
        public enum ActionType
        {
            ACTION_MOVE_LEFT,
            ACTION_MOVE_RIGHT,
            ACTION_MOVE_UP,
            ACTION_MOVE_DOWN,
            ACTION_SELECT_ITEM,
            ACTION_PREVIOUS_MENU,
            ACTION_VK_W32_O
        }

        public ActionType wID;

        public Action(ActionType wID)
        {
            this.wID = wID;
        }
    }

    public class GUIMessage
    {
        public enum MessageType
        {
            GUI_MSG_CLICKED,
            GUI_MSG_ITEM_SELECT,
            GUI_MSG_WINDOW_INIT,
            GUI_MSG_WINDOW_DEINIT
        }

        public MessageType Message;
        public int SenderControlId;
        public int Param1;

        public GUIMessage(MessageType message, int senderControlId, int param1)
        {
            Message = message;
            SenderControlId = senderControlId;
            Param1 = param1;
        }
    }

    public class GUIListItem
    {
        public string Label;
        public string Label2;
        public string Path;
        public bool IsFolder;
        public bool IsRemote;          // marks a selected item
        public object MusicTag;

        public GUIListItem(string label)
        {
            Label = label;
        }
    }

    public class GUIControl
    {
        internal GUIWindow window;
        // onup, ondown, onleft, onright of the skin: the control that gets the focus
        internal Dictionary<Action.ActionType, int> navigation = new Dictionary<Action.ActionType, int>();

        public int GetID { get; internal set; }

        public bool Focus
        {
            get { return window.focusId == GetID; }
        }

        public virtual void OnAction(Action action)
        {
            int next;
            if (action.wID == Action.ActionType.ACTION_SELECT_ITEM)
                window.OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_CLICKED, GetID, (int)action.wID));
            else if (navigation.TryGetValue(action.wID, out next))
                window.focusId = next;
        }

        static T Get<T>(int windowId, int controlId) where T : GUIControl
        {
            return (T)GUIWindowManager.GetWindow(windowId).controls.First(c => c.GetID == controlId);
        }

        public static void ClearControl(int windowId, int controlId)
        {
            GUIListControl list = Get<GUIListControl>(windowId, controlId);
            list.Items.Clear();
            list.Selected = 0;
        }

        public static void AddListItemControl(int windowId, int controlId, GUIListItem item)
        {
            Get<GUIListControl>(windowId, controlId).Items.Add(item);
        }

        public static void SetControlLabel(int windowId, int controlId, string label)
        {
            Get<GUILabelControl>(windowId, controlId).Label = label;
        }

        public static GUIListItem GetSelectedListItem(int windowId, int controlId)
        {
            GUIListControl list = Get<GUIListControl>(windowId, controlId);
            return list.Selected < list.Items.Count ? list.Items[list.Selected] : null;
        }

        public static int GetItemCount(int windowId, int controlId)
        {
            return Get<GUIListControl>(windowId, controlId).Items.Count;
        }

        public static GUIListItem GetListItem(int windowId, int controlId, int index)
        {
            return Get<GUIListControl>(windowId, controlId).Items[index];
        }

        protected string Name(string type)
        {
            return type + " " + GetID + (Focus ? " (focus)" : "") + ":";
        }
    }

    public class GUILabelControl : GUIControl
    {
        public string Label = "";

        public override string ToString()
        {
            return Name("label") + " " + Label + "\n";
        }
    }

    public class GUIButtonControl : GUILabelControl
    {
        public override string ToString()
        {
            return Name("button") + " " + Label + "\n";
        }
    }

    public class GUIListControl : GUIControl
    {
        public List<GUIListItem> Items = new List<GUIListItem>();
        public int Selected;

        public override void OnAction(Action action)
        {
            int step = action.wID == Action.ActionType.ACTION_MOVE_UP ? -1 : action.wID == Action.ActionType.ACTION_MOVE_DOWN ? 1 : 0;
            if (step == 0)
            {
                base.OnAction(action);
                return;
            }
            Selected = Math.Max(0, Math.Min(Items.Count - 1, Selected + step));
            window.OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_ITEM_SELECT, GetID, 0));
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder(Name("list") + "\n");
            for (int i = 0; i < Items.Count; i++)
            {
                text.Append(i == Selected ? " >" : "  ").Append(Items[i].IsRemote ? "* " : "  ").Append(Items[i].Label);
                text.Append(Items[i].Label2 == null ? "" : "    " + Items[i].Label2).Append("\n");
            }
            return text.ToString();
        }
    }

    public class GUIWindow
    {
        public enum Window
        {
            WINDOW_HOME,
            WINDOW_SLIDESHOW,
            WINDOW_DIALOG_MENU,
            WINDOW_DIALOG_YES_NO,
            WINDOW_DIALOG_OK,
            WINDOW_DIALOG_NOTIFY,
            WINDOW_VIRTUAL_KEYBOARD
        }

        int id;
        internal int focusId = -1;
        internal List<GUIControl> controls = new List<GUIControl>();

        public virtual int GetID
        {
            get { return id; }
            set { id = value; }
        }

        public virtual bool Init()
        {
            return true;
        }

        /// <summary>
        /// Builds the skin's controls (by type and id, with their navigation and label) and binds
        /// the [SkinControlAttribute(id)] fields to them.
        /// </summary>
        public bool Load(string skinFile)
        {
            XElement skin = XElement.Load(skinFile);
            foreach (XElement c in skin.Element("controls").Elements("control"))
            {
                string type = (string)c.Element("type");
                GUIControl control = type == "button" ? new GUIButtonControl() : type == "listcontrol" ? (GUIControl)new GUIListControl() : new GUILabelControl();
                control.GetID = (int)c.Element("id");
                control.window = this;
                string[] directions = { "onleft", "onright", "onup", "ondown" };
                for (int i = 0; i < directions.Length; i++)
                    if (c.Element(directions[i]) != null)
                        control.navigation[(Action.ActionType)i] = (int)c.Element(directions[i]);
                controls.Add(control);
            }
            focusId = (int?)skin.Element("defaultcontrol") ?? -1;
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                SkinControlAttribute attribute = (SkinControlAttribute)Attribute.GetCustomAttribute(field, typeof(SkinControlAttribute));
                if (attribute != null)
                    field.SetValue(this, controls.First(c => c.GetID == attribute.ID));
            }
            return true;
        }

        public virtual void OnAction(Action action)
        {
            if (action.wID == Action.ActionType.ACTION_PREVIOUS_MENU)
                GUIWindowManager.ShowPreviousWindow();
            else if (controls.Any(c => c.Focus))
                controls.First(c => c.Focus).OnAction(action);
        }

        protected virtual void OnClicked(int controlId, GUIControl control, Action.ActionType actionType)
        {
        }

        public virtual bool OnMessage(GUIMessage message)
        {
            if (message.Message == GUIMessage.MessageType.GUI_MSG_WINDOW_INIT)
                OnPageLoad();
            else if (message.Message == GUIMessage.MessageType.GUI_MSG_WINDOW_DEINIT)
                OnPageDestroy(message.Param1);
            else if (message.Message == GUIMessage.MessageType.GUI_MSG_CLICKED)
                OnClicked(message.SenderControlId, controls.FirstOrDefault(c => c.GetID == message.SenderControlId), (Action.ActionType)message.Param1);
            return true;
        }

        protected virtual void OnPageLoad()
        {
        }

        protected virtual void OnPageDestroy(int newWindowId)
        {
        }

        public override string ToString()
        {
            return "[window " + GetID + "]\n" + string.Concat(controls.Select(c => c.ToString()).ToArray());
        }
    }

    public static class GUIWindowManager
    {
        static Dictionary<int, GUIWindow> windows = new Dictionary<int, GUIWindow>();
        static Stack<int> previous = new Stack<int>();
        static int routed = -1;
        static int active = -1;

        public static int ActiveWindow
        {
            get { return active; }
        }

        public static void Add(GUIWindow window)
        {
            windows[window.GetID] = window;
        }

        public static GUIWindow GetWindow(int windowId)
        {
            GUIWindow window;
            windows.TryGetValue(windowId, out window);
            return window;
        }

        public static void ActivateWindow(int windowId)
        {
            if (active != -1)
                previous.Push(active);
            Switch(windowId);
        }

        public static void ShowPreviousWindow()
        {
            if (previous.Count > 0)
                Switch(previous.Pop());
        }

        static void Switch(int windowId)
        {
            if (active != -1)
                windows[active].OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_WINDOW_DEINIT, 0, windowId));
            active = windowId;
            windows[active].OnMessage(new GUIMessage(GUIMessage.MessageType.GUI_MSG_WINDOW_INIT, 0, 0));
        }

        /// <summary>
        /// Shows a window over the active one without making it active, as a progress dialog.
        /// </summary>
        public static void RouteToWindow(int windowId)
        {
            routed = windowId;
        }

        public static void UnRoute()
        {
            routed = -1;
        }

        /// <summary>
        /// Draws one frame: here, prints the window shown over the active one, if any.
        /// </summary>
        public static void Process()
        {
            if (routed != -1)
                Console.Write(windows[routed]);
        }
    }

    public static class GUIPropertyManager
    {
        static Dictionary<string, string> properties = new Dictionary<string, string>();

        /// <summary>
        /// MediaPortal publishes the property so skin labels can show it. This stub only stores it,
        /// and nothing reads it back.
        /// </summary>
        public static void SetProperty(string name, string value)
        {
            properties[name] = value;
        }
    }

    public static class GUIGraphicsContext
    {
        public static string Skin;
    }

    public static class Log
    {
        /// <summary>
        /// MediaPortal writes this to its log file. This stub writes to standard error.
        /// </summary>
        public static void Error(string text)
        {
            Console.Error.WriteLine("ERROR " + text);
        }
    }
}

namespace MediaPortal.Dialogs
{
    /// <summary>
    /// A modal dialog: DoModal prints it and reads the user's answer, one line.
    /// </summary>
    public abstract class GUIDialogWindow : GUIWindow
    {
        /// <summary>
        /// MediaPortal's DoModal keeps the dialog up, processing input, until the user closes it.
        /// This stub prints the dialog once, takes one line of standard input as the whole answer,
        /// and ignores parentWindowId.
        /// </summary>
        public void DoModal(int parentWindowId)
        {
            Console.Write(this);
            OnAnswer(Console.ReadLine());
        }

        protected virtual void OnAnswer(string line)
        {
        }
    }

    public class GUIDialogOK : GUIDialogWindow
    {
        string heading;
        string[] lines = new string[4];

        public GUIDialogOK()
        {
            GetID = (int)Window.WINDOW_DIALOG_OK;
        }

        public virtual void Reset()
        {
            heading = "";
            lines = new string[4];
        }

        public void SetHeading(string text)
        {
            heading = text;
        }

        public void SetLine(int line, string text)
        {
            lines[line] = text;
        }

        public override string ToString()
        {
            return "[" + heading + "]\n" + string.Concat(lines.Where(l => l != null).Select(l => "  " + l + "\n").ToArray());
        }
    }

    public class GUIDialogNotify : GUIDialogOK
    {
        public GUIDialogNotify()
        {
            GetID = (int)Window.WINDOW_DIALOG_NOTIFY;
        }

        public void SetText(string text)
        {
            SetLine(1, text);
        }
    }

    public class GUIDialogYesNo : GUIDialogOK
    {
        bool defaultToYes;

        public GUIDialogYesNo()
        {
            GetID = (int)Window.WINDOW_DIALOG_YES_NO;
        }

        public bool IsConfirmed { get; private set; }

        public override void Reset()
        {
            base.Reset();
            defaultToYes = false;
        }

        public void SetDefaultToYes(bool yes)
        {
            defaultToYes = yes;
        }

        protected override void OnAnswer(string line)
        {
            IsConfirmed = line == "yes" || (line == "" && defaultToYes);
        }

        public override string ToString()
        {
            return base.ToString() + "  (yes/no, default " + (defaultToYes ? "yes" : "no") + ")\n";
        }
    }

    public class GUIDialogMenu : GUIDialogOK
    {
        List<string> entries = new List<string>();

        public GUIDialogMenu()
        {
            GetID = (int)Window.WINDOW_DIALOG_MENU;
        }

        public int SelectedLabel { get; private set; }

        public string SelectedLabelText
        {
            get { return SelectedLabel >= 0 ? entries[SelectedLabel] : string.Empty; }
        }

        public override void Reset()
        {
            base.Reset();
            entries.Clear();
            SelectedLabel = -1;
        }

        public void Add(string entry)
        {
            entries.Add(entry);
        }

        protected override void OnAnswer(string line)
        {
            int number;
            SelectedLabel = int.TryParse(line, out number) && number >= 1 && number <= entries.Count ? number - 1 : -1;
        }

        public override string ToString()
        {
            return base.ToString() + string.Concat(entries.Select((e, i) => "  " + (i + 1) + " " + e + "\n").ToArray());
        }
    }

    public class VirtualKeyboard : GUIDialogWindow
    {
        public string Text = "";

        public VirtualKeyboard()
        {
            GetID = (int)Window.WINDOW_VIRTUAL_KEYBOARD;
        }

        public bool IsConfirmed { get; private set; }

        public void Reset()
        {
            Text = "";
        }

        protected override void OnAnswer(string line)
        {
            IsConfirmed = line != null && line != "back";
            if (IsConfirmed && line != "")
                Text = line;
        }

        public override string ToString()
        {
            return "[Keyboard] " + Text + "\n";
        }
    }
}

namespace MediaPortal.GUI.Pictures
{
    public class GUISlideShow : GUIWindow
    {
        List<string> pictures = new List<string>();
        string selected;

        public GUISlideShow()
        {
            GetID = (int)Window.WINDOW_SLIDESHOW;
        }

        public int Count
        {
            get { return pictures.Count; }
        }

        public void Reset()
        {
            pictures.Clear();
        }

        /// <summary>
        /// A picture that can't be read is left out.
        /// </summary>
        public void Add(string file)
        {
            if (File.Exists(file))
                pictures.Add(file);
        }

        public void Select(string file)
        {
            selected = file;
        }

        public override string ToString()
        {
            return "[slideshow] " + selected + "\n";
        }
    }
}

namespace MediaPortal.Player
{
    public static class g_Player
    {
        /// <summary>
        /// MediaPortal's Play starts playback and reports whether it began. This stub plays nothing
        /// and returns true for any file, even one that does not exist.
        /// </summary>
        public static bool Play(string file)
        {
            Console.WriteLine("[player] playing " + file);
            return true;
        }

        /// <summary>
        /// This stub switches to no window and always returns true.
        /// </summary>
        public static bool ShowFullScreenWindow()
        {
            Console.WriteLine("[player] full screen");
            return true;
        }
    }
}

namespace MediaPortal.Playlists
{
    // File Explorer imports this namespace and calls nothing in it; the type only makes it exist.
    public class PlayList
    {
    }
}

namespace MediaPortal.Configuration
{
    public static class Config
    {
        public enum Dir
        {
            Config,
            Language
        }

        static Dictionary<Dir, string> folders = new Dictionary<Dir, string>();

        public static void SetFolder(Dir dir, string folder)
        {
            folders[dir] = folder;
        }

        public static string GetFile(Dir dir, string file)
        {
            return Path.Combine(folders[dir], file);
        }
    }
}

namespace MediaPortal.Profile
{
    /// <summary>
    /// A settings file in MediaPortal's profile format:
    /// &lt;profile&gt;&lt;section name="..."&gt;&lt;entry name="..."&gt;value&lt;/entry&gt;...
    /// </summary>
    public class Settings
    {
        XElement profile;

        public Settings(string fileName)
        {
            profile = File.Exists(fileName) ? XElement.Load(fileName) : new XElement("profile");
        }

        public string GetValueAsString(string section, string entry, string defaultValue)
        {
            XElement value = profile.Elements("section").Where(s => (string)s.Attribute("name") == section)
                .Elements("entry").FirstOrDefault(e => (string)e.Attribute("name") == entry);
            return value == null ? defaultValue : value.Value;
        }

        public bool GetValueAsBool(string section, string entry, bool defaultValue)
        {
            return GetValueAsString(section, entry, defaultValue ? "yes" : "no") == "yes";
        }
    }
}

namespace MediaPortal.Util
{
    public static class Utils
    {
        public static ArrayList AudioExtensions = new ArrayList { ".mp3", ".wav", ".wma", ".ogg", ".flac", ".m4a" };
        public static ArrayList VideoExtensions = new ArrayList { ".avi", ".mpg", ".mpeg", ".mkv", ".mp4", ".wmv", ".mov" };
        public static ArrayList PictureExtensions = new ArrayList { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        /// <summary>
        /// The Windows drive type number: 2 removable, 3 fixed, 4 network, 5 CD/DVD, 6 RAM disk.
        /// </summary>
        public static int getDriveType(string drive)
        {
            return (int)new DriveInfo(drive).DriveType;
        }

        public static void SetDefaultIcons(GUIListItem item)
        {
            // Icons are the renderer's, and the stand-in draws none.
        }

        public static string GetSize(float bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            int unit = 0;
            for (; bytes >= 1024 && unit < units.Length - 1; unit++)
                bytes /= 1024;
            return bytes.ToString(unit == 0 ? "0" : "0.0") + " " + units[unit];
        }
    }
}
