/*
 * Code-behind for a master page whose splitter, menus, nav bar, cloud control and XML sources are
 * designer fields; Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using DevExpress.Web;

namespace flpybird
{
    public partial class MainMaster : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
