using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// Local interfaces marked TypeIdentifier stand in for the MSHTML COM types. The Guid and
    /// DispId values must stay as declared to match them. Only the members used here are declared.
    /// </summary>
    [ComImport, Guid("332C4425-26CB-11D0-B483-00C04FD90119"), TypeIdentifier]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        //
        // Summary:
        //     Retrieves a collection of all HTML elements in the document. (Read-only.)
        //
        // Returns:
        //     Returns an mshtml.IHTMLElementCollection object.
        [DispId(1003)]
        IHTMLElementCollection all { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1003)]
            get; }
    }

    [ComImport, Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier]
    public interface IHTMLElement
    {
        //
        // Summary:
        //     Retrieves the CSS language element object for the specified object. (Read-only.)
        //
        // Returns:
        //     Returns an mshtml.IHTMLStyle object.
        [DispId(-2147418038)]
        IHTMLStyle style { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(-2147418038)]
            get; }
    }

    /// <summary>
    /// DefaultMember("item") makes item the default member. Both arguments are optional, and name
    /// can be an element id or name.
    /// </summary>
    [Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B"), DefaultMember("item"), TypeIdentifier, ComImport]
    public interface IHTMLElementCollection : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)]
        [DispId(0)]
        object item([In, Optional, MarshalAs(UnmanagedType.Struct)] object name, [In, Optional, MarshalAs(UnmanagedType.Struct)] object index);
    }

    /// <summary>
    /// Gives access to an element's inline CSS, reached through IHTMLElement.style.
    /// </summary>
    [Guid("3050F25E-98B5-11CF-BB82-00AA00BDCE0B"), TypeIdentifier, ComImport]
    public interface IHTMLStyle
    {
        //
        // Summary:
        //     Retrieves or sets how the browser displays the object content. Read/write.
        //
        // Returns:
        //     Returns a String object.
        [DispId(-2147413032)]
        string visibility { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(-2147413032)]
            get;
            // The setter takes CSS visibility strings such as "hidden" or "visible" as a BSTR.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(-2147413032)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set; }
    }
}
