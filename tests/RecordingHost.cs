using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// Plays the host window for the tests: its procedure records each message it gets, lets a test
/// look at lParam during the call, and answers Answer.
/// </summary>
internal sealed unsafe class RecordingHost
{
    public readonly List<(uint Message, ulong WParam, long LParam)> Received = new();
    public long Answer;
    public Action<long> DuringCall;
    public readonly NativeHostWindow* Window;

    public RecordingHost()
    {
        Window = (NativeHostWindow*)NativeMemory.Alloc((nuint)sizeof(NativeHostWindow));
        *Window = new NativeHostWindow((message, wParam, lParam) =>
        {
            Received.Add((message, wParam, lParam));
            DuringCall?.Invoke(lParam);
            return Answer;
        });
    }

    /// <summary>The host's native array of provider entries, one entry of each given kind.</summary>
    public static NativeProviderEntry** Providers(params ProviderKind[] kinds)
    {
        NativeProviderEntry** entries = (NativeProviderEntry**)NativeMemory.Alloc((nuint)kinds.Length, (nuint)sizeof(NativeProviderEntry*));
        for (int i = 0; i < kinds.Length; i++)
        {
            entries[i] = (NativeProviderEntry*)NativeMemory.Alloc((nuint)sizeof(NativeProviderEntry));
            entries[i]->Kind = kinds[i];
        }
        return entries;
    }
}
