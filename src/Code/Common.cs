using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ZoomLa.Common
{
    public static class Call
    {
        /// <summary>Puts the breadcrumb items into the master page's BreadCrumb literal.</summary>
        public static void SetBreadCrumb(MasterPage master, string html)
        {
            ((Literal)master.FindControl("BreadCrumb")).Text = html;
        }

        /// <summary>The breadcrumb item that links to the admin help for a topic.</summary>
        public static string GetHelp(int id)
        {
            return "<li><a href='" + CustomerPageAction.customPath2 + "Help.aspx?ID=" + id + "' target='_blank'>帮助</a></li>";
        }
    }

    public static class function
    {
        /// <summary>Sends the message as the whole response and ends the request.</summary>
        public static void WriteErrMsg(string msg)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.Write(msg);
            response.End();
        }
    }

    public static class DataConverter
    {
        /// <summary>0 for null or DBNull, the whole number in the text, else -1.</summary>
        public static int CLng(object value)
        {
            if (value == null || value == DBNull.Value) return 0;
            int n;
            return int.TryParse(value.ToString(), out n) ? n : -1;
        }

        /// <summary>The number in the text, read in the current culture, else 0.</summary>
        public static double CDouble(object value)
        {
            double d;
            return value != null && double.TryParse(value.ToString(), out d) ? d : 0;
        }
    }

    public static class SafeSC
    {
        /// <summary>Throws when a value that goes into SQL text holds a statement break or a comment.</summary>
        public static void CheckDataEx(params string[] values)
        {
            foreach (string value in values)
            {
                if (value != null && (value.Contains(";") || value.Contains("--") || value.Contains("/*")))
                    throw new ArgumentException("非法字符: " + value);
            }
        }
    }
}
