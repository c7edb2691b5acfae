// Embeds a Flash movie in place of the element with the given id.
var swfobject = {
    embedSWF: function (url, id, width, height, version, express, flashvars) {
        var vars = [];
        for (var name in flashvars) vars.push(name + "=" + encodeURIComponent(flashvars[name]));
        var html = '<object type="application/x-shockwave-flash" data="' + url + '" width="' + width + '" height="' + height + '">' +
            '<param name="movie" value="' + url + '"/><param name="flashvars" value="' + vars.join("&") + '"/></object>';
        var write = function () { var element = document.getElementById(id); if (element) element.outerHTML = html; };
        if (document.readyState === "loading") document.addEventListener("DOMContentLoaded", write); else write();
    }
};
