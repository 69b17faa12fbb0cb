// Stand-in for the DHTMLX tab bar (dhtmlXTabbar.js): only the calls that TabContainer's start-up script makes, styles set inline.
function dhtmlXTabBar(parentId, mode) {
    this.parent = document.getElementById(parentId);
    this.vertical = mode == "left" || mode == "right";
    this.hrefMode = "iframes";
    this.colors = ["#fff", "#ddd"];
    this.offset = this.margin = 0;
    this.tabs = {};
    this.ids = [];
    this.parent.style.display = "flex";
    this.parent.style.flexDirection = { top: "column", bottom: "column-reverse", left: "row", right: "row-reverse" }[mode];
    this.bar = dhtmlXCreate("div", this.parent, "display:flex;flex:none;flex-direction:" + (this.vertical ? "column" : "row"));
    this.zone = dhtmlXCreate("div", this.parent, "flex:none;overflow:auto;box-sizing:border-box");
    this.enableContentZone("true");
}

dhtmlXTabBar.prototype = {
    setHrefMode: function (mode) { this.hrefMode = mode; },
    setImagePath: function (path) { this.imagePath = path; },
    setStyle: function (name) { this.bar.className = name; },
    setAlign: function (align) { this.bar.style.justifyContent = align == "right" ? "flex-end" : "flex-start"; },
    setOffset: function (offset) { this.offset = parseInt(offset, 10); this._layout(); },
    setMargin: function (margin) { this.margin = parseInt(margin, 10); this._layout(); },
    setSkinColors: function (active, other) { this.colors = [active, other]; this._layout(); },

    enableContentZone: function (mode) {
        this.zone.style.border = mode === "true" || mode === true ? "1px solid #999" : "none";
    },

    enableAutoReSize: function (mode) {
        var self = this;
        if (mode) window.addEventListener("resize", function () { self._resize(); });
    },

    addTab: function (id, text, width) {
        var self = this;
        var tab = dhtmlXCreate("div", this.bar, "cursor:pointer;padding:3px 8px;border:1px solid #999;white-space:nowrap;box-sizing:border-box" + (width ? ";width:" + parseInt(width, 10) + "px" : ""));
        tab.appendChild(document.createTextNode(text));
        tab.onclick = function () { self.setTabActive(id); };
        this.tabs[id] = { tab: tab, content: dhtmlXCreate("div", this.zone, "display:none;width:100%;height:100%") };
        this.ids.push(id);
        this._layout();
    },

    setContent: function (id, elementId) {
        this.tabs[id].content.appendChild(document.getElementById(elementId));
    },

    setContentHref: function (id, url) {
        var content = this.tabs[id].content;
        if (this.hrefMode == "ajax") {
            var request = new XMLHttpRequest();
            request.onload = function () { content.innerHTML = request.responseText; };
            request.open("GET", url);
            request.send();
        } else {
            dhtmlXCreate("iframe", content, "width:100%;height:100%;border:0;display:block").src = url;
        }
    },

    setTabActive: function (id) {
        this.active = id;
        this._layout();
    },

    _layout: function () {
        for (var i = 0; i < this.ids.length; i++) {
            var item = this.tabs[this.ids[i]], active = this.ids[i] == this.active;
            item.tab.style[this.vertical ? "marginTop" : "marginLeft"] = (i == 0 ? this.offset : this.margin) + "px";
            item.tab.style.background = this.colors[active ? 0 : 1];
            item.content.style.display = active ? "block" : "none";
        }
        this._resize();
    },

    _resize: function () {
        var width = this.parent.clientWidth, height = this.parent.clientHeight;
        this.zone.style.width = (this.vertical ? width - this.bar.offsetWidth : width) + "px";
        this.zone.style.height = (this.vertical ? height : height - this.bar.offsetHeight) + "px";
    }
};
