namespace FlappyBirdWebApp
{
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.TextBox txtPlayerName;
        protected global::System.Web.UI.WebControls.HiddenField hdnCurrentScore;
        protected global::System.Web.UI.WebControls.GridView gvScores;
        protected global::System.Web.UI.WebControls.Button btnSaveScore;
        protected global::System.Web.UI.WebControls.Button btnClearScores;
    }
}
