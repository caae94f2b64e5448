// Lets an image of class "drag" be moved with the mouse, as index.html's map is.
var dragged = null, startX = 0, startY = 0, left = 0, top = 0;

document.onmousedown = function (e) {
    e = e || window.event;
    var target = e.target || e.srcElement;
    if (!target.className || target.className.indexOf("drag") < 0) return true;
    dragged = target;
    left = parseInt(dragged.style.left, 10) || 0;
    top = parseInt(dragged.style.top, 10) || 0;
    startX = e.clientX;
    startY = e.clientY;
    return false;
};

document.onmousemove = function (e) {
    if (!dragged) return true;
    e = e || window.event;
    dragged.style.left = (left + e.clientX - startX) + "px";
    dragged.style.top = (top + e.clientY - startY) + "px";
    return false;
};

document.onmouseup = function () {
    dragged = null;
};
