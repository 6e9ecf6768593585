/*
 * Pass-through that creates a new IHtmlFace from BsnsFactory on every call and returns either HTML
 * or content for a menu item's face value, or model content for a given key.
 */
using System.Windows.Forms;
using Cost.Model;
using Cost.IDAL;
using Cost.Factory;
using Cost.Utility;

namespace Cost.BLL 
{
    public class HtmlFaceDo
    {
        public string GetHtml(MenuItemcfg mic)
        {
            IHtmlFace obj = BsnsFactory.CreateHtmlFace();
            return obj.GetHtml(mic.face);
        }
        public string GetHtmlContent(MenuItemcfg mic)
        {
            IHtmlFace obj = BsnsFactory.CreateHtmlFace();
            return obj.GetHtmlContent(mic.face);
        }
        public string GetModelHtmlContent(string key)
        {
            IHtmlFace obj = BsnsFactory.CreateHtmlFace();
            return obj.GetHtmlModelContent(key);
        }
    }
}
