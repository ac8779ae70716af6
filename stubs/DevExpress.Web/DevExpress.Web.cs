// DevExpress stand-in: DevExpress is a commercial suite that no registry here serves. This is not
// DevExpress; it holds only the members that the site's code and markup use, and each control
// hands its rendering to the ASP.NET control that already does that work.
using System;
using System.Web;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public static class ASPxWebControl
    {
        // Raised by DevExpress on callback errors; the stand-in's controls make no callbacks.
#pragma warning disable 67
        public static event EventHandler CallbackError;
#pragma warning restore 67

        public static string GlobalTheme { get; set; }

        /// <summary>
        /// Sends a callback's client to url: the stand-in has no client script of its own, so the
        /// callback's response is replaced by the url alone.
        /// </summary>
        public static void RedirectOnCallback(string url)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.Write(VirtualPathUtility.ToAbsolute(url));
        }
    }

    public class ASPxLabel : Label { }

    public class ASPxSplitter : Panel { }

    public class SplitterContentControl : Panel { }

    /// <summary>Links from its items or its DataSourceID (DataTextField: text, DataValueField: url).</summary>
    public class ASPxNavBar : BulletedList
    {
        public ASPxNavBar() { DisplayMode = BulletedListDisplayMode.HyperLink; }
    }

    public class ASPxMenu : ASPxNavBar { }

    public class ASPxCloudControl : ASPxNavBar { }
}

namespace DevExpress.Security.Resources
{
    public abstract class AccessRule
    {
        public bool IsAllowed { get; protected set; }
    }

    public class DirectoryAccessRule : AccessRule
    {
        public string Path { get; private set; }

        public static DirectoryAccessRule Allow(string path)
        {
            return new DirectoryAccessRule { Path = path, IsAllowed = true };
        }
    }

    public class UrlAccessRule : AccessRule
    {
        public static UrlAccessRule Allow()
        {
            return new UrlAccessRule { IsAllowed = true };
        }
    }

    public class AccessSettings
    {
        public static AccessSettings DataResources { get; } = new AccessSettings();

        public AccessRule[] Rules { get; private set; } = new AccessRule[0];

        public void SetRules(params AccessRule[] rules)
        {
            Rules = rules;
        }
    }
}
