/*
 * Checks the exact WM_COMMAND messages the two pane bridges send to a RecordingHost window, which
 * records each (message, wParam, lParam) and answers with its Answer field. xUnit builds a new
 * instance for every test, so Received starts empty and holds the messages of both bridges in call
 * order. The cases cover two values packed into one parameter, preview blocks read during the
 * call, how a host answer becomes a bool, and which spids a transform forwards.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using Wpf = CloudStoragePicker.WPFUI;
using V205 = CloudStoragePicker.V205.WPFUI;

public unsafe class PaneCallbackBridgeTests
{
    private const uint WM_COMMAND = 0x0111;
    private readonly RecordingHost host = new RecordingHost();
    private readonly Wpf.IWpfCallback panes;
    private readonly V205.IWpfCallback legacyPanes;

    public PaneCallbackBridgeTests()
    {
        panes = new PaneCallbackBridge(host.Window);
        legacyPanes = new LegacyPaneCallbackBridge(host.Window);
    }

    [Fact]
    public void FilePaneMaximizeReachesHost()
    {
        panes.OnFilePaneMaximizeButton(true);

        Assert.Equal((WM_COMMAND, 9942ul, 1L), Assert.Single(host.Received));
    }

    [Fact]
    public void ActionButtonStatePacksIdAndState()
    {
        panes.OnActionButtonStateChange((Wpf.ActionPaneButtonID)5, true);

        // Id in the high word, state in the low: (5 << 16) | 1 = 0x00050001.
        Assert.Equal((WM_COMMAND, 9971ul, 0x00050001L), Assert.Single(host.Received));
    }

    [Fact]
    public void PreviewBlocksCarryTheirPathDuringTheCall()
    {
        string path = null;
        // DuringCall runs inside the host procedure, while the block behind lParam is in use; its
        // first pointer-sized field is read as a UTF-16 path.
        host.DuringCall = lParam => path = Marshal.PtrToStringUni(Marshal.ReadIntPtr((IntPtr)lParam));

        panes.PreviewHandlerPath(new Wpf.PreviewData { FilePath = "docs/a.txt" });
        Assert.Equal(9896ul, host.Received[0].WParam);
        Assert.Equal("docs/a.txt", path);

        panes.OnSavePreviewChanges(new Wpf.PreviewSaveData { FilePath = "docs/b.txt" });
        Assert.Equal(12095ul, host.Received[1].WParam);
        Assert.Equal("docs/b.txt", path);
    }

    [Fact]
    public void QueriesReturnHostAnswer()
    {
        host.Answer = 1;
        Assert.True(panes.OnCreateDownloadList());
        host.Answer = 0;
        Assert.False(panes.OnCreateDownloadList());
        host.Answer = 6;
        Assert.Equal(6, panes.CheckShareCloudLinkMethods());
        Assert.Equal(new[] { 9956ul, 9956ul, 12101ul }, host.Received.ConvertAll(m => m.WParam));
    }

    [Fact]
    public void LegacyBridgeReachesHost()
    {
        legacyPanes.OnFilePaneSelectionChanged(3);

        Assert.Equal((WM_COMMAND, 9954ul, 3L), Assert.Single(host.Received));
    }

    /// <summary>
    /// trueAnswer is the host answer that makes the query true: 1 for the first three queries, 0
    /// for the last four; 1 - trueAnswer gives the other one.
    /// </summary>
    [Theory]
    [InlineData(nameof(Wpf.IWpfCallback.OnOptionButtonClick), 1)]
    [InlineData(nameof(Wpf.IWpfCallback.OnPaneCheckNotificationRestrictions), 1)]
    [InlineData(nameof(Wpf.IWpfCallback.ValidateQuavoTorVersionForPreview), 1)]
    [InlineData(nameof(Wpf.IWpfCallback.CheckShareWindowsCharmsSupport), 0)]
    [InlineData(nameof(Wpf.IWpfCallback.IsScheduleDeletionSupport), 0)]
    [InlineData(nameof(Wpf.IWpfCallback.ShowSharedFilesDialog), 0)]
    [InlineData(nameof(Wpf.IWpfCallback.IsMoveCopyToZipFileCanceled), 0)]
    public void HostAnswerThatMeansTrue(string query, long trueAnswer)
    {
        var method = typeof(Wpf.IWpfCallback).GetMethod(query);
        // Activator.CreateInstance gives the default for each value-type parameter (0 for int, 0
        // for the enum), which is all these queries take.
        object[] arguments = Array.ConvertAll(method.GetParameters(), p => Activator.CreateInstance(p.ParameterType));

        host.Answer = trueAnswer;
        Assert.True((bool)method.Invoke(panes, arguments));
        host.Answer = 1 - trueAnswer;
        Assert.False((bool)method.Invoke(panes, arguments));
    }

    [Fact]
    public void TwoValuesPackIntoOneParameter()
    {
        panes.OnSetContextView(false, true);
        // 0x8001 << 16 sets bit 31; the expected 0x80010003L is positive, so the packed value must
        // not be sign-extended.
        panes.OnActionEncryptionMethodChange((Wpf.ActionPaneButtonID)0x8001, 3);
        panes.OnActionButtonClick((Wpf.ActionPaneButtonID)0x8001);

        Assert.Equal(new[] { (WM_COMMAND, 9978ul, 0x00010000L), (WM_COMMAND, 9973ul, 0x80010003L), (WM_COMMAND, 9973ul, 0x80010000L) },
            host.Received);
    }

    [Theory]
    [InlineData(false, 42, true)]
    [InlineData(false, 3, true)]
    [InlineData(false, 50, true)]
    [InlineData(false, 51, true)]
    [InlineData(false, 7, false)]
    [InlineData(true, 42, true)]
    [InlineData(true, 3, true)]
    [InlineData(true, 50, false)]
    public void TransformForwardsOnlyKnownSpids(bool legacy, int spid, bool forwarded)
    {
        if (legacy)
        {
            legacyPanes.OnFilePaneTransform(spid);
        }
        else
        {
            panes.OnFilePaneTransform(spid);
        }

        // A forwarded spid goes in the high word over command 12042, e.g. (42 << 16) | 12042 =
        // 2764554; the other cases send nothing.
        Assert.Equal(forwarded ? new[] { (WM_COMMAND, ((ulong)spid << 16) | 12042, 0L) } : Array.Empty<(uint, ulong, long)>(),
            host.Received);
    }

    [Fact]
    public void NullPreviewSendsZeroAndNullSaveSendsNothing()
    {
        // Null preview data still sends 9896 with lParam 0, while null save data sends no message.
        panes.PreviewHandlerPath(null);
        panes.OnSavePreviewChanges(null);

        Assert.Equal((WM_COMMAND, 9896ul, 0L), Assert.Single(host.Received));
    }
}
