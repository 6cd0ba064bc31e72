<%@ Page Language="C#" Inherits="ReportPoints_MemberPointDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Member Point Detail</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2 id="headerT" runat="server"></h2>
        <asp:Label ID="lbErrorMessage" runat="server"></asp:Label>
        <table>
            <tr><td><asp:Label ID="lbheader00" runat="server"></asp:Label></td><td><asp:Label ID="lbdata00" runat="server"></asp:Label></td></tr>
            <tr><td><asp:Label ID="lbheader01" runat="server"></asp:Label></td><td><asp:Label ID="lbdata01" runat="server"></asp:Label></td></tr>
            <tr><td><asp:Label ID="lbheader02" runat="server"></asp:Label></td><td><asp:Label ID="lbdata02" runat="server"></asp:Label></td></tr>
        </table>
        <div id="resultHTML" runat="server"></div>
        <p id="lbLastUpdate" runat="server"></p>
    </form>
</body>
</html>
