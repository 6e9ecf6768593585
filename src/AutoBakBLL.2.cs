using System;
using System.Collections.Generic;
using System.Linq;
using Cost.Model;
using Cost.Model.Fctn;
using Cost.IDAL;
using System.IO;
using Cost.Utility;
using Cost.Factory;

namespace Cost.BLL
{
    public class AutoBakBLL
    {
       private string _lpx;
        /// <summary>
        /// 获取备份对象,检索备份本质条件，执行复制
        /// </summary>
        public void BackUp()
        {
            IAutoBak ia = BsnsFactory.CreateAutoBak();
            ProjectInfoBLL pb = new ProjectInfoBLL();
            ProjectInfo pi = pb.getPjInfo();
            AutoMatismBackUp ambu = ia.GetAmbu();
            if (!ambu.unlock) return;//开关控制
            if (!Directory.Exists(ambu.targetpath)) return;//如果目标路径任然不存在就终止备份
            string fpath = Path.Combine(ambu.targetpath, UtilityStore.getDbName()+"_"+ pi.pjif_uqid);//将对应的(路径与名称合并)
            if (!Directory.Exists(fpath))
            {
                Directory.CreateDirectory(fpath);//对应位置不存在对应文件夹，就创建                
            }
            //获取当前文件列表
            string[] oldfiles = Directory.GetFiles(fpath);//旧文件集合
            string[] newfiles = getSortList(oldfiles);//新文件集合
            int nowcount = oldfiles.Length;//文件数目
            // There are three cases based on how many files are in the folder compared with
            // maxcount. Under the limit, a backup is only added. At the limit, one file is
            // replaced. Over the limit, the surplus is trimmed first. Each case backs up only
            // while fewer than daybak backups exist for today.
            if (ambu.maxcount>nowcount)
            {
                if (alreadbackup(newfiles, ambu.daybak))//如果即将生成的文件集里包含指定日期
                {
                   UtilityFileOpt.BackUp(fpath);
                }
            }
            else if(ambu.maxcount==nowcount)
            {
                if (alreadbackup(newfiles, ambu.daybak))//如果即将生成的文件集里包含指定日期
                {
                    // After the ascending sort, index 0 is taken as the oldest backup, because
                    // names end in a date suffix.
                    File.Delete(Path.Combine(fpath, newfiles[0]+_lpx));//删除0,只要备份就必然删除数组位置为0的文件
                    UtilityFileOpt.BackUp(fpath);
                }
            }
            else
            {
                if (alreadbackup(newfiles, ambu.daybak))//如果即将生成的文件集里包含指定日期
                {
                    // Files from index 0 to startpos are removed, which is startpos + 1 files,
                    // leaving room for the new backup. For example, 7 files with maxcount 5 gives
                    // startpos 2: three are deleted, 4 remain, and the backup makes 5.
                    int startpos = nowcount - ambu.maxcount;//计算起始索引位置
                    for (int i = 0; i <= startpos ; i++)
                    {
                        File.Delete(Path.Combine(fpath, newfiles[i]+_lpx));//删除超过指定次数备份(由于允许手动备份不删除也是可行的)
                    }
                    UtilityFileOpt.BackUp(fpath);//进行备份
                }
            }
        }
        /// <summary>
        /// 加载当前已有备份配置
        /// </summary>
        /// <returns></returns>
        public AutoMatismBackUp getAmBu()
        {
            IAutoBak ia = BsnsFactory.CreateAutoBak();
            AutoMatismBackUp ambu = ia.GetAmbu();
            return ambu;
        }
        public void SaveSetting(bool unlock, int maxcount, int daybak, string filepath)
        {
            IAutoBak ia = BsnsFactory.CreateAutoBak();
            AutoMatismBackUp ambu = new AutoMatismBackUp();
            ambu.unlock = unlock;
            ambu.targetpath = filepath;
            ambu.maxcount = maxcount;
            ambu.daybak = daybak;
            ia.SaveAmbuSetting(ambu);//这里的ID不要进行压入，这里的模型不需要附加ATigUQid
        }
        private   bool alreadbackup(string[] newfiles,int count)
        {
            // Today's date in this format is compared with the start of the text after the last
            // "_" in each file name.
            string nnow = System.DateTime.Now.ToString("yy年MM月dd日");
            int lgth = newfiles.Length;
            int daycount = 0;
            for (int i = 0; i < lgth; i++)
            {
                 
                string temp =getFpx( newfiles[i]);
                temp = temp.Substring(0, nnow.Length);
                if(temp==nnow) daycount++;
            }
            // Returns true while today's backups number fewer than count, so a count of 0 never
            // allows a backup.
            if(daycount<count) return true;
            else return false;
        }
        //文件排序
        private string[] getSortList(string[] files)//该文件排序没有考虑到文件夹排序
        {
            int iLen=files.Length;
            List<string> lz = new List<string>();
            for(int i=0;i<iLen;i++)
            {
                lz.Add(files[i]);
            }
            lz.Sort();
            return lz.ToArray();//返回备份文件列表，直接从备份文件中获取时间
        }

        private string getFpx(string name)
        {
            name = Path.GetFileNameWithoutExtension(name);
            return name.Substring(name.LastIndexOf("_") + 1);
        }

    }
}
