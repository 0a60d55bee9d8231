// Stands in for the MSHTML type library's IHTMLDocument interface, the base of the local IHTMLDocument2 in
// ValleRia/src/mshtml/MSHTML.cs. No member of it is called.
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, Guid("626FC520-A41E-11CF-A731-00A0C9082637"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument
    {
    }
}
