/*
 * Bridges the WPF pane component to a native host window by turning each IWpfCallback method into
 * a WM_COMMAND message on the NativeHostWindow pointer given to the constructor. Each method sends
 * one command id, packing booleans as 0 or 1 and pairs of small values as high and low 16-bit
 * words. Results are read in two ways: some methods count a reply of 1 as true, others a reply of
 * 0. Preview and save data are marshaled into unmanaged memory that is freed right after the send.
 * Three notifications are posted rather than sent, and nothing but the host pointer is kept
 * between calls.
 */
using CloudStoragePicker.WPFUI;
using System;
using System.Runtime.InteropServices;

//wz archive explorer callback object to wpf component
internal class PaneCallbackBridge : IWpfCallback
{
    /// <summary>
    /// Win32 WM_COMMAND message id. Every method uses it, with the command id (or, in
    /// OnPaneTabStops, the caller's value) in wParam.
    /// </summary>
    private const uint WM_COMMAND = 0x0111;

    /// <summary>
    /// Command ids carried in wParam. NewArchiveCommand also forms the low word of the value
    /// OnFilePaneTransform sends.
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
    private const ulong ReplaceFilesPaneCommand = 12045;
    private const ulong ShowSharedFilesDialogCommand = 12050;
    private const ulong HideFilePaneCommand = 12052;
    private const ulong FilePaneLoadCompleteCommand = 12082;
    private const ulong ActionPaneLoadCompleteCommand = 12083;
    private const ulong AccountChangesCommand = 12087;
    private const ulong SetScrollbarVisibilityCommand = 12089;
    private const ulong ValidateVersionForPreviewCommand = 12091;
    private const ulong IgnorePreviewChangesCommand = 12093;
    private const ulong ActionPaneOpenedCommand = 12094;
    private const ulong SavePreviewChangesCommand = 12095;
    private const ulong PreparePreviewFullDataCommand = 12096;
    private const ulong OnOffPreviewCommand = 12098;
    private const ulong ZipShareExecuteCommand = 12100;
    private const ulong CheckShareCloudLinkMethodsCommand = 12101;
    private const ulong ShareCloudLinkToEmailCommand = 12102;
    private const ulong ShareCloudLinkToIMCommand = 12103;
    private const ulong ShareCloudLinkToSMCommand = 12104;
    private const ulong ShareCloudLinkToClipboardCommand = 12105;
    private const ulong ShareCloudLinkToWCCommand = 12106;
    private const ulong CheckCharmCommand = 12107;
    private const ulong HideActionPaneCommand = 12108;
    private const ulong IsMoveCopyCancelledCommand = 12109;
    private const ulong ExpandPreviewCommand = 12110;
    private const ulong SupportScheduleDeletionCommand = 12122;
    private const ulong SetDeleteScheduleCommand = 12125;
    private const ulong SetPaneActionFlagCommand = 12140;
    private const ulong ManageFilesPaneOptionsCommand = 12142;
    private const ulong SlideshowButtonClickCommand = 12144;
    private const ulong ListColumnsExecutedCommand = 12146;

    /// <summary>
    /// Host window that receives every message. It is dereferenced without a check, so the pointer
    /// must stay valid for the bridge's lifetime.
    /// </summary>
    unsafe NativeHostWindow* mw_QuavoTor;

    public unsafe PaneCallbackBridge(NativeHostWindow* quavotor)
    {
        mw_QuavoTor = quavotor;
    }

    public virtual unsafe void OnFilePaneMaximizeButton([MarshalAsAttribute(UnmanagedType.U1)] bool expand)
    {
        // lParam is 1 to maximize and 0 otherwise, and the reply is ignored.
        int expand_int = expand ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, MaximizeFilePaneCommand, expand_int);
    }
    public virtual unsafe void OnFilePaneHideButton()
    {
        // No arguments: the command id alone tells the host what happened.
        mw_QuavoTor->SendMessage(WM_COMMAND, HideFilePaneCommand, 0);
    }
    public virtual unsafe void OnFilePaneDivideWidth([MarshalAsAttribute(UnmanagedType.U1)] bool divide)
    {
        int divide_int = divide == true ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, DivideFilePaneCommand, divide_int);
    }
    public virtual unsafe void OnFilePaneSelectionChanged(int selectedItemsCount)
    {
        // The count is passed through unchanged, so an empty selection sends 0.
        mw_QuavoTor->SendMessage(WM_COMMAND, ControlStateChangedCommand, selectedItemsCount);
    }
    public virtual unsafe void OnActionButtonStateChange(ActionPaneButtonID id, [MarshalAsAttribute(UnmanagedType.U1)] bool state)
    {
        int state_int = state == true ? 1 : 0;
        //LPARAM could contain 2 int
        //high int is ActionPaneButtonID, low int is true/false state
        long lparam = (uint)((ushort)id << 16) | (ushort)state_int;
        // For example, id 9 with state false packs to 0x00090000. The uint cast keeps an id of
        // 0x8000 or more from turning the long negative.
        mw_QuavoTor->SendMessage(WM_COMMAND, OnOffStateChangedCommand, lparam);
    }
    public virtual unsafe void PreviewHandlerPath(PreviewData previewData)
    {
        // A non-null object is marshaled and its address sent, while null still sends the command
        // with lParam 0.
        if (previewData != null)
        {
            IntPtr intptr = Marshal.AllocHGlobal(Marshal.SizeOf(previewData));
            // fDeleteOld is false because the freshly allocated block holds no earlier structure.
            Marshal.StructureToPtr(previewData, intptr, false);

            mw_QuavoTor->SendMessage(WM_COMMAND, SetPreviewDataCommand, (long)intptr);

            // The memory is gone once the send returns, so the host must copy what it needs during
            // the message. DestroyStructure releases marshaler-allocated reference fields and has
            // to come before FreeHGlobal.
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
        // Unlike PreviewHandlerPath, a null saveData sends nothing.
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
    public virtual unsafe void OnActionButtonClick(ActionPaneButtonID id)
    {
        int param = (ushort)id;
        param = param << 16;
        // Id in the high word and 0 in the low word, so id 4 gives 0x00040000.
        mw_QuavoTor->SendMessage(WM_COMMAND, HandleControlMessageCommand, (uint)param);
    }
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool OnOptionButtonClick(ActionPaneButtonID id)
    {
        int param = (ushort)id;
        param = param << 16;
        // This sends the same message as OnActionButtonClick, but returns true only when the reply
        // is exactly 1.
        return mw_QuavoTor->SendMessage(WM_COMMAND, HandleControlMessageCommand, (uint)param) == 1;
    }

    public virtual unsafe void OnActionEncryptionMethodChange(ActionPaneButtonID id, int state)
    {
        //the high int of param is the button id, the low int of param is the encryption method
        long param = (uint)((ushort)id << 16) | (ushort)state;
        // For example, id 4 with method 3 gives 0x00040003. A method value above 0xFFFF loses its
        // upper bits.
        mw_QuavoTor->SendMessage(WM_COMMAND, HandleControlMessageCommand, param);
    }

    public virtual unsafe int OnActionEncryptionMethodEnable()
    {
        // The host's reply, truncated to int, is returned directly.
        return (int)mw_QuavoTor->SendMessage(WM_COMMAND, GetEncryptionMethodCommand, 0);
    }

    public virtual unsafe void OnPaneTabStops(int wparam, int lparam)
    {
        // Both values come from the caller, including the command id. A negative int is sent as
        // its unsigned bit pattern, for example -1 as 0xFFFFFFFF.
        mw_QuavoTor->SendMessage(WM_COMMAND, (uint)wparam, (uint)lparam);
    }
    public virtual unsafe void OnPaneGetOrientation()
    {
        // The reply is discarded.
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
        int param_l = isExpand ? 1 : 0;
        int param_w = disableManageFilePanel ? 1 : 0;

        // disableManageFilePanel is the high word and isExpand the low word, so both true give
        // 0x00010001 and only isExpand gives 0x00000001.
        long lparam = (uint)((ushort)param_w << 16) | (ushort)param_l;
        mw_QuavoTor->SendMessage(WM_COMMAND, SetContextViewCommand, lparam);
    }
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool OnPaneCheckNotificationRestrictions(int lparam)
    {
        // The int is sent as uint, and only a reply of 1 gives true.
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
    public virtual unsafe void OnActionPaneHideButton()
    {
        // The host's reply is not read.
        mw_QuavoTor->SendMessage(WM_COMMAND, HideActionPaneCommand, 0);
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
    public virtual unsafe void OnExpandPreviewButton([MarshalAsAttribute(UnmanagedType.U1)] bool expand)
    {
        int param = expand == true ? 1 : 0;
        // Same packing as OnActionPreviewButton, but with ExpandPreviewCommand.
        mw_QuavoTor->SendMessage(WM_COMMAND, ExpandPreviewCommand, param);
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
        // Ascending and descending share SortAscendingCommand and differ only in lParam: 1 here, 0
        // in the descending method.
        mw_QuavoTor->SendMessage(WM_COMMAND, SortAscendingCommand, 1);
    }
    public virtual unsafe void OnFilePaneSortyDescendingExecute()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, SortAscendingCommand, 0);
    }
    public virtual unsafe void OnFilePaneTransform(int spid)
    {
        // Only spid 42, 3, 50 and 51 continue to the send, and any other value returns silently.
        // Spid 50 gives wParam 0x00322F0A and 51 gives 0x00332F0A.
        switch (spid)
        {
            case 42:
                break;
            case 3:
                break;
            case 50:
                break;
            case 51:
                break;
            default:
                return;
        }

        // The spid goes in the high word of wParam with NewArchiveCommand in the low word. For
        // example, spid 3 gives 0x00032F0A.
        mw_QuavoTor->SendMessage(WM_COMMAND, (uint)((ushort)spid << 16) | NewArchiveCommand, 0);
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool ValidateQuavoTorVersionForPreview()
    {
        return mw_QuavoTor->SendMessage(WM_COMMAND, ValidateVersionForPreviewCommand, 0) == 1;
    }
    public virtual unsafe void SetScrollbarShowOrHidden([MarshalAsAttribute(UnmanagedType.U1)] bool isShow)
    {
        // lParam 1 shows the scrollbar and 0 hides it.
        int param = isShow ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, SetScrollbarVisibilityCommand, param);
    }
    public virtual unsafe void OnActionPanePreviewSelectChange([MarshalAsAttribute(UnmanagedType.U1)] bool next)
    {
        int param = next == true ? 1 : 0;
        // This is posted rather than sent, and its result is never read. true gives lParam 1.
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

    public virtual unsafe int CheckShareCloudLinkMethods()
    {
        // The host's reply is returned as an int, with no interpretation here.
        return (int)mw_QuavoTor->SendMessage(WM_COMMAND, CheckShareCloudLinkMethodsCommand, 0);
    }


    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool CheckShareWindowsCharmsSupport()
    {
        // Unlike the methods that test for 1, this one is true only when the host replies 0, and
        // any nonzero reply gives false.
        return mw_QuavoTor->SendMessage(WM_COMMAND, CheckCharmCommand, 0) == 0;
    }
    public virtual unsafe void ShareCloudLinkToEmail()
    {
        // The five ShareCloudLinkTo methods each send their own command with lParam 0 and ignore
        // the reply.
        mw_QuavoTor->SendMessage(WM_COMMAND, ShareCloudLinkToEmailCommand, 0);
    }
    public virtual unsafe void ShareCloudLinkToIM()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, ShareCloudLinkToIMCommand, 0);
    }
    public virtual unsafe void ShareCloudLinkToSM()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, ShareCloudLinkToSMCommand, 0);
    }
    public virtual unsafe void ShareCloudLinkToWC()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, ShareCloudLinkToWCCommand, 0);
    }
    public virtual unsafe void ShareCloudLinkToClipboard()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, ShareCloudLinkToClipboardCommand, 0);
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool IsScheduleDeletionSupport()
    {
        // True only when the host replies 0.
        return mw_QuavoTor->SendMessage(WM_COMMAND, SupportScheduleDeletionCommand, 0) == 0;
    }

    public virtual unsafe void OnAccountChanges()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, AccountChangesCommand, 0);
    }
    public virtual unsafe void ReplaceFilesWithZippedFiles([MarshalAsAttribute(UnmanagedType.U1)] bool isReplaceZipsWithFileContent)
    {
        // true is sent as lParam 1 and false as 0.
        int lparam = isReplaceZipsWithFileContent == true ? 1 : 0;
        mw_QuavoTor->SendMessage(WM_COMMAND, ReplaceFilesPaneCommand, lparam);

    }

    //True if success, false if there are some issue in QuavoTor.
    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool ShowSharedFilesDialog()
    {
        // Only a reply of exactly 0 counts as success.
        return mw_QuavoTor->SendMessage(WM_COMMAND, ShowSharedFilesDialogCommand, 0) == 0;
    }

    public virtual unsafe void SetZipPaneUnzipToFolder([MarshalAsAttribute(UnmanagedType.U1)] bool isShowUnzipToFolder)
    {
        int lparam = isShowUnzipToFolder == true ? 1 : 0;
        // The 0 or 1 value is cast to ushort before sending, which leaves it unchanged.
        mw_QuavoTor->SendMessage(WM_COMMAND, SetPaneActionFlagCommand, (ushort)lparam);
    }

    public virtual unsafe void FilePaneLoadComplete()
    {
        // Both load-complete notifications are posted, and no reply is read.
        mw_QuavoTor->PostMessage(WM_COMMAND, FilePaneLoadCompleteCommand, 0);
    }
    public virtual unsafe void ActionPaneLoadComplete()
    {
        mw_QuavoTor->PostMessage(WM_COMMAND, ActionPaneLoadCompleteCommand, 0);
    }

    public virtual unsafe void SetManageFilesOptions(int opts)
    {
        // The options value is passed through unchanged as lParam.
        mw_QuavoTor->SendMessage(WM_COMMAND, ManageFilesPaneOptionsCommand, opts);
    }

    [return: MarshalAsAttribute(UnmanagedType.U1)]
    public virtual unsafe bool IsMoveCopyToZipFileCanceled()
    {
        // True when the host replies 0, and any other reply gives false.
        return mw_QuavoTor->SendMessage(WM_COMMAND, IsMoveCopyCancelledCommand, 0) == 0;
    }
    public virtual unsafe void OnSlideshowButtonPressed()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, SlideshowButtonClickCommand, 0);
    }
    public virtual unsafe void SetDeletionScheduleFlag(int flag)
    {
        // The flag goes into lParam as given.
        mw_QuavoTor->SendMessage(WM_COMMAND, SetDeleteScheduleCommand, flag);
    }
    public virtual unsafe void OnFilePaneSetColumnsExecute()
    {
        mw_QuavoTor->SendMessage(WM_COMMAND, ListColumnsExecutedCommand, 0);
    }
}
