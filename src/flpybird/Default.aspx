<%@ Page Title="Flappy Bird" Language="C#" MasterPageFile="~/MainMaster.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="FlappyBirdWebApp.Default" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager runat="server" />
    <canvas id="gameCanvas" width="320" height="480"></canvas>
    <script src="Scripts/game.js"></script>
    <p>Skor: <span id="currentScore">0</span></p>
    <asp:HiddenField ID="hdnCurrentScore" runat="server" Value="0" />
    <asp:TextBox ID="txtPlayerName" runat="server" MaxLength="50" placeholder="Adınız" />
    <asp:Button ID="btnSaveScore" runat="server" Text="Skoru Kaydet" OnClick="btnSaveScore_Click" />
    <asp:Button ID="btnClearScores" runat="server" Text="Skorları Temizle" OnClick="btnClearScores_Click" />
    <h2 id="skorlar">Skor Tablosu</h2>
    <asp:GridView ID="gvScores" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:BoundField DataField="Rank" HeaderText="Sıra" />
            <asp:BoundField DataField="PlayerName" HeaderText="Oyuncu" />
            <asp:BoundField DataField="Score" HeaderText="Skor" />
            <asp:BoundField DataField="PlayDate" HeaderText="Tarih" />
            <asp:BoundField DataField="TimeSince" HeaderText="Ne Zaman" />
        </Columns>
    </asp:GridView>
</asp:Content>
