<%@ Page Language="C#" MasterPageFile="~/Default.master" Inherits="manage_UserShopManage_ProductManage" Title="店铺商品管理" %>
<%@ Register TagPrefix="ZL" Namespace="Controls" Assembly="StoreAdmin" %>
<asp:Content ContentPlaceHolderID="Content" runat="server">
    <div>
        <a href="ProductManage.aspx?NodeID=<%=NodeID %>">商品列表</a><asp:Literal ID="lblAddContent" runat="server" />
    </div>
    <div>
        快速查找:
        <asp:DropDownList ID="quicksouch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="quicksouch_SelectedIndexChanged">
            <asp:ListItem Value="1">所有商品</asp:ListItem>
            <asp:ListItem Value="2">销售中的商品</asp:ListItem>
            <asp:ListItem Value="3">未销售的商品</asp:ListItem>
            <asp:ListItem Value="4">正常销售的商品</asp:ListItem>
            <asp:ListItem Value="5">特价商品</asp:ListItem>
            <asp:ListItem Value="6">已售出的商品</asp:ListItem>
            <asp:ListItem Value="7">新品</asp:ListItem>
            <asp:ListItem Value="8">精品</asp:ListItem>
            <asp:ListItem Value="9">预售商品</asp:ListItem>
            <asp:ListItem Value="10">库存报警的商品</asp:ListItem>
            <asp:ListItem Value="11">本栏目的商品</asp:ListItem>
            <asp:ListItem Value="12">已售完的商品</asp:ListItem>
            <asp:ListItem Value="13">批发商品</asp:ListItem>
        </asp:DropDownList>
        搜索:
        <asp:DropDownList ID="souchtable" runat="server">
            <asp:ListItem Value="1">商品名称</asp:ListItem>
            <asp:ListItem Value="2">商品简介</asp:ListItem>
            <asp:ListItem Value="3">条形码</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="souchkey" runat="server" />
        <asp:Button ID="souchok" runat="server" Text="搜索" OnClick="souchok_Click" />
    </div>
    <ZL:ExGridView ID="Egv" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20" EmptyDataText="无相关数据"
        OnPageIndexChanging="Egv_PageIndexChanging" OnRowCommand="Egv_RowCommand" OnRowDataBound="Egv_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="选择">
                <ItemTemplate><input type="checkbox" name="chkSel" value="<%#Eval("ID") %>" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="ID" HeaderText="ID" />
            <asp:TemplateField HeaderText="图片">
                <ItemTemplate><%#getproimg(Eval("Pic") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="ProductName" HeaderText="商品名称" />
            <asp:TemplateField HeaderText="价格">
                <ItemTemplate><%#formatcs(Eval("Price") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="类型">
                <ItemTemplate><%#formatnewstype(Eval("BuyType") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="属性">
                <ItemTemplate><%#forisbest(Eval("IsBest") + "") + forishot(Eval("IsHot") + "") + forisnew(Eval("IsNew") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="销售">
                <ItemTemplate><%#formattype(Eval("OnSale") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="审核">
                <ItemTemplate><%#formattype(Eval("IsAudit") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="库存">
                <ItemTemplate><%#Stockshow(Eval("ID") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="用户">
                <ItemTemplate><%#GetUsername(Eval("UserID") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="店铺">
                <ItemTemplate><%#GetUserStore(Eval("UserID") + "") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="店铺内容">
                <ItemTemplate><a href="StoreManage.aspx?id=<%#GetShopIDByInputer(GetUsername(Eval("UserID") + "")) %>"><%#GetShopNameByInputer(GetUsername(Eval("UserID") + "")) %></a></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="操作">
                <ItemTemplate>
                    <asp:LinkButton ID="lbDelete" runat="server" CommandName="edit1" CommandArgument='<%#Eval("ID") %>' OnClientClick="return confirm('确定删除此商品?');">快速删除</asp:LinkButton>
                    <a href="ProductManage.aspx?menu=delete&NodeID=<%#NodeID %>&id=<%#Eval("ID") %>" onclick="return confirm('确定删除此商品?');">删除</a>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </ZL:ExGridView>
    <div>
        <asp:Button ID="Button14" runat="server" Text="开始销售" OnClick="Button1_Click" />
        <asp:Button ID="Button15" runat="server" Text="设为热卖" OnClick="Button2_Click" />
        <asp:Button ID="Button16" runat="server" Text="设为精品" OnClick="Button6_Click" />
        <asp:Button ID="Button17" runat="server" Text="设为新品" OnClick="Button5_Click" />
        <asp:Button ID="Button18" runat="server" Text="批量删除" OnClick="Button3_Click" OnClientClick="return confirm('确定删除所选商品?');" />
        <asp:Button ID="Button19" runat="server" Text="停止销售" OnClick="Button4_Click" />
        <asp:Button ID="Button20" runat="server" Text="取消热卖" OnClick="Button7_Click" />
        <asp:Button ID="Button21" runat="server" Text="取消精品" OnClick="Button8_Click" />
        <asp:Button ID="Button22" runat="server" Text="取消新品" OnClick="Button9_Click" />
        <asp:Button ID="Button23" runat="server" Text="批量移动" OnClick="btnMove_Click" />
        <asp:Button ID="Button24" runat="server" Text="批量审核" OnClick="Button11_Click" />
        <asp:Button ID="Button25" runat="server" Text="取消审核" OnClick="Button12_Click" />
    </div>
</asp:Content>
