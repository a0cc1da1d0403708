<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LogOut.aspx.cs" Inherits="OnlineUserInAsp.LogOut" %>

<!DOCTYPE html>
<html dir="rtl">
<head runat="server">
    <title>خروج</title>
</head>
<body>
    <form id="form1" runat="server">
        شما از سایت خارج شدید. <a href="Default.aspx">بازگشت به صفحه اصلی</a>
    </form>
</body>
</html>
