/*
 * Data access for the product-management pages. Lookups run a query through SqlHelper, pass values
 * as @p0, @p1 and so on, and map the first row, if there is one, onto a ZoomLa.Model object. Every
 * product listing in B_UserProduct goes through Sel, which limits rows to a node and sorts them
 * newest first. setproduct turns a batch code into one update or delete per ID. B_Admin reads the
 * Admin cookie of HttpContext.Current, so it can only run inside a web request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using ZoomLa.Model;

namespace ZoomLa.BLL
{
    public class B_Admin
    {
        /// <summary>True when the Admin cookie names an admin, with its stored password, whose permissions hold code.</summary>
        public bool ChkPermissions(string code)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies["Admin"];
            if (cookie == null) return false;
            DataRow row = SqlHelper.FirstRow("SELECT Permissions FROM ZL_Admin WHERE AdminName=@p0 AND AdminPwd=@p1", cookie["Name"], cookie["Pwd"]);
            // The permission list is split on commas and matched whole and with case, so with
            // Permissions "x,y" the code "y" passes, while "Y" or " y" does not. No matching name
            // and password row also gives false.
            return row != null && Array.IndexOf(row["Permissions"].ToString().Split(','), code) >= 0;
        }
    }

    public class B_User
    {
        public M_UserInfo GetUserByUserID(int id)
        {
            DataRow row = SqlHelper.FirstRow("SELECT UserName FROM ZL_User WHERE UserID=@p0", id);
            // A missing row and a NULL UserName both give a null UserName, since as string turns
            // DBNull into null. The caller gets an object either way, never null.
            return new M_UserInfo { UserName = row == null ? null : row["UserName"] as string };
        }
    }

    public class B_UserStoreTable
    {
        public M_StoreTable GetStoreTableByUserID(int userId)
        {
            DataRow row = SqlHelper.FirstRow("SELECT StoreName FROM ZL_UserStoreTable WHERE UserID=@p0", userId);
            return new M_StoreTable { StoreName = row == null ? null : row["StoreName"] as string };
        }
    }

    public class B_Node
    {
        public M_Node GetNodeXML(int nodeId)
        {
            DataRow row = SqlHelper.FirstRow("SELECT NodeName, ContentModel FROM ZL_Node WHERE NodeID=@p0", nodeId);
            if (row == null) return new M_Node();
            return new M_Node { NodeName = row["NodeName"] as string, ContentModel = row["ContentModel"] as string };
        }
    }

    public class B_Model
    {
        public M_ModelInfo GetModelById(int id)
        {
            DataRow row = SqlHelper.FirstRow("SELECT ItemName FROM ZL_Model WHERE ModelID=@p0", id);
            return new M_ModelInfo { ItemName = row == null ? null : row["ItemName"] as string };
        }
    }

    public class B_Content
    {
        /// <summary>The first content row that the where text selects, or null.</summary>
        public M_CommonData SelReturnModel(string where)
        {
            // The where text follows the table name directly, so it must carry its own keyword, as
            // in "WHERE GeneralID=5". Unlike the other lookups, this one returns null when no row
            // comes back.
            DataRow row = SqlHelper.FirstRow("SELECT GeneralID, Title FROM ZL_Content " + where);
            if (row == null) return null;
            return new M_CommonData { GeneralID = Convert.ToInt32(row["GeneralID"]), Title = row["Title"] as string };
        }
    }

    public class B_UserProduct
    {
        /// <summary>The products of a node (0: of every node) that the condition selects, newest first; @p1 is value.</summary>
        private DataTable Sel(int node, string condition, object value = null)
        {
            // Node 0 makes @p0=0 true, which drops the node limit. Node and value are always bound
            // as @p0 and @p1, so a condition without @p1 leaves value unused.
            return SqlHelper.ExecuteTable("SELECT * FROM ZL_UserProduct WHERE (@p0=0 OR NodeID=@p0) AND " + condition + " ORDER BY ID DESC", node, value);
        }

        public DataTable GetProductAll() { return Sel(0, "1=1"); }
        public DataTable GetUserProductAll(int node) { return Sel(node, "1=1"); }
        public DataTable ProductCategory(int node) { return Sel(node, "1=1"); }

        /// <summary>Rows whose field (1 name, 2 intro, 3 bar code, else name) contains the key.</summary>
        public DataTable ProductSearch(int field, string key, int node)
        {
            // Any code other than 2 or 3, including 1 and 0, searches ProductName. SQLite instr
            // gives the 1-based position of the key, or 0 when it is absent, so this is a
            // case-sensitive substring match.
            string column = field == 2 ? "Intro" : field == 3 ? "BarCode" : "ProductName";
            return Sel(node, "instr(" + column + ", @p1) > 0", key);
        }

        public DataTable ProductSalesare(int onSale, int node) { return Sel(node, "OnSale=@p1", onSale); }
        public DataTable ProductNotsale(int node) { return Sel(node, "OnSale=0"); }
        public DataTable Normalsales(int node) { return Sel(node, "OnSale=1 AND Special=0"); }
        public DataTable Special(int node) { return Sel(node, "Special=1"); }
        public DataTable ProductSold(int sold, int node) { return Sel(node, "Sold>@p1", sold); }
        public DataTable ProductNew(int n, int node) { return Sel(node, "IsNew=1"); }
        public DataTable ProductFine(int n, int node) { return Sel(node, "IsBest=1"); }
        public DataTable ProductPreset(int node) { return Sel(node, "Preset=1"); }
        public DataTable ProductAlarm(int node) { return Sel(node, "Stock<=StockDown"); }
        public DataTable Productsoldout(int stock, int node) { return Sel(node, "Stock<=@p1", stock); }
        public DataTable ProductWholesale(int node) { return Sel(node, "Wholesale=1"); }

        /// <summary>The product, or an empty one when no row has that ID.</summary>
        public M_UserProduct GetproductByid(int id)
        {
            DataRow row = SqlHelper.FirstRow("SELECT Stock, StockDown FROM ZL_UserProduct WHERE ID=@p0", id);
            if (row == null) return new M_UserProduct();
            return new M_UserProduct { Stock = Convert.ToInt32(row["Stock"]), StockDown = Convert.ToInt32(row["StockDown"]) };
        }

        public bool DeleteByID(int id, M_UserProduct product)
        {
            return SqlHelper.ExecuteNonQuery("DELETE FROM ZL_UserProduct WHERE ID=@p0", id) > 0;
        }

        /// <summary>
        /// Indexed by the batch code. Slot 0 is never read because codes start at 1, and slot 5 is
        /// null because code 5 deletes instead of setting a column.
        /// </summary>
        private static readonly string[] Settings = { null, "OnSale=1", "IsHot=1", "IsBest=1", "IsNew=1", null,
            "OnSale=0", "IsHot=0", "IsBest=0", "IsNew=0", "IsAudit=1", "IsAudit=0" };

        /// <summary>
        /// Applies a batch action to the products whose IDs are joined by commas: 1 on sale, 2 hot,
        /// 3 featured, 4 new, 5 delete, 6 off sale, 7 not hot, 8 not featured, 9 not new, 10
        /// approved, 11 not approved. An unknown code or an ID that is not a number changes nothing.
        /// </summary>
        public bool setproduct(int code, string ids)
        {
            if (code < 1 || code >= Settings.Length) return false;
            var idList = new List<int>();
            foreach (string s in ids.Split(','))
            {
                int id;
                // All IDs are parsed before any statement runs, so "1,x" or an empty ids string
                // returns false with nothing changed.
                if (!int.TryParse(s, out id)) return false;
                idList.Add(id);
            }
            // Code 4, for example, gives "UPDATE ZL_UserProduct SET IsNew=1 WHERE ID=@p0", which
            // runs once per ID.
            string sql = code == 5 ? "DELETE FROM ZL_UserProduct WHERE ID=@p0"
                : "UPDATE ZL_UserProduct SET " + Settings[code] + " WHERE ID=@p0";
            int changed = 0;
            foreach (int id in idList)
                changed += SqlHelper.ExecuteNonQuery(sql, id);
            // True when at least one row changed, so a mix of known and unknown IDs counts as
            // success. Each statement runs on its own connection, so a failure partway through
            // leaves the earlier IDs changed.
            return changed > 0;
        }
    }
}
