using System;
using System.Collections.Generic;

internal partial class ShareNotificationManager
{
    private unsafe void* m_nativeRef1;
    private unsafe void* m_nativeRef2;
    private unsafe void* m_nativeRef3;
    private unsafe void* m_nativeRef4;

    private unsafe bool IsSupportSmartShare()
    {
        // Smart share needs the address book that SetWzAddrBook hands in.
        return m_Wzaddrbook != null;
    }

    private void SetProviders(IntPtr providers, int count)
    {
        SortProviders(providers, count, m_socialMemoryList, m_imMemoryList);
        m_socialProviderCount = m_socialMemoryList.Count;
        m_imProviderCount = m_imMemoryList.Count;
    }

    /// <summary>
    /// Sorts the native array of count provider-entry pointers by kind: social-media entries go to
    /// socialList, instant-messaging entries to imList, and entries of any other kind are skipped.
    /// </summary>
    internal static unsafe void SortProviders(IntPtr providers, int count, List<long> socialList, List<long> imList)
    {
        NativeProviderEntry** entries = (NativeProviderEntry**)providers;
        for (int i = 0; i < count; i++)
        {
            if (entries[i]->Kind == ProviderKind.KindSM)
            {
                socialList.Add((long)entries[i]);
            }
            else if (entries[i]->Kind == ProviderKind.KindIM)
            {
                imList.Add((long)entries[i]);
            }
        }
    }
}
