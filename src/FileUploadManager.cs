/*
 * Builds a composite upload control: a file picker, upload and remove buttons, a message div and a
 * multi-select list of files saved on the server. CreateChildControls creates the children, and
 * OnLoad wires the button handlers and, on the first request only, fills the list from the
 * comma-separated initial paths. The click handlers then save or delete files and edit the list.
 * OnPreRender copies styles, texts and any error message onto the children just before output.
 * Each list item holds the bare file name as text and the full saved path as value, which the two
 * getter methods read back; validation failures set ErrorMessage rather than throwing.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Generic;

namespace MiroVel.Web.UI
{
    /// <summary>
    /// 文件上传控件
    /// </summary>
    public class FileUploadManager : Control
    {
        #region 私有变量定义

        /// <summary>
        /// When true, UploadButton_Click prefixes the saved name with the current tick count, so an
        /// upload gets a distinct name instead of replacing a file of the same name.
        /// </summary>
        private bool autoChangeFileName;
        private ListBox fileList;
        private FileUpload fileUpload;
        /// <summary>
        /// Size cap in kilobytes; zero or a negative value turns the size check off.
        /// </summary>
        private int maxFileSize;
        private HtmlContainerControl messageArea;
        private Button removeButton;
        /// <summary>
        /// Only when true does OnPreRender copy ErrorMessage into the message div; otherwise errors
        /// are recorded but not shown.
        /// </summary>
        private bool showErrorMessage;
        private Button uploadButton;
        /// <summary>
        /// Comma-separated list such as ".jpg, .png"; when empty, any extension not in
        /// ServerFileExtensions is accepted instead.
        /// </summary>
        private string allowedFileExtensions = string.Empty;
        private bool autoCreateDirectory = true;
        private string errorMessage = string.Empty;
        private string errorMessageCssClass = string.Empty;
        private string fileListCssClass = string.Empty;
        /// <summary>
        /// Applied to the list's Rows in OnPreRender.
        /// </summary>
        private int fileListRows = 5;
        private string fileUploadCssClass = string.Empty;
        /// <summary>
        /// Comma-separated full paths; on the first request only, each existing file becomes a list
        /// item, and missing ones are skipped without a message.
        /// </summary>
        private string initialFileNames = string.Empty;
        private string removeButtonCssClass = string.Empty;
        private string removeButtonText = "移除";
        private string uploadButtonCssClass = string.Empty;
        private string uploadButtonText = "上传";
        /// <summary>
        /// Either a physical path containing ":\" or a virtual path mapped with Server.MapPath; an
        /// empty or blank value makes the upload button do nothing.
        /// </summary>
        private string uploadPath = string.Empty;

        /// <summary>
        /// Extensions refused when AllowedFileExtensions is empty; they are compared exactly with
        /// the lower-cased extension of the posted name, so entries need a leading dot and lower
        /// case.
        /// </summary>
        private static readonly string ServerFileExtensions = ".aspx,.asmx,.ashx,.axd,.svc,.rem,.soap,.config,.cshtml,.vbhtml,.asp";

        #endregion 私有变量定义

        #region 属性定义

        /// <summary>
        /// 允许上传的文件扩展名。用逗号分割多个扩展名（为空时允许服务器可执行页面以外的类型）
        /// </summary>
        /// <value>The allowed file extensions.</value>
        public string AllowedFileExtensions
        {
            // Lower-cases on every read while the setter stores the raw value, so comparisons in
            // UploadButton_Click see lower case.
            get
            {
                // User input will often have mixed capitalization, so just convert.
                return allowedFileExtensions.ToLower();
            }
            set { allowedFileExtensions = value; }
        }

        /// <summary>
        /// 自动重命名文件：在上传目录里如果存在同名文件，则自动重命名
        /// </summary>
        /// <value>重命名后的文件全名.</value>
        public bool AutoChangeFileName
        {
            get { return autoChangeFileName; }
            set { autoChangeFileName = value; }
        }

        /// <summary>
        /// 自动创建物理目录
        /// </summary>
        /// <value>The auto create directory.</value>
        public bool AutoCreateDirectory
        {
            get { return autoCreateDirectory; }
            set { autoCreateDirectory = value; }
        }

        /// <summary>
        /// 上传文件的错误信息
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>
        /// 错误信息的Css类
        /// </summary>
        public string ErrorMessageCssClass
        {
            get { return errorMessageCssClass; }
            set { errorMessageCssClass = value; }
        }

        /// <summary>
        /// 文件名列表的Css类
        /// </summary>
        public string FileListCssClass
        {
            get { return fileListCssClass; }
            set { fileListCssClass = value; }
        }

        /// <summary>
        /// 文件名列表的行数：（默认5行）
        /// </summary>
        /// <value>The rows.</value>
        public int FileListRows
        {
            get { return fileListRows; }
            set { fileListRows = value; }
        }

        /// <summary>
        /// 浏览按钮的Css类名称
        /// </summary>
        public string FileUploadCssClass
        {
            get { return fileUploadCssClass; }
            set { fileUploadCssClass = value; }
        }

        /// <summary>
        /// 初始化的文件列表：用逗号分割多个路径
        /// 一般用于加载之前以“上传”的文件
        /// </summary>
        public string InitialFileNames
        {
            get { return initialFileNames; }
            set { initialFileNames = value; }
        }
        /// <summary>
        /// 避免上传超大文件（0为无限制）
        /// </summary>
        public int MaxFileSize
        {
            get { return maxFileSize; }
            set { maxFileSize = value; }
        }

        /// <summary>
        /// 移除按钮Css类
        /// </summary>
        public string RemoveButtonCssClass
        {
            get { return removeButtonCssClass; }
            set { removeButtonCssClass = value; }
        }

        /// <summary>
        /// 移除按钮的文本
        /// </summary>
        public string RemoveButtonText
        {
            get { return removeButtonText; }
            set { removeButtonText = value; }
        }

        /// <summary>
        /// 显示错误信息
        /// </summary>
        public bool ShowErrorMessage
        {
            get { return showErrorMessage; }
            set { showErrorMessage = value; }
        }

        /// <summary>
        /// 上传按钮Css类
        /// </summary>
        public string UploadButtonCssClass
        {
            get { return uploadButtonCssClass; }
            set { uploadButtonCssClass = value; }
        }

        /// <summary>
        /// 上传按钮文本
        /// </summary>
        public string UploadButtonText
        {
            get { return uploadButtonText; }
            set { uploadButtonText = value; }
        }

        /// <summary>
        /// 上传路径：可以支持2中方式 1.物理绝对路径（如：D:\1 2.相对路径（如：/Upload） 
        /// </summary>
        public string UploadPath
        {
            get { return uploadPath; }
            set { uploadPath = value; }
        }

        #endregion 属性定义

        /// <summary>
        /// 创建子控件
        /// </summary>
        protected override void CreateChildControls()
        {
            // Fixed IDs keep the children's client names stable between requests, so the posted
            // file, button clicks and list selections map back to the same controls.
            fileUpload = new FileUpload();
            fileUpload.ID = "fileUpload";
            Controls.Add(fileUpload);

            uploadButton = new Button();
            uploadButton.ID = "uploadButton";
            Controls.Add(uploadButton);

            removeButton = new Button();
            removeButton.ID = "removeButton";
            Controls.Add(removeButton);

            // Holds a line break so the message area and list render below the picker and buttons.
            HtmlGenericControl htmlContainerControl = new HtmlGenericControl();

            htmlContainerControl.InnerHtml = "<br/>";

            Controls.Add(htmlContainerControl);

            // Cleared in OnLoad on every request and filled in OnPreRender only when there is a
            // message to show.
            messageArea = new HtmlGenericControl("div");
            Controls.Add(messageArea);

            fileList = new ListBox();
            fileList.ID = "fileList";
            // Multiple selection lets one click of the remove button delete several files.
            fileList.SelectionMode = ListSelectionMode.Multiple;
            Controls.Add(fileList);
        }

        /// <summary>
        /// 得到上传的文件名
        /// </summary>
        /// <returns></returns>
        public string[] GetUploadedFileNames()
        {
            // Returns the display names in list order, or an empty array when nothing is listed;
            // the child controls must already exist, which OnLoad ensures.
            string[] sResult = new string[fileList.Items.Count];

            for (int iFor = 0; iFor < fileList.Items.Count; iFor++)
            {
                sResult[iFor] = fileList.Items[iFor].Text;
            }

            return sResult;
        }

        /// <summary>
        /// 得到上传后文件的全名（包含路径）
        /// </summary>
        /// <returns></returns>
        public string[] GetUploadedFullFileNames()
        {
            // Same as GetUploadedFileNames but reads the item values, which hold the full server
            // paths.
            string[] sResult = new string[fileList.Items.Count];

            for (int iFor = 0; iFor < fileList.Items.Count; iFor++)
            {
                sResult[iFor] = fileList.Items[iFor].Value;
            }

            return sResult;
        }

        /// <summary>
        /// Handles the <see cref="E:System.Web.UI.Control.Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Creates the children first, because the button and list references below are null
            // until CreateChildControls has run.
            EnsureChildControls();

            // Handlers are not persisted, so they are attached on every request; doing it during
            // Load is early enough for the postback click events raised after Load.
            uploadButton.Click += UploadButton_Click;

            removeButton.Click += RemoveButton_Click;

            messageArea.InnerHtml = string.Empty;

            // On postbacks the list items come back from the ListBox's view state, so adding the
            // initial files again would duplicate them.
            if (!Page.IsPostBack)
            {
                if (!string.IsNullOrEmpty(InitialFileNames))
                {
                    // Paths are not trimmed, so "C:\a.txt, C:\b.txt" looks for " C:\b.txt" with a
                    // leading space; an existing C:\a.txt becomes an item with text "a.txt" and
                    // value "C:\a.txt".
                    string[] sInitialFileNames = InitialFileNames.Split(',');
                    foreach (string sFileName in sInitialFileNames)
                    {
                        FileInfo TagetFile = new FileInfo(sFileName);
                        if (TagetFile.Exists)
                        {
                            fileList.Items.Add(new ListItem(TagetFile.Name, TagetFile.FullName));
                        }
                    }
                }

                // An empty list is hidden; a successful upload makes it visible again.
                if (fileList.Items.Count == 0)
                {
                    fileList.Visible = false;
                }
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// 初始化控件的Prerender事件
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Class names are copied only when set, so styling put directly on a child is not
            // wiped by an empty property.
            base.OnPreRender(e);

            if (!string.IsNullOrEmpty(UploadButtonCssClass))
            {
                uploadButton.CssClass = UploadButtonCssClass;
            }
            if (!string.IsNullOrEmpty(RemoveButtonCssClass))
            {
                removeButton.CssClass = RemoveButtonCssClass;
            }
            if (!string.IsNullOrEmpty(FileUploadCssClass))
            {
                fileUpload.CssClass = FileUploadCssClass;
            }
            if (!string.IsNullOrEmpty(FileListCssClass))
            {
                fileList.CssClass = FileListCssClass;
            }
            if (!string.IsNullOrEmpty(ErrorMessageCssClass))
            {
                messageArea.Attributes["class"] = ErrorMessageCssClass;
            }

            // Texts and row count are always written, so the defaults "移除", "上传" and 5 apply when
            // nothing else is set.
            uploadButton.Text = UploadButtonText;
            removeButton.Text = RemoveButtonText;
            fileList.Rows = FileListRows;

            if (ShowErrorMessage && !string.IsNullOrEmpty(ErrorMessage))
            {
                messageArea.InnerHtml = ErrorMessage;
            }
        }

        /// <summary>
        /// 删除文件列表
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
        protected void RemoveButton_Click(object sender, EventArgs e)
        {
            // Selected items are collected first, because removing from Items while enumerating it
            // would end the loop with an exception.
            List<ListItem> arrFilesToRemove = new List<ListItem>();

            foreach (ListItem liFor in fileList.Items)
            {
                if (liFor.Selected)
                {
                    arrFilesToRemove.Add(liFor);
                }
            }

            foreach (ListItem liFor in arrFilesToRemove)
            {
                // Deletes the file at the stored full path before dropping the item;
                // FileInfo.Delete raises no error when the file is already gone.
                FileInfo TagetFile = new FileInfo(liFor.Value);
                TagetFile.Delete();

                fileList.Items.Remove(liFor);
            }

            // Hides the list once the last item is removed, matching the first-load rule.
            if (fileList.Items.Count == 0)
            {
                fileList.Visible = false;
            }
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> object that contains the event data.</param>
        protected void UploadButton_Click(object sender, EventArgs e)
        {
            // With no posted file or a blank UploadPath the click does nothing and sets no
            // message.
            if (fileUpload.HasFile && (UploadPath.Trim().Length > 0))
            {
                // The limit is converted to bytes: MaxFileSize 200 allows up to 204800 bytes, so a
                // 204801-byte file is refused with a message.
                if (MaxFileSize > 0 && fileUpload.PostedFile.ContentLength > (MaxFileSize * 1024))
                {
                    ErrorMessage = string.Format("上传文件不允许超过{0}K", MaxFileSize);
                }
                else
                {
                    // The extension keeps its dot and is lower-cased, e.g. "Photo.PNG" gives
                    // ".png"; a name without an extension gives an empty string.
                    string sFileExt = Path.GetExtension(fileUpload.FileName).ToLower();

                    // With AllowedFileExtensions empty the file passes unless its extension is in
                    // the server list; otherwise spaces are stripped and it must match an entry,
                    // e.g. ".JPG, .png" becomes [".jpg", ".png"] and ".png" passes.
                    if (string.IsNullOrEmpty(AllowedFileExtensions) ? (Array.IndexOf(ServerFileExtensions.Split(','), sFileExt) == -1) : (Array.IndexOf(AllowedFileExtensions.Replace(" ", string.Empty).Split(','), sFileExt) != -1))
                    {
                        string sFullPath;
                        // A ":\" after the first character, as in "D:\Upload", marks a physical
                        // path; anything else, such as "/Upload" or "~/Upload", is mapped through
                        // the current request.
                        if (UploadPath.IndexOf(":\\") > 0)
                        {
                            sFullPath = UploadPath;
                        }
                        else
                        {
                            sFullPath = HttpContext.Current.Server.MapPath(UploadPath);
                        }

                        // A missing folder is created when allowed; otherwise the error is
                        // recorded and the method returns before saving anything.
                        if (!Directory.Exists(sFullPath) && AutoCreateDirectory)
                        {
                            Directory.CreateDirectory(sFullPath);
                        }
                        else if (!Directory.Exists(sFullPath))
                        {
                            ErrorMessage = string.Format("上传目录不存在：{0}", UploadPath);
                            return;
                        }

                        // Adds a trailing separator so the file name below is appended as a child
                        // of the folder.
                        if (!sFullPath.EndsWith("\\"))
                        {
                            sFullPath += "\\";
                        }

                        string sNewFileName = string.Empty;

                        if (AutoChangeFileName)
                        {
                            // Ticks 123 and "a.txt" give "123_a.txt" in the upload folder.
                            sNewFileName = sFullPath + string.Format("{0}_{1}", DateTime.Now.Ticks, fileUpload.FileName);
                        }
                        else
                        {
                            // Without renaming, SaveAs replaces any file of the same name already
                            // in the folder.
                            sNewFileName = sFullPath + fileUpload.FileName;
                        }

                        fileUpload.SaveAs(sNewFileName);

                        // Text is the client's file name and value the saved path, which is what
                        // RemoveButton_Click deletes and GetUploadedFullFileNames returns.
                        fileList.Items.Add(new ListItem(fileUpload.FileName, sNewFileName));
                        fileList.Visible = true;
                    }
                    else
                    {
                        // The message shows the lower-cased extension, which is empty for names
                        // without one.
                        ErrorMessage = string.Format("不允许上传文件类型：{0}", sFileExt);
                    }
                }
            }
        }
    }
}
