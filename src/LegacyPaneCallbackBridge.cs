/*
 * Forwards calls from the WPF pane component to a native host window. Each IWpfCallback method
 * becomes a WM_COMMAND message sent to the NativeHostWindow pointer given to the constructor. A
 * method picks one command id and packs its arguments into wParam or lParam: booleans become 0 or
 * 1, and two small values share one parameter as high and low 16-bit words. Every bool-returning
 * method is true only when the host replies exactly 1. The two structure-passing methods copy a
 * managed object into a temporary unmanaged block that lives only for the send, and the class
 * keeps no state besides the host pointer.
 */
using CloudStoragePicker.V205.WPFUI;
using System;
using System.Runtime.InteropServices;

//wz archive explorer callback object to wpf component
internal class LegacyPaneCallbackBridge : IWpfCallback
{
    /// <summary>
    /// Win32 WM_COMMAND message id, used by every call in this class with the per-method value in
    /// wParam.
    /// </summary>
    private const uint WM_COMMAND = 0x0111;

    /// <summary>
    /// Command ids the host dispatches on. They travel in wParam, and NewArchiveCommand is also the
    /// low word that OnFilePaneTransform combines with a spid.
    /// </summary>
    private const ulong SetPreviewDataCommand = 9896;
    private const ulong ActionPaneNotificationCommand = 9898;
    private const ulong UpdateCloudCommandsStateCommand = 9923;
    private const ulong GetConfigurationCommand = 9924;
    private const ulong GetEncryptionMethodCommand = 9938;
    private const ulong MaximizeFilePaneCommand = 9942;
    private const ulong DivideFilePaneCommand = 9946;
    private const ulong ControlStateChangedCommand = 9954;
    private const ulong CreateDownloadCloudMapCommand = 9956;
    private const ulong UpdateSMCommandsStateCommand = 9960;
    private const ulong UpdateIMCommandsStateCommand = 9961;
    private const ulong LockCloudUICommand = 9966;
    private const ulong CheckNotificationRestrictionsCommand = 9969;
    private const ulong OnOffStateChangedCommand = 9971;
    private const ulong HandleControlMessageCommand = 9973;
    private const ulong SetContextViewCommand = 9978;
    private const ulong UndoRestoreFilePaneCommand = 12002;
    private const ulong SortByColumnCommand = 12017;
    private const ulong SortAscendingCommand = 12019;
    private const ulong SetViewCommand = 12036;
    private const ulong PreviewSelectionChangedCommand = 12039;
    private const ulong NewArchiveCommand = 12042;
    private const ulong MoreFileSystemOptionsCommand = 12043;
    private const ulong SetScrollbarVisibilityCommand = 12089;
    private const ulong ValidateVersionForPreviewCommand = 12091;
    private const ulong IgnorePreviewChangesCommand = 12093;
    private const ulong ActionPaneOpenedCommand = 12094;
    private const ulong SavePreviewChangesCommand = 12095;
    private const ulong PreparePreviewFullDataCommand = 12096;
    private const ulong OnOffPreviewCommand = 12098;
    private const ulong ZipShareExecuteCommand = 12100;

    /// <summary>
    /// Host window that receives every message. Each method dereferences it directly, so the
    /// constructor's pointer must stay valid for as long as the bridge is used.
    /// </summary>
    unsafe NativeHostWindow* mw_QuavoTor;

    public unsafe LegacyPaneCallbackBridge(NativeHostWindow* quavotor)
    {
        mw_QuavoTor = quavotor;
    }

    public virtual unsafe void OnFilePaneMaximizeButton([MarshalAsAttribute(UnmanagedType.U1)] bool expand)
    {
        // true is sent as lParam 1 and false as 0, and the host's reply is ignored.
        int expand_int = expand ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, MaximizeFilePaneCommand, expand_int);
    }
    public virtual unsafe void OnFilePaneDivideWidth([MarshalAsAttribute(UnmanagedType.U1)] bool divide)
    {
        int divide_int = divide == true ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, DivideFilePaneCommand, divide_int);
    }
    public virtual unsafe void OnFilePaneSelectionChanged(int selectedItemsCount)
    {
        // The selected-item count goes into lParam unchanged, so an empty selection sends 0.
        mw_QuavoTor->SendMessage(WM_COMMAND, ControlStateChangedCommand, selectedItemsCount);
    }
    public virtual unsafe void OnActionButtonStateChange(CloudStoragePicker.V205.WPFUI.ActionPaneButtonID id, [MarshalAsAttribute(UnmanagedType.U1)] bool state)
    {
        int state_int = state == true ? 1 : 0;
        //LPARAM could contain 2 int
        //high int is ActionPaneButtonID, low int is true/false state
        long lparam = (uint)((ushort)id << 16) | (ushort)state_int;

        // For example, button id 5 with state true packs to 0x00050001. The id is cut to its low
        // 16 bits, and the uint cast keeps ids from 0x8000 upward from making the long negative.
        mw_QuavoTor->SendMessage(WM_COMMAND, OnOffStateChangedCommand, lparam);
    }
    public virtual unsafe void PreviewHandlerPath(PreviewData previewData)
    {

        // A non-null object is marshaled into a fresh unmanaged block whose address goes in
        // lParam. A null object still sends the command, with lParam 0.
        if (previewData != null)
        {
            IntPtr intptr = Marshal.AllocHGlobal(Marshal.SizeOf(previewData));
            // fDeleteOld is false because the block was just allocated and holds no earlier
            // structure to release.
            Marshal.StructureToPtr(previewData, intptr, false);

            mw_QuavoTor->SendMessage(WM_COMMAND, SetPreviewDataCommand, (long)intptr);

            // The block is released as soon as the send returns, so the host must copy anything it
            // needs while handling the message. DestroyStructure frees memory the marshaler
            // allocated for reference fields, so it must run before FreeHGlobal releases the block
            // itself.
            Marshal.DestroyStructure(intptr, previewData.GetType());
            Marshal.FreeHGlobal(intptr);
        }
        else
        {
            mw_QuavoTor->SendMessage(WM_COMMAND, SetPreviewDataCommand, 0);
        }
    }
    public virtual unsafe void OnPreparePreviewFullData()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, PreparePreviewFullDataCommand, 0);
    }
    public virtual unsafe void OnSavePreviewChanges(PreviewSaveData saveData)
    {
        // Same marshaling as PreviewHandlerPath, but a null saveData sends no message at all.
        if (saveData != null)
        {
            IntPtr intptr = Marshal.AllocHGlobal(Marshal.SizeOf(saveData));
            Marshal.StructureToPtr(saveData, intptr, false);

            mw_QuavoTor->SendMessage(WM_COMMAND, SavePreviewChangesCommand, (long)intptr);

            Marshal.DestroyStructure(intptr, saveData.GetType());
            Marshal.FreeHGlobal(intptr);
        }
    }
    public virtual unsafe void OnIgnorePreviewChanges()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, IgnorePreviewChangesCommand, 0);
    }
    public virtual unsafe void OnActionPaneOpen()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, ActionPaneOpenedCommand, 0);
    }
    public virtual unsafe void OnActionButtonClick(CloudStoragePicker.V205.WPFUI.ActionPaneButtonID id)
    {
        // The button id goes in the high word and the low word stays 0, so id 5 gives 0x00050000.
        // The uint cast keeps ids from 0x8000 upward positive.
        int param = (ushort)id;
        param = param << 16;
        mw_QuavoTor->SendMessage(WM_COMMAND, HandleControlMessageCommand, (uint)param);
    }
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool OnOptionButtonClick(CloudStoragePicker.V205.WPFUI.ActionPaneButtonID id)
    {
        int param = (ushort)id;
        param = param << 16;

        // Same message as OnActionButtonClick. The result is true only when the host replies
        // exactly 1, so a reply of 0 or 2 both give false.
        return mw_QuavoTor->SendMessage(WM_COMMAND, HandleControlMessageCommand, (uint)param) == 1;
    }

    public virtual unsafe void OnActionEncryptionMethodChange(CloudStoragePicker.V205.WPFUI.ActionPaneButtonID id, int state)
    {
        // This shares HandleControlMessageCommand with the button clicks but carries the method
        // value in the low word, cut to 16 bits. Id 7 with state 2 gives 0x00070002.
        long param = (uint)((ushort)id << 16) | (ushort)state;
        mw_QuavoTor->SendMessage(WM_COMMAND, HandleControlMessageCommand, param);
    }

    public virtual unsafe int OnActionEncryptionMethodEnable()
    {
        // The host's reply is truncated to int and returned as is.
        return (int)mw_QuavoTor->SendMessage(WM_COMMAND, GetEncryptionMethodCommand, 0);
    }

    public virtual unsafe void OnPaneTabStops(int wparam, int lparam)
    {
        // The caller supplies the command id itself. Both ints are cast to uint, so a negative
        // value goes out as its unsigned bit pattern, for example -1 as 0xFFFFFFFF.
        mw_QuavoTor->SendMessage(WM_COMMAND, (uint)wparam, (uint)lparam);
    }
    public virtual unsafe void OnPaneGetOrientation()
    {
        // The host's reply is discarded, so any result of this request has to reach the pane by
        // another path.
        mw_QuavoTor->SendMessage(WM_COMMAND, GetConfigurationCommand, 0);
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool OnCreateDownloadList()
    {
        // True only for a reply of exactly 1.
        return mw_QuavoTor->SendMessage(WM_COMMAND, CreateDownloadCloudMapCommand, 0) == 1;
    }
    public virtual unsafe void OnPaneUpdateRibbonCloudStates()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, UpdateCloudCommandsStateCommand, 0);
    }
    public virtual unsafe void OnPaneUpdateRibbonSMStates()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, UpdateSMCommandsStateCommand, 0);
    }
    public virtual unsafe void OnPaneUpdateRibbonIMStates()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, UpdateIMCommandsStateCommand, 0);
    }

    public virtual unsafe void OnSetContextView([MarshalAsAttribute(UnmanagedType.U1)] bool isExpand, [MarshalAsAttribute(UnmanagedType.U1)] bool disableManageFilePanel)
    {
        int param_l = isExpand == true ? 1 : 0;
        int param_w = disableManageFilePanel == true ? 1 : 0;

        // The high word is disableManageFilePanel and the low word is isExpand. isExpand true with
        // the panel enabled gives 0x00000001, and both true give 0x00010001.
        long lparam = (uint)((ushort)param_w << 16) | (ushort)param_l;
        mw_QuavoTor->SendMessage(WM_COMMAND, SetContextViewCommand, lparam);
    }
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool OnPaneCheckNotificationRestrictions(int lparam)
    {
        // The int is cast to uint before sending, and the result is true only when the host
        // answers 1.
        return mw_QuavoTor->SendMessage(WM_COMMAND, CheckNotificationRestrictionsCommand, (uint)lparam) == 1;
    }

    public virtual unsafe void OnActionLockQuavoTor([MarshalAsAttribute(UnmanagedType.U1)] bool isLock)
    {
        int param = isLock == true ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, LockCloudUICommand, param);
    }
    public virtual unsafe void OnActionGetNoftification()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, ActionPaneNotificationCommand, 0);
    }
    public virtual unsafe void OnUndoExecute([MarshalAsAttribute(UnmanagedType.U1)] bool canUndo)
    {
        int param = canUndo == true ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, UndoRestoreFilePaneCommand, param);
    }
    public virtual unsafe void OnActionPreviewButton([MarshalAsAttribute(UnmanagedType.U1)] bool expand)
    {
        int param = expand == true ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, OnOffPreviewCommand, param);
    }

    public virtual unsafe void OnFilePaneSortColumnExecute(int sortColumn)
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, SortByColumnCommand, sortColumn);
    }
    public virtual unsafe void OnFilePaneSetViewExecute(int viewProperty)
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, SetViewCommand, viewProperty);
    }
    public virtual unsafe void OnFilePaneSortAscendingExecute()
    {
        // Ascending and descending share SortAscendingCommand; lParam 1 asks for ascending and 0
        // for descending.
        mw_QuavoTor->SendMessage(WM_COMMAND, SortAscendingCommand, 1);
    }
    public virtual unsafe void OnFilePaneSortyDescendingExecute()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, SortAscendingCommand, 0);
    }
    public virtual unsafe void OnFilePaneTransform(int spid)
    {
        // Only spid 42 and 3 reach the send, and any other value returns without a message.
        switch (spid)
        {
            case 42:
                break;
            case 3:
                break;
            default:
                return;
        }

        // For example, spid 42 gives wParam 0x002A2F0A.
        mw_QuavoTor->SendMessage(WM_COMMAND, (uint)((ushort)spid << 16) | NewArchiveCommand, 0);
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool ValidateQuavoTorVersionForPreview()
    {
        // True only when the host replies exactly 1.
        return mw_QuavoTor->SendMessage(WM_COMMAND, ValidateVersionForPreviewCommand, 0) == 1;
    }
    public virtual unsafe void SetScrollbarShowOrHidden([MarshalAsAttribute(UnmanagedType.U1)] bool isShow)
    {
        int param = isShow == true ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, SetScrollbarVisibilityCommand, param);
    }
    public virtual unsafe void OnActionPanePreviewSelectChange([MarshalAsAttribute(UnmanagedType.U1)] bool next)
    {
        int param = next == true ? 1 : 0;
        // This is posted instead of sent, and no result is read. true maps to lParam 1 and false
        // to 0.
        mw_QuavoTor->PostMessage(WM_COMMAND, PreviewSelectionChangedCommand, param);
    }

    public virtual unsafe void OnFilePaneMoreFMOptions()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, MoreFileSystemOptionsCommand, 0);
    }
    public virtual unsafe void OnZipAndShareExecute()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, ZipShareExecuteCommand, 0);
    }


}
