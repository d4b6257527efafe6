// Does the host's part: a window whose procedure prints each WM_COMMAND it receives and answers 1,
// and the bridges and share managers built on it, called as the panes would call them.
using System;
using System.Runtime.InteropServices;
using Wpf = CloudStoragePicker.WPFUI;
using V205 = CloudStoragePicker.V205.WPFUI;

// PreviewHandlerPath sends this wParam (the tests expect 9896); only then does lParam point to a
// data block.
const ulong SetPreviewDataCommand = 9896;

// Unsafe because the bridges and managers take raw pointers: the local window's address and a
// stack array of entry pointers, valid only inside this block.
unsafe
{
    NativeHostWindow window = new NativeHostWindow((message, wParam, lParam) =>
    {
        Console.Write($"  host got message 0x{message:X4}, wParam {wParam} (0x{wParam:X8}), lParam {lParam} (0x{lParam:X8})");
        // Null preview data arrives as lParam 0 (see the tests), so the path is read only from a
        // nonzero block.
        if (wParam == SetPreviewDataCommand && lParam != 0)
        {
            // The block's first pointer-sized field holds the path as a UTF-16 string, read here
            // during the call as the tests also do.
            Console.Write($", preview path {Marshal.PtrToStringUni(Marshal.ReadIntPtr((IntPtr)lParam))}");
        }
        Console.WriteLine();
        return 1;
    });

    Console.WriteLine("PaneCallbackBridge:");
    Wpf.IWpfCallback panes = new PaneCallbackBridge(&window);
    panes.OnFilePaneMaximizeButton(true);
    // Id 5 goes in the high word and true in the low word: lParam 0x00050001 with wParam 9971.
    panes.OnActionButtonStateChange((Wpf.ActionPaneButtonID)5, true);
    panes.PreviewHandlerPath(new Wpf.PreviewData { FilePath = "reports/summary.txt" });
    Console.WriteLine($"  OnCreateDownloadList returned {panes.OnCreateDownloadList()}");

    Console.WriteLine("LegacyPaneCallbackBridge:");
    V205.IWpfCallback legacyPanes = new LegacyPaneCallbackBridge(&window);
    legacyPanes.OnFilePaneMaximizeButton(false);
    legacyPanes.OnActionButtonStateChange((V205.ActionPaneButtonID)7, false);
    legacyPanes.PreviewHandlerPath(new V205.PreviewData { FilePath = "photos/beach.jpg" });
    Console.WriteLine($"  OnCreateDownloadList returned {legacyPanes.OnCreateDownloadList()}");

    NativeProviderEntry socialMedia = new NativeProviderEntry { Kind = ProviderKind.KindSM };
    NativeProviderEntry instantMessaging = new NativeProviderEntry { Kind = ProviderKind.KindIM };
    // The managers sort these by Kind, one entry into each list.
    NativeProviderEntry** providers = stackalloc NativeProviderEntry*[] { &socialMedia, &instantMessaging };
    Console.WriteLine($"Provider entries: social media at 0x{(long)&socialMedia:X}, instant messaging at 0x{(long)&instantMessaging:X}");

    Console.WriteLine("ShareNotificationManager:");
    Wpf.IWpfNotificationManager share = new ShareNotificationManager(&window, providers, 2);
    // Selects the social-media list, so the loop sends one SetupShareErrorInfo message carrying
    // socialMedia's printed address.
    share.CatchSocialMediaProviders();
    share.EnumProvidersReset();
    while (share.EnumProvider())
    {
        share.SetupShareErrorInfo();
    }
    share.ShareSucess();
    Console.WriteLine($"  GetTempFolderPath returned {share.GetTempFolderPath()}");

    Console.WriteLine("LegacyShareNotificationManager:");
    V205.IWpfNotificationManager legacyShare = new LegacyShareNotificationManager(&window, providers, 2);
    legacyShare.CatchSocialMediaProviders();
    legacyShare.EnumProvidersReset();
    while (legacyShare.EnumProvider())
    {
        legacyShare.SetupShareErrorInfo();
    }
    legacyShare.ShareSuccess();
    Console.WriteLine($"  GetTempFolderPath returned {legacyShare.GetTempFolderPath()}");
}
