// Stand-in for the WebBrowser_V1 interface of Windows' browser COM (shdocvw.dll). Under Mono the
// page shows in System.Windows.Forms.WebBrowser; 021 only holds a field of this type.
namespace Microsoft.ShDocVw
{
    public interface WebBrowser_V1
    {
    }
}
