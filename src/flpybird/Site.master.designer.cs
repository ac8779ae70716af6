namespace flpybird
{
    public partial class RootMaster
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Body;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::DevExpress.Web.ASPxSplitter ASPxSplitter1;
        protected global::DevExpress.Web.SplitterContentControl SplitterContentControl1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor TitleLink;
        protected global::System.Web.UI.WebControls.LoginView HeadLoginView;
        protected global::DevExpress.Web.SplitterContentControl SplitterContentControl3;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder Content;
        protected global::DevExpress.Web.SplitterContentControl SplitterContentControl4;
        protected global::DevExpress.Web.ASPxLabel ASPxLabel2;
    }
}
