<%@ Page Language="C#" MasterPageFile="~/Main.Master" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="OnlineUserInAsp.Default" %>

<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    کاربران آنلاین: <asp:Label ID="lblOnline" runat="server"></asp:Label><br />
    بازدید امروز: <asp:Label ID="lblSeeNow" runat="server"></asp:Label><br />
    بازدید دیروز: <asp:Label ID="lblSeeLast" runat="server"></asp:Label><br />
    کل بازدیدها: <asp:Label ID="lblSeeAll" runat="server"></asp:Label><br />
    IP: <asp:Label ID="lblIP" runat="server"></asp:Label><br />
    مرورگر: <asp:Label ID="lblBrowser" runat="server"></asp:Label><br />
    سیستم عامل: <asp:Label ID="lblWindows" runat="server"></asp:Label><br />
    <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/LogOut.aspx">خروج</asp:HyperLink>
</asp:Content>
