/*
 * Keeps the native share providers in one list per kind and lets the WPF component walk them as a
 * cursor. The caller selects a kind with CatchSocialMediaProviders or CatchIMProviders, resets
 * with EnumProvidersReset, and then advances with EnumProvider. SetupShareErrorInfo sends the
 * current provider's address to the host window, and ShareSucess reports completion for the
 * selected kind. Besides that cursor, it stores a native address-book pointer once, and Dispose
 * empties the lists and zeroes the counts through ReleaseProviders.
 */
using CloudStoragePicker.WPFUI;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class ShareNotificationManager : IWpfNotificationManager, IDisposable
{
    private const uint WM_COMMAND = 0x0111;
    private const ulong SetShareErrorInfoCommand = 9962;
    private const ulong UpdateProviderWorkflowCommand = 9963;

    /// <summary>
    /// Pointer to the native host window, not owned. m_socialProviderCount counts social-media
    /// providers and m_imProviderCount counts instant-messaging providers.
    /// </summary>
    private unsafe NativeHostWindow* mw_QuavoTor;
    private int m_socialProviderCount;
    private int m_imProviderCount;

    /// <summary>
    /// Provider addresses stored as long values, and GetProvider casts them back to
    /// NativeProviderEntry pointers.
    /// </summary>
    private readonly List<long> m_socialMemoryList;
    private readonly List<long> m_imMemoryList;

    // Enum all providers
    private ProviderKind m_kind;
    /// <summary>
    /// Set to -1 by EnumProvidersReset and pre-incremented by EnumProvider, so the first valid
    /// position after a reset is 0.
    /// </summary>
    private int m_itemPosition;
    private int m_nextIndex;
    private bool m_isFreeAccount;

    private bool m_IsAddressBookPopulated;

    string m_tempFolder;
    string m_zipPath;
    string m_zipFileOriginal;
    string m_shareTitle;
    string m_shareText;

    private unsafe NativeHostContext* m_wz_provider;
    /// <summary>
    /// Set only by SetWzAddrBook, and only while it is still null.
    /// </summary>
    private unsafe void* m_Wzaddrbook;

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    private bool HasWzEmailAddresses()
    {
        // True only while the address book has not been marked populated and IsSupportSmartShare()
        // reports true.
        return !m_IsAddressBookPopulated && IsSupportSmartShare();
    }

    public unsafe ShareNotificationManager(NativeHostWindow* hostWindow, NativeProviderEntry** providers, uint count)
    {
        mw_QuavoTor = hostWindow;
        m_socialProviderCount = 0;
        m_imProviderCount = 0;
        m_tempFolder = System.IO.Path.GetTempPath();

        m_socialMemoryList = new List<long>();
        m_imMemoryList = new List<long>();

        m_IsAddressBookPopulated = false;

        m_wz_provider = null;

        m_Wzaddrbook = null;

        // The four native references start as null here and are nulled again by ReleaseProviders.
        m_nativeRef1 = null;
        m_nativeRef2 = null;
        m_nativeRef3 = null;
        m_nativeRef4 = null;

        // Both counts are zero before SetProviders runs. count is cast to int, so a value above
        // int.MaxValue would turn negative.
        SetProviders(new IntPtr(providers), (int)count);
    }
    private unsafe void ReleaseProviders()
    {
        // After this, IsEnable and both Catch methods return false, and GetProvider returns null
        // for every position.
        m_socialMemoryList.Clear();
        m_imMemoryList.Clear();
        m_socialProviderCount = 0;
        m_imProviderCount = 0;
        m_nativeRef1 = null;
        m_nativeRef2 = null;
        m_nativeRef3 = null;
        m_nativeRef4 = null;
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual bool IsEnable()
    {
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
            // With three providers, the calls after a reset return true three times and then
            // false, and the position keeps growing on further calls.
            return ++this.m_itemPosition < this.m_socialProviderCount;
        }
        else
        {
            if (kind != ProviderKind.KindIM)
            {
                return false;
            }
            return ++this.m_itemPosition < this.m_imProviderCount;
        }
    }

    public unsafe virtual void SetupShareErrorInfo()
    {
        // An out-of-range position gives null from GetProvider, which is sent as lParam 0.
        long provPtr = (long)GetProvider(this.m_itemPosition);
        mw_QuavoTor->SendMessage(WM_COMMAND, SetShareErrorInfoCommand, provPtr);
    }

    public unsafe virtual void ShareSucess()
    {
        // For example, a kind whose value is 1 gives wParam 0x000126EB.
        ulong wparam = (uint)((ushort)this.m_kind << 16) | UpdateProviderWorkflowCommand; //high int is ProviderKind, low int is the command id

        mw_QuavoTor->SendMessage(WM_COMMAND, wparam, 0);
    }

    public virtual string GetTempFolderPath()
    {
        return this.m_tempFolder;
    }

    public unsafe virtual void SetWzAddrBook(IntPtr wzAddrBook)
    {
        // The first non-null pointer wins, and later calls are ignored. Passing IntPtr.Zero leaves
        // the field null, so a later call can still set it.
        if (this.m_Wzaddrbook == null) m_Wzaddrbook = wzAddrBook.ToPointer();
    }

    private unsafe NativeProviderEntry* GetProvider(int itemPosition)
    {
        ProviderKind kind = this.m_kind;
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


    #region IDisposable Pattern
    public void Dispose()
    {
        // ReleaseProviders runs on the disposing path. SuppressFinalize then tells the runtime
        // that no finalizer call is needed for this object.
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }
    protected virtual void ReleaseResources([MarshalAsAttribute(UnmanagedType.U1)] bool disposing)
    {
        // Providers are released only when called from Dispose, not when disposing is false.
        if (disposing)
        {
            this.ReleaseProviders();
        }
    }
    #endregion
}
