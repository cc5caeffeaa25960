/*
 * Extends GridView with a page-size text box written after the grid. On a postback where the
 * posted size differs from PageSize, the raw text is handed to txtFunc, which must parse and apply
 * it.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Controls
{
    /// <summary>A GridView followed by a page-size box; a changed size is handed to txtFunc.</summary>
    public class ExGridView : GridView
    {
        public Action<string> txtFunc;

        private string SizeBoxName
        {
            // Render and OnLoad both use this name, so the posted box can be found again.
            get { return UniqueID + "$txtPageSize"; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string size = Page.Request.Form[SizeBoxName];
            if (Page.IsPostBack && size != null && size != PageSize.ToString())
                txtFunc(size);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.Write("每页 <input type=\"text\" name=\"" + SizeBoxName + "\" value=\"" + PageSize + "\" size=\"3\" /> 条");
        }
    }
}
