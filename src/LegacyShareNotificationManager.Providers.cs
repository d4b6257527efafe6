using System;

internal partial class LegacyShareNotificationManager
{
    private void SetProviders(IntPtr providers, int count)
    {
        ShareNotificationManager.SortProviders(providers, count, m_socialMemoryList, m_imMemoryList);
        mw_ProviderCount = m_socialMemoryList.Count;
        mm_ProviderCount = m_imMemoryList.Count;
    }
}
