using System.Configuration;

namespace ZoomLa.Components
{
    public static class SiteConfig
    {
        public static readonly SiteOptionInfo SiteOption = new SiteOptionInfo();
    }

    public class SiteOptionInfo
    {
        /// <summary>The upload folder, from the UploadDir setting of Web.config.</summary>
        public string UploadDir
        {
            get { return ConfigurationManager.AppSettings["UploadDir"]; }
        }
    }
}
