<%@ Page Language="C#" %>
<script runat="server">
    protected void CloseButton_Click(object sender, EventArgs e)
    {
        MiroVel.Web.UI.ModalHelper.ClosePage(this, "'Hello from the dialog'");
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Dialog</title></head>
<body>
    <form id="form1" runat="server">
        <p>A page opened in the modal window.</p>
        <asp:Button id="closeButton" runat="server" Text="Close and return a value" OnClick="CloseButton_Click" />
    </form>
</body>
</html>
