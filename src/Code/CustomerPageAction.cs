using System.Web;
using System.Web.UI;

/// <summary>Base class of the admin pages.</summary>
public class CustomerPageAction : Page
{
    /// <summary>The admin root path.</summary>
    public static string customPath2 = "/manage/";
}

namespace ASP
{
    /// <summary>The site's application class, named as ASP.NET names the one of a Global.asax.</summary>
    public class global_asax : HttpApplication
    {
    }
}
