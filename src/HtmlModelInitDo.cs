/*
 * Attaches a click handler to the "btnshow" element of the browser's current document when
 * constructed, then on each click passes the "itemname" element's value to
 * UtilityFaceForm.btnRaise. Pages without "btnshow" get no handler.
 */
using System;
using System.Windows.Forms;

namespace Cost.BLL
{
    public class HtmlModelInitDo
    {
        private ModelImageBrowser _wbb;
        public HtmlModelInitDo(ModelImageBrowser wbb)
        {
            this._wbb = wbb;
            // Reads the document now, so the page must already be loaded.
            HtmlActionBtnInit();
        }

        private void HtmlActionBtnInit()
        {
            HtmlDocument htmlDoc = _wbb.Document;
            HtmlElement element = htmlDoc.All["btnshow"];
            if (element != null)
            {
                ActBtnInit(element);
            }
            
        }

        private void ActBtnInit(HtmlElement element)
        {
            element.AttachEventHandler("onclick", click_act);
        }
        private void click_act(object sender, EventArgs e)
        {
            // Looked up at click time so the currently typed text is read.
            HtmlElement ele = _wbb.Document.All["itemname"];
            string value=ele.GetAttribute("value");
            Utility.UtilityFaceForm.btnRaise(value);
        }
    }
}
