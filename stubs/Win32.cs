// Stand-in for the Win32 clipboard-viewer chain, which doesn't exist here: the window is never
// joined to a chain, so there is no next viewer (0).
namespace AlnoZa.AppFxApi
{
    public static class Win32
    {
        public static int SetClipboardViewer(int hWndNewViewer)
        {
            return 0;
        }
    }
}
