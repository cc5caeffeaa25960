/*
 * End-to-end tests of the product management page that drive the running site over HTTP the way a
 * browser would. Each test starts from reseeded rows. PostBack scrapes the current page's fields
 * so the next post carries its hidden state and current selections, which lets a test chain a
 * search, a page-size change and a paging click. Ids and Row read the grid back out of the
 * returned HTML, and the tests compare the listed IDs in display order.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Each job of the page through the running site, signed in as the seeded admin.</summary>
public class ProductManageTests : IClassFixture<SiteFixture>
{
    /// <summary>
    /// ASP.NET reads this header as the Admin cookie with the subkeys Name and Pwd, which
    /// B_Admin.ChkPermissions looks up.
    /// </summary>
    private const string Admin = "Admin=Name=admin&Pwd=admin888";
    private const string Node1 = "ProductManage.aspx?NodeID=1";
    private readonly SiteFixture site;

    public ProductManageTests(SiteFixture site)
    {
        this.site = site;
        // xUnit builds a new instance for every test, so this seeding runs before each test even
        // though the site fixture is shared.
        site.Seed();
    }

    private HttpResponseMessage Send(HttpMethod method, string query, string cookie = Admin, Dictionary<string, string> form = null)
    {
        // Redirects are not followed, so BatchMove can see the 302 and its Location. Cookie
        // handling is off, so only the explicit header is sent.
        using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });
        var request = new HttpRequestMessage(method, site.BaseUrl + query);
        if (cookie != "") request.Headers.Add("Cookie", cookie);
        if (form != null) request.Content = new FormUrlEncodedContent(form);
        return client.Send(request);
    }

    private string Get(string query, string cookie = Admin)
    {
        return Send(HttpMethod.Get, query, cookie).Content.ReadAsStringAsync().Result;
    }

    /// <summary>Posts the page back as a browser would: its hidden and text fields, its selected options, then the given fields by control ID.</summary>
    private HttpResponseMessage PostBack(string page, params string[] idValuePairs)
    {
        var form = new Dictionary<string, string>();
        // Both optional value groups are named v, so the value is read whether it comes before or
        // after the name. A field with no value posts an empty string.
        foreach (Match m in Regex.Matches(page, "<input type=\"(?:hidden|text)\"(?: value=\"(?<v>[^\"]*)\")? name=\"([^\"]+)\"(?: id=\"[^\"]*\")?(?: value=\"(?<v>[^\"]*)\")?"))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups["v"].Value);
        // Only an option marked selected is taken. A select with none marked is left out of the
        // form.
        foreach (Match m in Regex.Matches(page, "<select name=\"([^\"]+)\"[^>]*>\\s*(?:<option value[^>]*>[^<]*</option>\\s*)*<option selected=\"selected\" value=\"([^\"]*)\""))
            form[m.Groups[1].Value] = m.Groups[2].Value;
        for (int i = 0; i < idValuePairs.Length; i += 2)
            form[idValuePairs[i].StartsWith("__") || idValuePairs[i] == "chkSel" ? idValuePairs[i] : "ctl00$Content$" + idValuePairs[i]] = idValuePairs[i + 1];
        // The action is HTML-decoded because an & in its query is written as &amp;.
        string action = WebUtility.HtmlDecode(Regex.Match(page, "<form method=\"post\" action=\"([^\"]*)\"").Groups[1].Value);
        return Send(HttpMethod.Post, action, Admin, form);
    }

    private string Post(string page, params string[] idValuePairs)
    {
        return PostBack(page, idValuePairs).Content.ReadAsStringAsync().Result;
    }

    /// <summary>The IDs of the grid's rows, as shown.</summary>
    private static string Ids(string page)
    {
        return string.Join(",", Regex.Matches(page, "name=\"chkSel\" value=\"(\\d+)\"").Select(m => m.Groups[1].Value));
    }

    private static string Row(string page, int id)
    {
        // The lazy .*? with Singleline stops at the first </tr>, so only that row's cells are
        // returned.
        return Regex.Match(page, "<tr>\\s*<td><input type=\"checkbox\" name=\"chkSel\" value=\"" + id + "\" />.*?</tr>", RegexOptions.Singleline).Value;
    }

    [Theory]
    [InlineData("")]
    [InlineData("Admin=Name=admin&Pwd=wrong")]
    [InlineData("Admin=Name=editor&Pwd=editor888")]
    public void Permission_RefusesAllButAnAdminWithStoreStyleAdd(string cookie)
    {
        // Each refused cookie gets just the refusal text. The admin listing afterwards still shows
        // product 1, so the delete did not run.
        Assert.Equal("没有权限进行此项操作", Get("ProductManage.aspx?menu=delete&NodeID=1&id=1", cookie).Trim());
        Assert.Equal("4,3,2,1", Ids(Get(Node1)));
    }

    [Theory]
    [InlineData("1", "4,3,2,1")]
    [InlineData("2", "3,1")]
    [InlineData("3", "2")]
    [InlineData("4", "1")]
    [InlineData("5", "3,2")]
    [InlineData("6", "2,1")]
    [InlineData("7", "2")]
    [InlineData("8", "2")]
    [InlineData("9", "2")]
    [InlineData("10", "3,1")]
    [InlineData("11", "3,2,1")]
    [InlineData("12", "3")]
    [InlineData("13", "3,1")]
    public void QuickFilter_ListsTheRowsOfItsRule(string value, string ids)
    {
        // Naming the quicksouch list in __EVENTTARGET posts it as that list's change event.
        Assert.Equal(ids, Ids(Post(Get(Node1), "__EVENTTARGET", "ctl00$Content$quicksouch", "quicksouch", value)));
    }

    [Theory]
    [InlineData("1", "Phone", "2,1")]
    [InlineData("2", "phone", "3,1")]
    [InlineData("3", "BC002", "2")]
    public void Search_FindsByTheChosenFieldWithinTheNode(string field, string key, string ids)
    {
        Assert.Equal(ids, Ids(Post(Get(Node1), "souchtable", field, "souchkey", key, "souchok", "搜索")));
    }

    [Fact]
    public void Paging_KeepsTheSearchUntilAQuickFilterIsPicked()
    {
        // The search stays in force across the page-size change and the paging click. Picking
        // quick filter 11 then replaces it, and the search box comes back with no value.
        string page = Post(Get(Node1), "souchkey", "Phone", "souchok", "搜索");
        page = Post(page, "Egv$txtPageSize", "1");
        Assert.Equal("2", Ids(page));
        page = Post(page, "__EVENTTARGET", "ctl00$Content$Egv", "__EVENTARGUMENT", "Page$2");
        Assert.Equal("1", Ids(page));
        page = Post(page, "__EVENTTARGET", "ctl00$Content$quicksouch", "quicksouch", "11");
        Assert.Equal("2", Ids(page));
        Assert.Contains("name=\"ctl00$Content$souchkey\" id=\"ctl00_Content_souchkey\" />", page);
    }

    [Fact]
    public void PageSize_TakesAWholeNumberAboveZeroAndKeepsTheSizeOtherwise()
    {
        string page = Post(Get(Node1), "Egv$txtPageSize", "2");
        Assert.Equal("4,3", Ids(page));
        foreach (string size in new[] { "abc", "0" })
        {
            // Both "abc" and "0" are refused, so the grid keeps two rows per page and the box
            // shows 2 again.
            page = Post(page, "Egv$txtPageSize", size);
            Assert.Equal("4,3", Ids(page));
            Assert.Contains("txtPageSize\" value=\"2\"", page);
        }
    }

    [Fact]
    public void DeleteLink_DeletesTheProductAndFailsOnAnUnknownOne()
    {
        string page = Get("ProductManage.aspx?menu=delete&NodeID=1&id=2");
        Assert.StartsWith("<script language='javascript'>alert('操作成功!');location.href='ProductManage.aspx?NodeID=1';</script>", page);
        Assert.Equal("4,3,1", Ids(page));
        // The same ID fails the second time because its row is already gone.
        Assert.Contains("alert('操作失败!')", Get("ProductManage.aspx?menu=delete&NodeID=1&id=2"));
    }

    [Fact]
    public void RowCommand_DeletesTheRowsProduct()
    {
        string page = Get(Node1);
        // Takes the __doPostBack target from row 3's link, where &#39; is the encoded quote.
        string target = Regex.Match(Row(page, 3), "__doPostBack\\(&#39;([^&]+)&#39;").Groups[1].Value;
        page = Post(page, "__EVENTTARGET", target);
        Assert.Contains("alert('操作成功!');", page);
        Assert.Equal("4,2,1", Ids(page));
    }

    [Fact]
    public void BatchButtons_ChangeOnlyTheTickedRows()
    {
        string page = Get(Node1);
        // A chkSel value of "1,3" stands for two ticked boxes, since ASP.NET joins same-named form
        // values with commas.
        Assert.Contains("alert('批量设为新品成功!')", Post(page, "chkSel", "1,3", "Button17", "设为新品"));
        // Filter 7 listed only product 2 before the change and now also lists 1 and 3, but not 4.
        Assert.Equal("3,2,1", Ids(Post(page, "__EVENTTARGET", "ctl00$Content$quicksouch", "quicksouch", "7")));
        // "1,x" fails as a whole because setproduct rejects any ID that is not a number before
        // changing a row.
        Assert.Contains("alert('批量删除失败!", Post(page, "chkSel", "1,x", "Button18", "批量删除"));
        Assert.Contains("alert('批量删除成功!')", Post(page, "chkSel", "1,2", "Button18", "批量删除"));
        Assert.Equal("4,3", Ids(Get(Node1)));
        Assert.Contains("alert('批量审核失败!请选择您要设置的数据')", Post(page, "Button24", "批量审核"));
    }

    [Fact]
    public void BatchMove_RedirectsWithTheTickedIds()
    {
        HttpResponseMessage response = PostBack(Get(Node1), "chkSel", "2,3", "Button23", "批量移动");
        Assert.Equal(HttpStatusCode.Found, response.StatusCode);
        Assert.EndsWith("ProductManage.aspx?id=2,3", response.Headers.Location.ToString());
    }

    [Fact]
    public void AddLinksAndBreadcrumb_ShowTheNodesModelsAndName()
    {
        string page = Get(Node1);
        Assert.Contains("&nbsp;|&nbsp;<a href=\"ProductAdd.aspx?ModelID=1&NodeID=1\">添加商品</a>&nbsp;|&nbsp;<a href=\"ProductAdd.aspx?ModelID=2&NodeID=1\">添加团购商品</a>", page);
        Assert.Contains("<li class='active'>店铺商品管理<span style='color:#f00;'>[数码]</span></li>", page);
    }

    [Fact]
    public void GridCells_ShowEachHelpersValue()
    {
        string page = Get(Node1);
        string row1 = Row(page, 1), row2 = Row(page, 2), row3 = Row(page, 3);
        Assert.Contains("<td><img src=/UploadFiles//phone.jpg width=60 height=45></td><td>Phone X</td><td>12.00</td><td><font color=blue>团购</font></td>"
            + "<td>&nbsp;&nbsp;<font color=red>热</font>&nbsp;&nbsp;</td><td><font color=blue>√</font></td><td><font color=blue>√</font></td>"
            + "<td><font color=red>5 [警]</font></td><td>zhang</td><td>张记小店</td><td><a href=\"StoreManage.aspx?id=7\">张记店铺</a></td>", row1);
        Assert.Contains("<td><img src=/UploadFiles/nopic.gif width=60 height=45></td><td>Phone Case</td><td>3.46</td><td><font color=red>竞拍</font></td>"
            + "<td><font color=blue>精</font>&nbsp;&nbsp;<font color=green>新</font></td><td><font color=red>×</font></td><td><font color=red>×</font></td>"
            + "<td>6</td><td>O'Neil</td><td>Neil Shop</td><td><a href=\"StoreManage.aspx?id=8\">O'Neil店铺</a></td>", row2);
        Assert.Contains("<td><img src=http://img.example/c.png width=60 height=45></td><td>Charger</td><td>12.5</td><td>销售</td>"
            + "<td>&nbsp;&nbsp;&nbsp;&nbsp;</td><td><font color=blue>√</font></td><td></td><td><font color=red>0 [警]</font></td>", row3);
    }
}
