// Stand-in for mshtml.HTMLDocumentEvents2_Event, the event interface of a document loaded in the
// Internet Explorer HTML engine. MainCore.Browser_LoadCompleted hooks the start page's clicks to
// WebBrowserClicked through onclick; a document that does not implement it is left unhooked.
namespace mshtml
{
    public delegate bool HTMLDocumentEvents2_onclickEventHandler(IHTMLEventObj pEvtObj);

    public interface HTMLDocumentEvents2_Event
    {
        event HTMLDocumentEvents2_onclickEventHandler onclick;
    }
}
