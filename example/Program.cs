// Example: does MediaPortal's part for the File Explorer plugin, through the stand-in in stubs/.
// It loads FileExplorer.dll as MediaPortal's plugin loader does, opens the File Explorer window
// and hands it the commands typed on standard input, one a line (see the README):
// up, down, left, right, ok, o (the pane's menu), back, open, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MediaPortal.Configuration;
using MediaPortal.Dialogs;
using MediaPortal.GUI.Library;
using MediaPortal.GUI.Pictures;
using Action = MediaPortal.GUI.Library.Action;

static class Program
{
    static readonly Dictionary<string, Action.ActionType> keys = new Dictionary<string, Action.ActionType>
    {
        { "left", Action.ActionType.ACTION_MOVE_LEFT },
        { "right", Action.ActionType.ACTION_MOVE_RIGHT },
        { "up", Action.ActionType.ACTION_MOVE_UP },
        { "down", Action.ActionType.ACTION_MOVE_DOWN },
        { "ok", Action.ActionType.ACTION_SELECT_ITEM },
        { "back", Action.ActionType.ACTION_PREVIOUS_MENU },
        { "o", Action.ActionType.ACTION_VK_W32_O },
    };

    static void Main(string[] args)
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        Config.SetFolder(Config.Dir.Config, args[0]);
        Config.SetFolder(Config.Dir.Language, Path.Combine(folder, "language"));
        GUIGraphicsContext.Skin = Path.Combine(folder, "skin");

        GUIWindowManager.Add(new GUIWindow());   // the home window
        foreach (GUIWindow dialog in new GUIWindow[] { new GUIDialogMenu(), new GUIDialogYesNo(), new GUIDialogOK(), new GUIDialogNotify(), new VirtualKeyboard(), new GUISlideShow() })
            GUIWindowManager.Add(dialog);

        // every window class of the plugin is created, loads its skin and is registered
        int explorer = -1;
        foreach (Type type in Assembly.LoadFrom(Path.Combine(folder, "FileExplorer.dll")).GetTypes())
        {
            if (!typeof(GUIWindow).IsAssignableFrom(type) || type.IsAbstract)
                continue;
            GUIWindow window = (GUIWindow)Activator.CreateInstance(type);
            window.Init();
            GUIWindowManager.Add(window);
            if (type.FullName == "FileExplorer.FileExplorer")
                explorer = window.GetID;
        }

        GUIWindowManager.ActivateWindow((int)GUIWindow.Window.WINDOW_HOME);
        string command = "open";
        do
        {
            try
            {
                if (command == "open")
                    GUIWindowManager.ActivateWindow(explorer);
                else if (keys.ContainsKey(command))
                    GUIWindowManager.GetWindow(GUIWindowManager.ActiveWindow).OnAction(new Action(keys[command]));
                else
                    Console.WriteLine("unknown command: " + command);
            }
            catch (Exception ex)
            {
                // as MediaPortal does: the error is logged and the host goes on
                Log.Error(ex.ToString());
            }
            Console.Write(GUIWindowManager.GetWindow(GUIWindowManager.ActiveWindow));
        }
        while ((command = Console.ReadLine()) != null && command != "quit");
    }
}
