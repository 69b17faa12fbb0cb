// Stand-in for the DHTMLX common script (dhtmlXCommon.js), served with the tab bar stand-in for TabContainer: what the bar shares.
function dhtmlXCreate(tag, parent, cssText) {
    var element = document.createElement(tag);
    element.style.cssText = cssText;
    parent.appendChild(element);
    return element;
}
