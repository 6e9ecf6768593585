/*
 * Runs automatic database backups under stored settings: a lock flag, a target folder, a total
 * file limit and a per-day limit. BackUp reads those settings and writes into a subfolder named
 * from the database name and the project's pjif_uqid. When the file limit is reached or exceeded,
 * it deletes the first files in sorted name order before adding one backup through UtilityFileOpt.
 * A backup is made only if fewer than the daily number of existing file names carry today's date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cost.IDAL;
using Cost.Factory;
using Cost.Model.Fctn;
using Cost.Utility;
using System.IO;

namespace Cost.BLL
{
    public class AutoBakBLL
    {
        private string _lpx;

        public void BackUp()
        {
            IAutoBak ibak = BsnsFactory.CreateAutoBak();
            ProjectInfoBLL proinfo = new ProjectInfoBLL();
            ProjectInfo pinfo = proinfo.getPjInfo();
            AutoMatismBackUp amBU = ibak.GetAmbu();//获取备份参数
            //如果没有解锁，不备份
            if (!amBU.unlock)
            {
               return;
            }

            //如果用户自己手动删掉用户备份目录了。
            if (!Directory.Exists(amBU.targetpath))
            {
                // The base folder is never created here; only the per-project subfolder below it
                // is.
                return;
            }
            string targetpath = Path.Combine(amBU.targetpath, UtilityStore.getDbName() + "_" + pinfo.pjif_uqid);
            if (!Directory.Exists(targetpath))
            {
                Directory.CreateDirectory(targetpath);
            }

            string[] files = Directory.GetFiles(targetpath);
            string[] newfiles = getSortList(files);
            int filecount = files.Length;
            // For example, with maxcount 5 and 3 files a backup is only added; with exactly 5
            // files one file is deleted first, so the total stays at 5.
            if (amBU.maxcount > filecount)
            {
                if (canBackUpToday(newfiles, amBU.daybak))
                {
                    UtilityFileOpt.BackUp(targetpath);
                }
            }
            else if(amBU.maxcount == filecount)
            {
                if (canBackUpToday(newfiles, amBU.daybak))
                {
                    File.Delete(Path.Combine(targetpath, newfiles[0]+_lpx));
                    UtilityFileOpt.BackUp(targetpath);
                }
            }
            else
            {
                if (canBackUpToday(newfiles, amBU.daybak))
                {
                    // With more files than the limit, filecount - maxcount + 1 files are removed
                    // from the front: 7 files with maxcount 5 gives i = 2, so three files are
                    // deleted, leaving 4, and the new backup makes 5.
                    for (int i = filecount - amBU.maxcount, j = 0; j <= i; j++)
                    {
                        File.Delete(Path.Combine(targetpath,newfiles[j]+_lpx));
                    }
                    UtilityFileOpt.BackUp(targetpath);
                }
            }
        }

        public AutoMatismBackUp getAmBu()
        {
            IAutoBak ibak = BsnsFactory.CreateAutoBak();
            AutoMatismBackUp amBU = ibak.GetAmbu();
            return amBU;
        }


        /// <summary>
        /// 自动备份设置
        /// </summary>
        /// <param name="unlock">是否锁住</param>
        /// <param name="maxcount">最多保存次数</param>
        public void SaveSetting(bool unlock,int maxcount,int daybak, string filepath)
        {
            IAutoBak ibak = BsnsFactory.CreateAutoBak();
            AutoMatismBackUp amBU = new AutoMatismBackUp();
            amBU.unlock = unlock;
            amBU.targetpath = filepath;
            amBU.maxcount = maxcount;
            amBU.daybak = daybak;
            ibak.SaveAmbuSetting(amBU);
        }


        /// <summary>
        /// Returns true when fewer than count of the files were made today, so another backup is
        /// allowed; with count 2 and two files from today it returns false. The date is compared
        /// with the leading characters of the text after the last underscore, so a suffix shorter
        /// than the date string makes Substring throw.
        /// </summary>
        private bool canBackUpToday(string[] newfiles, int count)
        {
            string nowdatestr = DateTime.Now.ToString("yy年MM月dd日");
            int totalfilecount = newfiles.Length;
            int onedaycount = 0;
            for (int i = 0; i < totalfilecount; i++)
            {
                string fpx = getFpx(newfiles[i]);
                fpx = fpx.Substring(0, nowdatestr.Length);
                if (fpx == nowdatestr)
                {
                    onedaycount++;
                }
            }
            if (onedaycount < count)
            {
                return true;
            }
            return false;
        }

        private string[] getSortList(string[] files)
        {
            int filesl = files.Length;

            List<string> listAge = new List<string>();
            for (int i = 0; i < filesl; i++)
            {
                listAge.Add(files[i]);
            }
            // Uses the default string ordering of the full paths; BackUp deletes files starting
            // from the front of this order.
            listAge.Sort();
            return listAge.ToArray();
        }

        private string getFpx(string name)
        {
            name = Path.GetFileNameWithoutExtension(name);
            // With no underscore, LastIndexOf returns -1, so the whole name without its extension
            // is returned.
            return name.Substring(name.LastIndexOf("_") + 1);
        }
    }
}
