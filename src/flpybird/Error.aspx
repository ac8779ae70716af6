<%@ Page Title="Hata" Language="C#" MasterPageFile="~/LightMaster.Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Bir hata oluştu</h2>
    <p>Üzgünüz, isteğiniz işlenemedi.</p>
    <a href="Default.aspx">Oyuna dön</a>
</asp:Content>
