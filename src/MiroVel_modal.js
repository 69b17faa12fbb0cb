// 模式窗体 client script: MiroVel_Modal.Configure / Open / Close, written by Modal, ModalButton, ModalLink and ModalHelper.
var MiroVel_Modal = (function () {
    var settings, mask, box, titleText, content, frame, loading, onCloseFunction;

    function create(tag, classes, parent, cssText) {
        var element = document.createElement(tag);
        element.className = classes.join(" ");
        element.style.cssText = cssText;
        parent.appendChild(element);
        return element;
    }

    function build() {
        mask = create("div", settings.mask, document.body, "display:none;position:fixed;left:0;top:0;width:100%;height:100%;z-index:" + settings.zIndex);
        box = create("div", settings.box, document.body, "display:none;position:fixed;flex-direction:column;box-sizing:border-box;z-index:" + (settings.zIndex + 1));
        var title = create("div", settings.title, box, "display:flex;flex:none");
        titleText = create("span", [], title, "flex:1;overflow:hidden");
        var close = create("span", settings.close, title, "cursor:pointer");
        close.innerHTML = "&times;";
        close.onclick = function () { MiroVel_Modal.Close(); };
        content = create("div", settings.content, box, "flex:1;position:relative;min-height:0");
        loading = create("img", [], content, "position:absolute;left:50%;top:50%;transform:translate(-50%,-50%)");
        loading.src = settings.loadingUrl;
        frame = create("iframe", [], content, "width:100%;height:100%;border:0;display:block");
        frame.onload = function () {
            if (box.style.display == "none") return;
            loading.style.display = "none";
            frame.style.visibility = "visible";
            try { titleText.innerHTML = ""; titleText.appendChild(document.createTextNode(frame.contentWindow.document.title)); } catch (e) { }
        };
        var footer = create("div", settings.footer, box, "display:flex;justify-content:flex-end;flex:none");
        var handle = create("div", settings.resize, footer, "cursor:se-resize");
        handle.onmousedown = function (e) {
            var startX = e.clientX, startY = e.clientY, width = box.offsetWidth, height = box.offsetHeight;
            frame.style.pointerEvents = "none";
            document.onmousemove = function (m) {
                box.style.width = Math.max(100, width + m.clientX - startX) + "px";
                box.style.height = Math.max(60, height + m.clientY - startY) + "px";
                return false;
            };
            document.onmouseup = function () {
                document.onmousemove = document.onmouseup = null;
                frame.style.pointerEvents = "";
            };
            return false;
        };
    }

    return {
        Configure: function (loadingUrl, cssClasses, titleCssClasses, closeCssClasses, contentCssClasses, footerCssClasses, resizeCssClasses, maskCssClasses, zIndex) {
            settings = { loadingUrl: loadingUrl, box: cssClasses, title: titleCssClasses, close: closeCssClasses, content: contentCssClasses,
                footer: footerCssClasses, resize: resizeCssClasses, mask: maskCssClasses, zIndex: zIndex };
        },

        Open: function (url, width, height, onClose, x, y) {
            if (!box) build();
            onCloseFunction = onClose;
            box.style.width = width + "px";
            box.style.height = height + "px";
            box.style.left = (x == null ? Math.max(0, (window.innerWidth - width) / 2) : x) + "px";
            box.style.top = (y == null ? Math.max(0, (window.innerHeight - height) / 2) : y) + "px";
            titleText.innerHTML = "";
            loading.style.display = "";
            frame.style.visibility = "hidden";
            mask.style.display = "block";
            box.style.display = "flex";
            frame.src = url;
        },

        Close: function (returnValue) {
            if (!box || box.style.display == "none") return;
            mask.style.display = box.style.display = "none";
            frame.src = "about:blank";
            var callback = onCloseFunction;
            onCloseFunction = null;
            if (callback) callback(returnValue);
        }
    };
})();
