// Stand-in for the WPF pane library's contract (the file pane, action pane, preview and cloud share
// panes call these interfaces, which this project implements). That library is not here and WPF
// does not run here.
using System.Runtime.InteropServices;

namespace CloudStoragePicker.WPFUI
{
    public interface IWpfCallback
    {
        void OnFilePaneMaximizeButton(bool expand);
        void OnFilePaneHideButton();
        void OnFilePaneDivideWidth(bool divide);
        void OnFilePaneSelectionChanged(int selectedItemsCount);
        void OnActionButtonStateChange(ActionPaneButtonID id, bool state);
        void PreviewHandlerPath(PreviewData previewData);
        void OnPreparePreviewFullData();
        void OnSavePreviewChanges(PreviewSaveData saveData);
        void OnIgnorePreviewChanges();
        void OnActionPaneOpen();
        void OnActionButtonClick(ActionPaneButtonID id);
        bool OnOptionButtonClick(ActionPaneButtonID id);
        void OnActionEncryptionMethodChange(ActionPaneButtonID id, int state);
        int OnActionEncryptionMethodEnable();
        void OnPaneTabStops(int wparam, int lparam);
        void OnPaneGetOrientation();
        bool OnCreateDownloadList();
        void OnPaneUpdateRibbonCloudStates();
        void OnPaneUpdateRibbonSMStates();
        void OnPaneUpdateRibbonIMStates();
        void OnSetContextView(bool isExpand, bool disableManageFilePanel);
        bool OnPaneCheckNotificationRestrictions(int lparam);
        void OnActionLockQuavoTor(bool isLock);
        void OnActionGetNoftification();
        void OnActionPaneHideButton();
        void OnUndoExecute(bool canUndo);
        void OnActionPreviewButton(bool expand);
        void OnExpandPreviewButton(bool expand);
        void OnFilePaneSortColumnExecute(int sortColumn);
        void OnFilePaneSetViewExecute(int viewProperty);
        void OnFilePaneSortAscendingExecute();
        void OnFilePaneSortyDescendingExecute();
        void OnFilePaneTransform(int spid);
        bool ValidateQuavoTorVersionForPreview();
        void SetScrollbarShowOrHidden(bool isShow);
        void OnActionPanePreviewSelectChange(bool next);
        void OnFilePaneMoreFMOptions();
        void OnZipAndShareExecute();
        int CheckShareCloudLinkMethods();
        bool CheckShareWindowsCharmsSupport();
        void ShareCloudLinkToEmail();
        void ShareCloudLinkToIM();
        void ShareCloudLinkToSM();
        void ShareCloudLinkToWC();
        void ShareCloudLinkToClipboard();
        bool IsScheduleDeletionSupport();
        void OnAccountChanges();
        void ReplaceFilesWithZippedFiles(bool isReplaceZipsWithFileContent);
        bool ShowSharedFilesDialog();
        void SetZipPaneUnzipToFolder(bool isShowUnzipToFolder);
        void FilePaneLoadComplete();
        void ActionPaneLoadComplete();
        void SetManageFilesOptions(int opts);
        bool IsMoveCopyToZipFileCanceled();
        void OnSlideshowButtonPressed();
        void SetDeletionScheduleFlag(int flag);
        void OnFilePaneSetColumnsExecute();
    }

    public interface IWpfNotificationManager
    {
        bool IsEnable();
        bool CatchSocialMediaProviders();
        bool CatchIMProviders();
        bool EnumProvidersReset();
        bool EnumProvider();
        void SetupShareErrorInfo();
        void ShareSucess();
        string GetTempFolderPath();
        void SetWzAddrBook(System.IntPtr wzAddrBook);
    }

    public enum ActionPaneButtonID
    {
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class PreviewData
    {
        public string FilePath;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class PreviewSaveData
    {
        public string FilePath;
    }
}
