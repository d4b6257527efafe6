// Stand-in for the native host: the Win32 archive explorer window that owns the panes and handles
// their WM_COMMAND messages, and its share provider entries. The real host is not here; this
// window hands each message to a procedure that stands in for the host's message handler.
using System.Runtime.InteropServices;

public enum ProviderKind
{
    KindSM = 1,
    KindIM = 2
}

public struct NativeProviderEntry
{
    public ProviderKind Kind;
}

public struct NativeHostContext
{
}

public struct NativeHostWindow
{
    public delegate long WindowProc(uint message, ulong wParam, long lParam);

    private GCHandle m_proc;

    public NativeHostWindow(WindowProc proc)
    {
        m_proc = GCHandle.Alloc(proc);
    }

    public long SendMessage(uint message, ulong wParam, long lParam)
    {
        return ((WindowProc)m_proc.Target)(message, wParam, lParam);
    }

    // There is no message loop to queue on, so the message is handled at once.
    public bool PostMessage(uint message, ulong wParam, long lParam)
    {
        SendMessage(message, wParam, lParam);
        return true;
    }
}
