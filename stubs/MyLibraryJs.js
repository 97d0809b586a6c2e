// Stand-in for the maker's client library (Kendo window and pager): a window over the page
// holding an iframe, and the list's pager drawn from divPagination's attributes.
var MyLibraryJs = {
    JqPluginExt: {
        fnKendoWindowOpen: function (url, title) {
            var win = document.createElement('div');
            win.id = 'kendoWindow';
            win.style.cssText = 'position:fixed;top:5%;left:5%;width:90%;height:90%;background:#fff;border:1px solid #888;z-index:100';
            win.innerHTML = '<div>' + title + '</div><iframe src="' + url + '" style="width:100%;height:95%;border:0"></iframe>';
            document.body.appendChild(win);
        },
        fnKendoWindowClose: function () {
            var win = document.getElementById('kendoWindow');
            if (win) win.parentNode.removeChild(win);
        }
    },
    pageUrl: function (pageIndex) {
        var url = location.href.replace(/[?&](pageIndex|selectedIndex)=\d*/gi, '');
        return url + (url.indexOf('?') > -1 ? '&' : '?') + 'pageIndex=' + pageIndex;
    }
};

document.addEventListener('DOMContentLoaded', function () {
    // Mono marks a disabled list only with this class: disable it as IIS's markup does.
    document.querySelectorAll('select.aspNetDisabled').forEach(function (s) { s.disabled = true; });
    var div = document.querySelector('.pagination');
    if (!div) return;
    var index = +div.getAttribute('PageIndex'), size = +div.getAttribute('PageSize'), count = +div.getAttribute('ItemsCount');
    var pages = Math.ceil(count / size), html = '共 ' + count + ' 筆 ';
    for (var i = 0; i < pages; i++)
        html += i === index ? ' <b>' + (i + 1) + '</b>' : ' <a href="' + MyLibraryJs.pageUrl(i) + '">' + (i + 1) + '</a>';
    div.innerHTML = html;
});
