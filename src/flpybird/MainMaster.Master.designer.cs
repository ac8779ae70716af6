namespace flpybird
{
    public partial class MainMaster
    {
        protected global::DevExpress.Web.ASPxSplitter ContentSplitter;
        protected global::DevExpress.Web.ASPxNavBar ASPxNavBar1;
        protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource1;
        protected global::DevExpress.Web.ASPxMenu ASPxMenu2;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder MainContent;
        protected global::DevExpress.Web.SplitterContentControl SplitterContentControl2;
        protected global::DevExpress.Web.ASPxCloudControl ASPxCloudControl1;
        protected global::System.Web.UI.WebControls.XmlDataSource XmlDataSource3;
    }
}
