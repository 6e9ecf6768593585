/*
 * Grid controller that, on double-click, reads the key value from the clicked row at the column
 * given by idposition. It hands that key and the supplementary object list to the menu item's web
 * content control. It then shows that control with the item's info panel on the main form.
 * idposition should be set before any double-click, because it decides which column supplies the
 * key.
 */
using System;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using System.Windows.Forms;
using Cost.Model;
using System.Collections;
using Cost.Utility;

namespace Cost.BLL
{
    /// <summary>
    /// 双击表格行时显示该行记录的详细内容
    /// </summary>
    public class CellDbClickEvent : ControllerBase
    {
        /// <summary>
        /// Column index of the main table's key in each grid row; it stays 0 until assigned.
        /// </summary>
        private int  _idposition ;
        public int idposition
        {
            get
            {
                return _idposition;
            }
            set
            {
                _idposition = value;
            }
        }
        private MenuItemcfg _micfg =null; //菜单配置信息
        private Form _contentfrm = null;  //主窗体
        private SortedList _objhash = null; //补充内容对象列表
        public CellDbClickEvent( MenuItemcfg micfg,Form contentfrm,SortedList objhash)
        {
            _contentfrm = contentfrm;
            _micfg = micfg;
            _objhash = objhash;
        }

        public override void OnDoubleClick(CellContext sender, EventArgs e)
        {
            base.OnDoubleClick(sender, e);
            //取得当前活动行号
            int r=sender .CellRange .Start  .Row ;
            //得到当前grid 对象
            Grid myGrid = (Grid)(sender.Grid);
            ////取得当前活动行的指定列对应主表主键值
            object pkv = myGrid[r, idposition].Value;
            CostWebBrowser wb = (CostWebBrowser)ContentCtr.getWebContentCtl(_micfg, false);
            wb.Idobj = pkv;
            wb.objhash = _objhash;
            CostPanel cp = (CostPanel)ContentCtr.getInfoPanel(_micfg);
            UtilityContent.ShowBrowser(wb, cp, _contentfrm);
        }
    }
}
