// The page's side of the book: the scripts call these through EvaluateJS.
var Book = null;

// Opens the unpacked book folder and renders it; once it is shown, tells the scripts through the
// web view's bridge (1 is DeviceBridgeWebView.JSMessageId.PageFinishedLoading).
function loadEpub(path) {
    Book = ePub(path);
    Book.renderTo("area").then(function () {
        Unity.call("1");
    });
}

// Black text on a white page, for the texture.
function epubBody() {
    Book.setStyle("color", "black");
    Book.setStyle("background-color", "white");
}

// The current location, which Book.goto restores.
function saveBook() {
    return Book.getCurrentLocationCfi();
}
