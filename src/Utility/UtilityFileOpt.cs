using System;
using System.IO;

namespace Cost.Utility
{
    public static class UtilityFileOpt
    {
        /// <summary>A date and time text for file names, that sorts in time order.</summary>
        public static string burndatename()
        {
            return DateTime.Now.ToString("yy年MM月dd日HH时mm分ss秒fff");
        }

        /// <summary>Copies the project database into the folder, named after the database and the time.</summary>
        public static void BackUp(string targetDir)
        {
            string source = UtilityStore.ProjectDbFile;
            string target = Path.Combine(targetDir, UtilityStore.getDbName() + "_" + burndatename() + Path.GetExtension(source));
            Mono.Data.Sqlite.SqliteConnection.ClearAllPools(); // no pooled connection keeps the file open while it is copied
            File.Copy(source, target, true);
        }
    }
}
