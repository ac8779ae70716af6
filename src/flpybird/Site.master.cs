using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Hosting;
using DevExpress.Web;

namespace flpybird
{
    public partial class RootMaster : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // HtmlDecode turns the &copy; entity into the © character, so the label holds the
            // symbol itself; the year comes from the server's local clock.
            ASPxLabel2.Text = DateTime.Now.Year.ToString() + Server.HtmlDecode(" &copy; Copyright by [company name]");
        }
    }
}
