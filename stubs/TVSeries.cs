// Stand-in for the MP-TVSeries plugin's database (WindowPlugins.GUITVSeries): import paths that
// are committed are kept for the life of the program, and GetAll returns them.
using System;
using System.Collections.Generic;

namespace WindowPlugins.GUITVSeries
{
    public class DBTable
    {
        Dictionary<string, object> fields = new Dictionary<string, object>();

        public object this[string field]
        {
            get { return fields[field]; }
            set { fields[field] = value; }
        }

        public virtual bool Commit()
        {
            return true;
        }
    }

    public class DBImportPath : DBTable
    {
        static List<DBImportPath> committed = new List<DBImportPath>();

        public static DBImportPath[] GetAll()
        {
            return committed.ToArray();
        }

        public override bool Commit()
        {
            if (!committed.Contains(this))
                committed.Add(this);
            Console.WriteLine("[MP-TVSeries] import path " + this["Path"]);
            return true;
        }
    }

    public static class DeviceManager
    {
        // The stand-in watches no folders, so there is no monitor to stop or start.
        public static void StopMonitor()
        {
        }

        public static void StartMonitor()
        {
        }
    }
}
