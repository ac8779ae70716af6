namespace flpybird
{
    public partial class LightMaster
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;
    }
}
