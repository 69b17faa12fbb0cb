<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>FileUploadManager with its defaults</title></head>
<body>
    <form id="form1" runat="server">
        <mv:FileUploadManager id="files" runat="server" UploadPath="/Upload" ShowErrorMessage="true" />
    </form>
</body>
</html>
