/*
 * Checks how the share managers sort the host's provider entries and report them to the host
 * window. After CatchSocialMediaProviders or CatchIMProviders picks a list, EnumProvidersReset and
 * EnumProvider step through it, and each SetupShareErrorInfo sends command 9962 with the current
 * entry's address as lParam, or 0 when no entry is current.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Wpf = CloudStoragePicker.WPFUI;
using V205 = CloudStoragePicker.V205.WPFUI;

public unsafe class ShareNotificationManagerTests
{
    private readonly RecordingHost host = new RecordingHost();
    /// <summary>
    /// Kind 0 is neither SM nor IM, so it is skipped: the social-media list is providers[0] and
    /// [3], in array order, and the instant-messaging list is providers[1].
    /// </summary>
    private readonly NativeProviderEntry** providers =
        RecordingHost.Providers(ProviderKind.KindSM, ProviderKind.KindIM, 0, ProviderKind.KindSM);

    // Enumerates as the share pane does and returns the provider addresses the host was sent.
    private List<long> ErrorInfoSent(Func<bool> reset, Func<bool> next, Action setupShareErrorInfo)
    {
        // Clearing drops earlier messages, so only those of this enumeration are returned.
        host.Received.Clear();
        reset();
        while (next())
        {
            setupShareErrorInfo();
        }
        Assert.All(host.Received, m => Assert.Equal(9962ul, m.WParam));
        return host.Received.ConvertAll(m => m.LParam);
    }

    [Fact]
    public void SortsProvidersByKindAndReportsEach()
    {
        Wpf.IWpfNotificationManager manager = new ShareNotificationManager(host.Window, providers, 4);

        Assert.True(manager.CatchSocialMediaProviders());
        Assert.Equal(new[] { (long)providers[0], (long)providers[3] }, ErrorInfoSent(manager.EnumProvidersReset, manager.EnumProvider, manager.SetupShareErrorInfo));
        Assert.True(manager.CatchIMProviders());
        Assert.Equal(new[] { (long)providers[1] }, ErrorInfoSent(manager.EnumProvidersReset, manager.EnumProvider, manager.SetupShareErrorInfo));

        manager.ShareSucess();
        // After the IM pass ShareSucess sends (2 << 16) | 9963 = 141035; the legacy test expects 1
        // in the high word after a social-media pass.
        Assert.Equal((2ul << 16) | 9963, host.Received[^1].WParam);
    }

    [Fact]
    public void LegacySortsProvidersByKindAndReportsEach()
    {
        V205.IWpfNotificationManager manager = new LegacyShareNotificationManager(host.Window, providers, 4);

        Assert.True(manager.CatchSocialMediaProviders());
        Assert.Equal(new[] { (long)providers[0], (long)providers[3] }, ErrorInfoSent(manager.EnumProvidersReset, manager.EnumProvider, manager.SetupShareErrorInfo));

        manager.ShareSuccess();
        Assert.Equal((1ul << 16) | 9963, host.Received[^1].WParam);
    }

    [Fact]
    public void WithoutProvidersNothingIsEnabled()
    {
        // One entry of kind 0 leaves both lists empty.
        var manager = new ShareNotificationManager(host.Window, RecordingHost.Providers(0), 1);

        Assert.False(manager.IsEnable());
        Assert.False(manager.CatchSocialMediaProviders());
        Assert.False(manager.CatchIMProviders());
    }

    [Fact]
    public void PositionsOutsideTheSelectedListFindNoProvider()
    {
        var manager = new ShareNotificationManager(host.Window, providers, 4);
        manager.EnumProvidersReset();
        Assert.False(manager.EnumProvider());

        manager.CatchIMProviders();
        manager.EnumProvidersReset();
        // Sent before the first EnumProvider, and again after EnumProvider returned false past the
        // one IM entry; both carry lParam 0.
        manager.SetupShareErrorInfo();
        while (manager.EnumProvider())
        {
        }
        manager.SetupShareErrorInfo();

        Assert.Equal(new[] { 0L, 0L }, host.Received.ConvertAll(m => m.LParam));
    }

    [Fact]
    public void DisposeReleasesProviders()
    {
        var manager = new ShareNotificationManager(host.Window, providers, 4);

        manager.Dispose();

        // Four entries were given, yet IsEnable is false once Dispose has run.
        Assert.False(manager.IsEnable());
    }
}
