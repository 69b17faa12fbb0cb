// Stand-in for wz_tooltip.js, served by the site for ToolTip: shows the escaped text that a target's onmouseover
// returns, styled by the T_* settings that the same handler puts on the element.
(function () {
    var box, current, showTimer, hideTimer, x = 0, y = 0;

    function target(element) {
        for (; element && element.nodeType == 1; element = element.parentNode) {
            if (/return escape\(/.test(element.getAttribute("onmouseover") || "")) return element;
        }
        return null;
    }

    function setting(value, defaultValue) {
        return value == null ? defaultValue : value;
    }

    function place() {
        var dx = setting(current.T_OFFSETX, 12), dy = setting(current.T_OFFSETY, 15);
        box.style.left = (current.T_LEFT ? x - dx - box.offsetWidth : x + dx) + "px";
        box.style.top = (current.T_ABOVE ? y - dy - box.offsetHeight : y + dy) + "px";
    }

    function show(element, text) {
        var borderColor = element.T_BORDERCOLOR || "#036", shadow = element.T_SHADOWWIDTH || (element.T_SHADOWCOLOR ? 5 : 0);
        box = document.createElement("div");
        box.style.cssText = "position:absolute;z-index:1000;box-sizing:border-box;" + (element.T_WIDTH ? "width:" + element.T_WIDTH + "px" : "max-width:300px");
        box.style.border = setting(element.T_BORDERWIDTH, 1) + "px solid " + borderColor;
        if (shadow) box.style.boxShadow = shadow + "px " + shadow + "px 0 " + (element.T_SHADOWCOLOR || "#999");
        if (element.T_OPACITY) box.style.opacity = element.T_OPACITY / 100;
        if (element.T_TITLE) {
            var title = box.appendChild(document.createElement("div"));
            title.style.cssText = "font:bold 11px Verdana,sans-serif;padding:2px 4px;background:" + borderColor + ";color:" + (element.T_TITLECOLOR || "#fff");
            title.appendChild(document.createTextNode(element.T_TITLE));
        }
        var body = box.appendChild(document.createElement("div"));
        body.style.color = element.T_FONTCOLOR || "#000";
        body.style.fontSize = element.T_FONTSIZE || "11px";
        body.style.fontWeight = element.T_FONTWEIGHT || "normal";
        body.style.fontFamily = element.T_FONTFACE || "Verdana,sans-serif";
        body.style.background = (element.T_BGCOLOR || "#e6ecff") + (element.T_BGIMG ? " url(" + element.T_BGIMG + ")" : "");
        body.style.padding = setting(element.T_PADDING, 3) + "px";
        body.innerHTML = text;
        document.body.appendChild(box);
        place();
        if (element.T_TEMP) hideTimer = setTimeout(hide, element.T_TEMP);
    }

    function hide() {
        clearTimeout(showTimer);
        clearTimeout(hideTimer);
        if (box) box.parentNode.removeChild(box);
        box = current = null;
    }

    document.addEventListener("mousemove", function (e) {
        x = e.pageX;
        y = e.pageY;
        if (box && !current.T_STICKY) place();
    });

    document.addEventListener("mouseover", function (e) {
        var element = target(e.target);
        if (element == current || (current && current.T_STICKY)) return;
        hide();
        if (!element) return;
        var text = element.onmouseover(e);
        current = element;
        x = e.pageX;
        y = e.pageY;
        showTimer = setTimeout(function () { show(element, unescape(text)); }, element.T_DELAY || 0);
    });

    document.addEventListener("mouseout", function (e) {
        if (current && !current.T_STICKY && !(e.relatedTarget && current.contains(e.relatedTarget))) hide();
    });

    document.addEventListener("click", function () {
        if (current && current.T_STICKY) hide();
    });
})();
