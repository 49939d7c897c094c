// Stand-in for the MovingPictures plugin and its Cornerstone database: import paths that are
// committed are kept for the life of the program, and GetAllUserDefined returns them.
using System;
using System.Collections.Generic;
using Cornerstone.Database.Tables;

namespace Cornerstone.Database.Tables
{
    public class DatabaseTable
    {
        public virtual void Commit()
        {
        }
    }
}

namespace MediaPortal.Plugins.MovingPictures
{
    public static class MovingPicturesCore
    {
        public static readonly MovieImporter Importer = new MovieImporter();
    }

    public class MovieImporter
    {
        // The stand-in scans nothing, so stopping and restarting the scanner change nothing.
        public void Stop()
        {
        }

        public void RestartScanner()
        {
        }
    }
}

namespace MediaPortal.Plugins.MovingPictures.Database
{
    public class DBImportPath : DatabaseTable
    {
        static List<DBImportPath> committed = new List<DBImportPath>();

        public string FullPath;

        public static List<DBImportPath> GetAllUserDefined()
        {
            return new List<DBImportPath>(committed);
        }

        public static DBImportPath Get(string path)
        {
            DBImportPath importPath = committed.Find(p => p.FullPath == path);
            return importPath ?? new DBImportPath { FullPath = path };
        }

        public override void Commit()
        {
            if (!committed.Contains(this))
                committed.Add(this);
            Console.WriteLine("[MovingPictures] import path " + FullPath);
        }
    }
}
