/*
 * Runs an admin page that lists shop products for the node named in the query string, with quick
 * filters, keyword search, paging and batch actions on checked rows. Page_Load checks a
 * permission, reads NodeID and type, and handles a one-shot menu=delete request. On first load it
 * binds the grid and builds "add" links from the node's content model list. DataBind is the one
 * place that chooses the data source, and every paging, page-size and row-command event rebinds
 * through it with the current search key. The batch buttons post the checked IDs and a numeric
 * action code to setproduct, then reload the page through an alert script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ZoomLa.Common;
using ZoomLa.BLL;
using ZoomLa.Model;
using ZoomLa.Components;

public class manage_UserShopManage_ProductManage : CustomerPageAction
{
    protected Literal lblAddContent;
    protected DropDownList quicksouch;
    protected DropDownList souchtable;
    protected TextBox souchkey;
    protected Button souchok;
    protected Controls.ExGridView Egv;
    protected Button Button14;
    protected Button Button15;
    protected Button Button16;
    protected Button Button17;
    protected Button Button18;
    protected Button Button19;
    protected Button Button20;
    protected Button Button21;
    protected Button Button22;
    protected Button Button23;
    protected Button Button24;
    protected Button Button25;

    B_User buser = new B_User();
    B_UserProduct bll = new B_UserProduct();
    B_Node bNode = new B_Node();
    B_Model bmode = new B_Model();
    B_UserStoreTable ustbll = new B_UserStoreTable();
    B_Content bcontent = new B_Content();
    //所选栏目ID
    protected int NodeID;
    protected string flag;//0为供应商，1为商城
    protected int tempnodeid;//商城所有类别ID

    /// <summary>
    /// The cast throws InvalidCastException if the profile on the context is not a DefaultProfile.
    /// </summary>
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Assigned on every request, postbacks included, so the grid has the page-size handler
        // when its events run later in the page cycle.
        Egv.txtFunc = txtPageFunc;
        B_Admin badmin = new B_Admin();
        if (!badmin.ChkPermissions("StoreStyleAdd"))
        {
            function.WriteErrMsg("没有权限进行此项操作");
        }
        // tempnodeid and NodeID are both parsed from the same NodeID query value.
        tempnodeid = DataConverter.CLng(Request.QueryString["NodeID"]);
        NodeID = DataConverter.CLng(Request.QueryString["NodeID"]);
        flag = string.IsNullOrEmpty(Request.QueryString["type"]) ? "" : Request.QueryString["type"];
        this.ViewState["NodeID"] = NodeID.ToString();
        this.ViewState["flag"] = flag;
        M_Node node = bNode.GetNodeXML(NodeID);
        string[] modelarr = null;
        // ContentModel is a comma-separated list of model IDs, so "3,5" yields two add links. When
        // it is null, modelarr stays null and no links are built.
        if (node.ContentModel != null)
            modelarr = node.ContentModel.Split(',');
        string strAdd = "";

        string menu = Request.QueryString["menu"];
        switch (menu)
        {
            // The id comes from the query string, and the product is loaded before the delete so
            // it can be passed along with the id.
            case "delete":
                string result = "";
                int id = DataConverter.CLng(Request.QueryString["id"]);
                bool success = bll.DeleteByID(id, bll.GetproductByid(id));

                if (success == true)
                    result = "操作成功!";
                else
                    result = "操作失败!";
                // The script navigates back without the menu parameter, so a browser refresh of
                // the target page does not repeat the delete.
                Response.Write("<script language='javascript'>alert('" + result + "');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
                break;
        }
        // On postback the grid and the add links are not rebuilt here; they keep their state from
        // the previous request.
        if (!Page.IsPostBack)
        {
            DataBind();
            if (modelarr != null)
            {
                for (int i = 0; i < modelarr.Length; i++)
                {
                    // For modelarr {"3","5"}, two links are appended, each prefixed with the
                    // separator and labelled from that model's ItemName.
                    strAdd += "&nbsp;|&nbsp;" + "<a href=\"ProductAdd.aspx?ModelID=" + modelarr[i] + "&NodeID=" + NodeID + "\">添加" + bmode.GetModelById(DataConverter.CLng(modelarr[i])).ItemName + "</a>";
                }
                lblAddContent.Text = strAdd;
            }
        }
        string nodename = "";
        // The node name appears in red brackets in the breadcrumb only when the node has one.
        if (!string.IsNullOrEmpty(node.NodeName))
        {
            nodename = "<span style='color:#f00;'>[" + node.NodeName + "]</span>";
        }
        Call.SetBreadCrumb(Master, "<li><a href='" + customPath2 + "I/Main.aspx'>工作台</a></li>"
                   + "<li><a href='../Shop/ProductManage.aspx'>商城管理</a></li><li><a href='StoreManage.aspx'>店铺管理</a></li><li class='active'>店铺商品管理"
                  + nodename + "</li>" + Call.GetHelp(90));
    }


    #region 绑定
    /// <summary>
    /// Calls to DataBind() with no argument in this class resolve to this method with an empty key,
    /// not to Control.DataBind. C# prefers an applicable method declared in the more derived type.
    /// </summary>
    public void DataBind(string key = "")
    {
        DataTable odt = bll.GetProductAll();
        if (!string.IsNullOrEmpty(key))
        {
            // A non-empty key always takes precedence over the quick filter. souchtable must hold
            // a numeric value, because Convert.ToInt32 throws FormatException otherwise.
            odt = bll.ProductSearch(Convert.ToInt32(souchtable.SelectedValue), key, NodeID);
        }
        else
        {
            // The quicksouch values 1 to 13 each map to one query, and any other value falls to
            // GetUserProductAll. Only case 1 ignores NodeID.
            switch (Convert.ToInt32(quicksouch.SelectedValue))
            {
                case 1:
                    odt = bll.GetProductAll();
                    break;
                case 2:
                    odt = bll.ProductSalesare(1, NodeID);
                    break;
                case 3:
                    odt = bll.ProductNotsale(NodeID);
                    break;
                case 4:
                    odt = bll.Normalsales(NodeID);
                    break;
                case 5:
                    odt = bll.Special(NodeID);
                    break;
                case 6:
                    odt = bll.ProductSold(0, NodeID);
                    break;
                case 7:
                    odt = bll.ProductNew(0, NodeID);
                    break;
                case 8:
                    odt = bll.ProductFine(0, NodeID);
                    break;
                case 9:
                    odt = bll.ProductPreset(NodeID);
                    break;
                case 10:
                    odt = bll.ProductAlarm(NodeID);
                    break;
                case 11:
                    odt = bll.ProductCategory(NodeID);
                    break;
                case 12:
                    odt = bll.Productsoldout(0, NodeID);
                    break;
                case 13:
                    odt = bll.ProductWholesale(NodeID);
                    break;
                default:
                    odt = bll.GetUserProductAll(NodeID);
                    break;
            }
        }
        Egv.DataSource = odt;
        Egv.DataBind();
    }

    #endregion
    /// <summary>
    /// A non-numeric or non-positive size keeps the current PageSize, so "abc" or "0" change
    /// nothing and "20" sets 20. The page index is reset to 0 so it cannot point past the new last
    /// page.
    /// </summary>
    protected void txtPageFunc(string size)
    {
        int sizenum;
        if (!int.TryParse(size, out sizenum)) { sizenum = Egv.PageSize; }
        else if (sizenum < 1) { sizenum = Egv.PageSize; }
        Egv.PageSize = sizenum;
        Egv.PageIndex = 0;
        // Binding with the key in souchkey keeps a search.
        DataBind(souchkey.Text.Trim());
    }
    /// <summary>
    /// Paging rebinds with the search key as well, so a searched list shows its own rows on the
    /// next page.
    /// </summary>
    protected void Egv_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        Egv.PageIndex = e.NewPageIndex;
        DataBind(souchkey.Text.Trim());
    }
    protected void Egv_RowDataBound(object sender, GridViewRowEventArgs e)
    {

    }

    /// <summary>
    /// Every command, including names not handled below, ends with a rebind that keeps the current
    /// search key.
    /// </summary>
    protected void Egv_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        switch (e.CommandName.ToLower())
        {
            // The "edit1" command deletes the product whose ID is in CommandArgument. The local
            // flag hides the class field of the same name inside this case.
            case "edit1":
                int id = Convert.ToInt32(e.CommandArgument.ToString());
                bool flag = bll.DeleteByID(id, bll.GetproductByid(id));
                if (flag == true)
                    Page.ClientScript.RegisterStartupScript(GetType(), "", "alert('操作成功!');", true);
                else

                    Page.ClientScript.RegisterStartupScript(GetType(), "", "alert('操作失败!');", true);
                break;

        }
        DataBind(souchkey.Text.Trim());
    }

    /// <summary>
    /// "1" gives a blue check mark, "0" a red cross, and any other value an empty string.
    /// </summary>
    public string formattype(string type)
    {
        string value = "";
        int n = DataConverter.CLng(type);
        if (n == 1)
        {
            value = "<font color=blue>√</font>";
        }
        else if (n == 0)
        {
            value = "<font color=red>×</font>";
        }
        return value;
    }
    protected string GetUsername(string userid)
    {
        // int.Parse throws on a null or non-numeric userid.
        return buser.GetUserByUserID(int.Parse(userid)).UserName;
    }
    protected string GetUserStore(string userid)
    {
        return ustbll.GetStoreTableByUserID(int.Parse(userid)).StoreName;
    }
    /// <summary>
    /// Doubling single quotes keeps the name inside the quoted SQL literal, so a'b becomes a''b. A
    /// null inputer becomes an empty string. The lookup runs twice: once to test for a match, once
    /// to read Title. Only content whose table name contains ZL_Store_ counts, and "" is returned
    /// when none matches.
    /// </summary>
    protected string GetShopNameByInputer(string inputer)
    {
        string[] arr = { inputer };
        SafeSC.CheckDataEx(arr);
        string safeInputer = (inputer ?? "").Replace("'", "''");
        if (bcontent.SelReturnModel("where Inputer='" + safeInputer + "' And tablename like '%ZL_Store_%'") != null)
        {
            return bcontent.SelReturnModel("where Inputer='" + safeInputer + "' And tablename like '%ZL_Store_%'").Title;
        }
        return "";
    }
    /// <summary>
    /// Same lookup as GetShopNameByInputer, but it returns GeneralID and 0 when nothing matches.
    /// </summary>
    protected int GetShopIDByInputer(string inputer)
    {
        string[] arr = { inputer };
        SafeSC.CheckDataEx(arr);
        string safeInputer = (inputer ?? "").Replace("'", "''");
        if (bcontent.SelReturnModel("where Inputer='" + safeInputer + "' And tablename like '%ZL_Store_%'") != null)
        {
            return bcontent.SelReturnModel("where Inputer='" + safeInputer + "' And tablename like '%ZL_Store_%'").GeneralID;
        }
        return 0;
    }
    //库存量
    public string Stockshow(string id)
    {
        // Stock at or below StockDown is flagged. With Stock 5 and StockDown 5 the cell shows red
        // "5 [警]", and with Stock 6 it shows plain "6".
        string value = "";
        int n = DataConverter.CLng(id);
        M_UserProduct proinfo = bll.GetproductByid(n);
        if (proinfo.Stock <= proinfo.StockDown)
        {
            value = "<font color=red>" + proinfo.Stock.ToString() + " [警]</font>";
        }
        else
        {
            value = proinfo.Stock.ToString();
        }
        return value;
    }

    public string formatnewstype(string type)
    {
        string value = "";
        // The switch tests the raw string, so "01" or " 1" fall to the default label of 销售.
        switch (type)
        {
            case "1":
                value = "<font color=blue>团购</font>";
                break;
            case "2":
                value = "<font color=red>竞拍</font>";
                break;
            default:
                value = "销售";
                break;
        }
        return value;

    }
    /// <summary>
    /// Rounds to two decimals and pads with ".00" only when the text has no dot. So "12" gives
    /// "12.00" and "3.14159" gives "3.14", but "12.5" stays "12.5".
    /// </summary>
    public string formatcs(string money)
    {
        string strrn;
        double v1 = DataConverter.CDouble(money);
        strrn = Math.Round(v1, 2).ToString();
        if (strrn.IndexOf(".") == -1)
        {
            strrn += ".00";
        }
        return strrn;
    }
    /// <summary>
    /// "1" gives the coloured mark and "0" gives two non-breaking spaces that hold the column
    /// width. Any other value gives an empty string. forishot and forisbest follow the same rule.
    /// </summary>
    public string forisnew(string type)
    {
        string value = "";
        int n = DataConverter.CLng(type);
        if (n == 1)
        {
            value = "<font color=green>新</font>";
        }
        else if (n == 0)
        {
            value = "&nbsp;&nbsp;";
        }
        return value;
    }
    public string forishot(string type)
    {
        string value = "";
        int n = DataConverter.CLng(type);
        if (n == 1)
        {
            value = "<font color=red>热</font>";
        }
        else if (n == 0)
        {
            value = "&nbsp;&nbsp;";
        }
        return value;
    }
    public string forisbest(string type)
    {
        string value = "";
        int n = DataConverter.CLng(type);
        if (n == 1)
        {
            value = "<font color=blue>精</font>";
        }
        else if (n == 0)
        {
            value = "&nbsp;&nbsp;";
        }
        return value;
    }
    /// <summary>
    /// The path is lowercased first, so the emitted src is lowercase too. Only paths containing
    /// .gif, .jpg or .png are shown; anything else, and empty input, get the placeholder.
    /// </summary>
    public string getproimg(string type)
    {
        string value = "";
        if (!string.IsNullOrEmpty(type))
        {
            type = type.ToLower();
        }
        if (!string.IsNullOrEmpty(type))
        {
            if (type.IndexOf(".gif") > -1 || type.IndexOf(".jpg") > -1 || type.IndexOf(".png") > -1)
            {
                // With UploadDir "/up", uploaddir is "up/". So "up/a.jpg" is used as given and
                // "a.jpg" becomes "/up/a.jpg".
                string uploaddir = SiteConfig.SiteOption.UploadDir.Replace("/", "") + "/";
                if (type.StartsWith("http://", true
                    , System.Globalization.CultureInfo.CurrentCulture)
                    || type.StartsWith("/", true
                    , System.Globalization.CultureInfo.CurrentCulture)
                    || type.StartsWith(uploaddir, true
                    , System.Globalization.CultureInfo.CurrentCulture))
                {
                    value = "<img src=" + type + " width=60 height=45>";
                }
                else
                {
                    value = "<img src=" + SiteConfig.SiteOption.UploadDir + "/" + type + " width=60 height=45>";
                }
            }
            else
            {
                value = "<img src=/UploadFiles/nopic.gif width=60 height=45>";
            }
        }
        else
        {
            value = "<img src=/UploadFiles/nopic.gif width=60 height=45>";
        }
        return value;
    }

    /// <summary>
    /// 通用搜索事件
    /// </summary>
    protected void souchok_Click(object sender, EventArgs e)
    {
        // An empty or blank key makes DataBind fall back to the quick filter selection.
        string key = souchkey.Text.Trim();

        DataBind(key);
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The && short-circuit means setproduct runs only when something is checked. An empty
        // selection shows the failure message. Every batch handler below follows this pattern,
        // differing only in the action code and message.
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(1, idlist) == true)
        {
            // Response.Write adds the script to the output and the page still renders. The alert
            // then reloads the list for the same node.
            Response.Write("<script language=javascript>alert('批量设置为开始销售成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量设置为开始销售失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(2, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量设置为热卖成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量设置为热卖失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    //批量设为精品
    protected void Button6_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(3, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量设为精品成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量设为精品失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    //批量设为新品
    protected void Button5_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(4, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量设为新品成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量设为新品失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    //批量设置删除
    protected void Button3_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();

        // Action code 5 goes with the batch delete message; the code is interpreted inside
        // setproduct.
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(5, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量删除成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量删除失败!请选择您要删除的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    protected void Button4_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(6, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量停止销售成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量停止销售失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    //批量取消热卖
    protected void Button7_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(7, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量取消热卖成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量取消热卖失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    //批量取消精品
    protected void Button8_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(8, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量取消精品成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量取消精品失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    //批量取消新品
    protected void Button9_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(9, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量取消新品成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量取消新品失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    /// <summary>
    /// Redirects with the checked ID list in the id parameter and without NodeID. Nothing happens
    /// when no row is checked.
    /// </summary>
    protected void btnMove_Click(object sender, EventArgs e)
    {
        string strIDArr = GetChecked();
        if (!string.IsNullOrEmpty(strIDArr))
        {
            Response.Redirect("ProductManage.aspx?id=" + strIDArr);
        }
    }
    //批量审核
    protected void Button11_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(10, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量审核成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量审核失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    //批量取消审核
    protected void Button12_Click(object sender, EventArgs e)
    {
        string idlist = GetChecked();
        if (!string.IsNullOrEmpty(idlist) && bll.setproduct(11, idlist) == true)
        {
            Response.Write("<script language=javascript>alert('批量取消审核成功!');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
        else
        {
            Response.Write("<script language=javascript>alert('批量取消审核失败!请选择您要设置的数据');location.href='ProductManage.aspx?NodeID=" + NodeID + "';</script>");
        }
    }
    protected void quicksouch_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Clearing the search box makes later paging and row-command rebinds use the new filter
        // instead of the old key.
        souchkey.Text = "";
        DataBind();
    }

    /// <summary>
    /// Checkboxes sharing the name chkSel post together, and the form collection joins their values
    /// with commas, for example "4,9,12". Returns null when none are checked.
    /// </summary>
    private string GetChecked()
    {
        if (!string.IsNullOrEmpty(Request.Form["chkSel"]))
        {
            return Request.Form["chkSel"];
        }
        return null;
    }
}
