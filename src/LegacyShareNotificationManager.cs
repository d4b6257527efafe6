/*
 * Exposes the native share providers to the WPF component as a cursor, one list per provider kind.
 * The caller picks a kind with CatchSocialMediaProviders or CatchIMProviders, calls
 * EnumProvidersReset, then advances with EnumProvider. SetupShareErrorInfo sends the provider at
 * the current position to the host window, and ShareSuccess reports completion for the selected
 * kind. The constructor zeroes both counts before handing the native array and count to
 * SetProviders.
 */
using CloudStoragePicker.V205.WPFUI;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class LegacyShareNotificationManager : IWpfNotificationManager
{
    private const uint WM_COMMAND = 0x0111;
    private const ulong SetShareErrorInfoCommand = 9962;
    private const ulong UpdateProviderWorkflowCommand = 9963;

    /// <summary>
    /// Host window that receives the share messages. It is dereferenced directly and must outlive
    /// this object.
    /// </summary>
    private unsafe NativeHostWindow* mw_QuavoTor;
    private int m_socialProviderCount;
    private int m_imProviderCount;

    /// <summary>
    /// Each entry is a NativeProviderEntry address stored as a long, and GetProvider casts it back
    /// to a pointer.
    /// </summary>
    private readonly List<long> m_socialMemoryList = new List<long>();
    private readonly List<long> m_imMemoryList = new List<long>();

    // Enum all providers
    private ProviderKind m_kind;
    /// <summary>
    /// Cursor into the list of the current kind. EnumProvidersReset sets it to -1, and EnumProvider
    /// pre-increments it.
    /// </summary>
    private int m_itemPosition;
    private int m_nextIndex;
    private bool m_isFreeAccount;


    string m_tempFolder;
    string m_zipPath;
    string m_zipFileOriginal;
    string m_shareTitle;
    string m_shareText;

    public unsafe LegacyShareNotificationManager(NativeHostWindow* hostWindow, NativeProviderEntry** providers, uint count)
    {
        mw_QuavoTor = hostWindow;
        m_socialProviderCount = 0;
        m_imProviderCount = 0;
        m_tempFolder = System.IO.Path.GetTempPath();

        // count is cast to int, so a value above int.MaxValue arrives negative.
        SetProviders(new IntPtr(providers), (int)count);

    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual bool IsEnable()
    {
        // True when either kind has at least one provider.
        return m_socialProviderCount > 0 || m_imProviderCount > 0;
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual bool CatchSocialMediaProviders()
    {
        m_kind = ProviderKind.KindSM;
        return m_socialProviderCount > 0;
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual bool CatchIMProviders()
    {
        m_kind = ProviderKind.KindIM;
        return m_imProviderCount > 0;
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual bool EnumProvidersReset()
    {
        m_itemPosition = -1;    // init
        m_nextIndex = -1;       // init
        return true;
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual bool EnumProvider()
    {
        ProviderKind kind = this.m_kind;
        if (kind == ProviderKind.KindSM)
        {
            // Pre-increment: after a reset, the first call moves to 0. With two providers the
            // calls return true, true, false and leave the position at 2, and later calls keep
            // raising it and return false. On a new object that was never reset, the position
            // starts at 0, so the first call lands on 1.
            return ++this.m_itemPosition < this.m_socialProviderCount;
        }
        else
        {
            if (kind != ProviderKind.KindIM)
            {
                // Any kind other than the two provider kinds ends the enumeration at once.
                return false;
            }
            return ++this.m_itemPosition < this.m_imProviderCount;
        }
    }

    public unsafe virtual void SetupShareErrorInfo()
    {
        // When the position is out of range, GetProvider returns null, which is sent as lParam 0.
        long provPtr = (long)GetProvider(this.m_itemPosition);
        mw_QuavoTor->SendMessage(WM_COMMAND, SetShareErrorInfoCommand, provPtr);
    }

    public unsafe virtual void ShareSuccess()
    {
        // For example, a kind whose value is 2 gives wParam 0x000226EB.
        ulong wparam = (uint)((ushort)this.m_kind << 16) | UpdateProviderWorkflowCommand; //high int is ProviderKind, low int is the command id

        mw_QuavoTor->SendMessage(WM_COMMAND, wparam, 0);
    }

    public virtual string GetTempFolderPath()
    {
        return this.m_tempFolder;
    }

    private unsafe NativeProviderEntry* GetProvider(int itemPosition)
    {
        ProviderKind kind = this.m_kind;
        // The range check keeps the list indexer from throwing at -1 or once EnumProvider has run
        // past the end.
        if (kind == ProviderKind.KindSM && itemPosition > -1 && itemPosition < this.m_socialProviderCount)
        {
            return (NativeProviderEntry*)this.m_socialMemoryList[itemPosition];
        }
        if (kind == ProviderKind.KindIM && itemPosition > -1 && itemPosition < this.m_imProviderCount)
        {
            return (NativeProviderEntry*)this.m_imMemoryList[itemPosition];
        }
        return null;
    }
}
