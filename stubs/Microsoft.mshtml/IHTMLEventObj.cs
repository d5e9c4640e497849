// Stand-in for mshtml.IHTMLEventObj, the event object of the Internet Explorer HTML engine's COM
// interface. The project only names it as the parameter type of MainCore.WebBrowserClicked and
// uses none of its members, so the stand-in declares none.
namespace mshtml
{
    public interface IHTMLEventObj
    {
    }
}
