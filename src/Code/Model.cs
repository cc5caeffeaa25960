/*
 * Plain holders for the columns the ZoomLa.BLL lookups read. A lookup that returns an empty object
 * for a missing row leaves its properties at null or 0.
 */
namespace ZoomLa.Model
{
    public class M_Node
    {
        public string NodeName { get; set; }
        /// <summary>Content model IDs joined by commas.</summary>
        public string ContentModel { get; set; }
    }

    public class M_UserProduct
    {
        public int Stock { get; set; }
        public int StockDown { get; set; }
    }

    public class M_UserInfo
    {
        public string UserName { get; set; }
    }

    public class M_StoreTable
    {
        public string StoreName { get; set; }
    }

    public class M_CommonData
    {
        public int GeneralID { get; set; }
        public string Title { get; set; }
    }

    public class M_ModelInfo
    {
        public string ItemName { get; set; }
    }
}
