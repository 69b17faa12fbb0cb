<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        // These three hide WebControl's own, and Mono's page parser then sets neither from markup.
        tip.Width = 220;
        tip.BorderWidth = 1;
        tip.BorderColor = "#963";
        string folder = Server.MapPath("~/Upload");
        if (System.IO.Directory.Exists(folder))
        {
            files.InitialFileNames = string.Join(",", System.IO.Directory.GetFiles(folder));
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>MiroVel.Web.UI example</title>
    <style type="text/css">
        .mask { background: #000; opacity: 0.4; }
        .window { background: #fff; border: 1px solid #666; }
        .title { background: #369; color: #fff; padding: 4px; }
        .close { cursor: pointer; }
        .footer { background: #eee; height: 12px; }
        .resize { width: 12px; height: 12px; background: #999; }
    </style>
    <script type="text/javascript">
        function showValue(value) { document.getElementById("returned").innerHTML = String(value); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <mv:Modal runat="server" LoadingUrl="~/loading.svg" CssClasses="window" TitleCssClasses="title" CloseCssClasses="close"
            FooterCssClasses="footer" ResizeCssClasses="resize" MaskCssClasses="mask" />

        <h2>Modal</h2>
        <mv:ModalButton id="openButton" runat="server" Url="~/Dialog.aspx" Width="400" Height="250" Callback="showValue" Text="Open with a button" />
        <mv:ModalLink id="openLink" runat="server" Url="~/Dialog.aspx" Width="500" Height="300" Callback="showValue" Text="Open with a link" />
        <p>Returned: <span id="returned"></span></p>

        <h2>ToolTip</h2>
        <span id="tipTarget" runat="server">Point here</span>
        <mv:ToolTip id="tip" runat="server" TargetControlID="tipTarget" Title="The tip's title" Text="It's the &quot;tooltip&quot; text." TitleColor="#fff"
            BackgroundColor="#ffc" FontColor="#333" FontSize="12" Opacity="95" ShadowWidth="4" ShadowColor="#999" Padding="6" Delay="200" />

        <h2>TabContainer</h2>
        <div id="elementContent">Content taken from an element of the page.</div>
        <mv:TabContainer id="tabs" runat="server" StyleString="width:500px;height:160px">
            <mv:TabPanel runat="server" TabID="element" HeaderText="From the page" TargetID="elementContent" />
            <mv:TabPanel runat="server" TabID="url" HeaderText="From a URL" Href="Tab.htm" Width="100" Selected="true" />
        </mv:TabContainer>

        <h2>FileUploadManager</h2>
        <mv:FileUploadManager id="files" runat="server" UploadPath="/Upload" AllowedFileExtensions=".txt,.png" MaxFileSize="100" ShowErrorMessage="true" />
        <p>Uploaded: <span id="uploaded"><%= string.Join(", ", files.GetUploadedFileNames()) %></span></p>
    </form>
</body>
</html>
