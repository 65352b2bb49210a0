// Client script of DetailsMFP.aspx: the functions its emitted JavaScript and controls call.

// the page images of a thumbnail, which the page stores as "|url|url..." in the hidden field hid<name>
function thumbnailPages(name) {
    return document.frmMain['hid' + name].value.split('|').slice(1);
}

// shows the previous (-1) or next (+1) page image of a thumbnail
function movePage(name, step) {
    var pages = thumbnailPages(name);
    var current = document.getElementById('cur_' + name);
    var page = parseInt(current.innerHTML, 10) + step;
    if (page >= 1 && page <= pages.length) {
        current.innerHTML = page;
        document.getElementById('img_' + name).src = pages[page - 1];
    }
    return false;
}

// a thumbnail with one page has no next page
function OneNext(name) {
    document.getElementById('next_' + name).style.visibility = 'hidden';
}

function isPageNumber(value, total) {
    var page = parseInt(value, 10);
    if (isNaN(page) || page < 1 || page > total) {
        alert(RES_STR_ALERT_MSG_INV_PAGE_NO);
        return false;
    }
    return true;
}

// the thumbnail view's Go button
function IsValidPageNo() {
    return isPageNumber(document.frmMain.GoPageTB.value, parseInt(document.frmMain.hidTotalPages.value, 10));
}

// the details view's Go button
function IsValidDetailPageNo() {
    return isPageNumber(document.frmMain.txtPageNo.value, parseInt(document.getElementById('lblFileTotal').innerHTML, 10));
}

// the grid's arrows show the next or previous set of columns: the server reads these fields
function showNextSet() {
    document.frmMain.hidNextColSts.value = 'ON';
    return true;
}

function showPrevousSet() {
    document.frmMain.hidPreviosColSts.value = 'ON';
    return true;
}
