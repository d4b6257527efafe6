/*
 * Fills the legacy manager's social-media and instant-messaging lists with
 * ShareNotificationManager's sorting routine, then records both list sizes.
 */
using System;

internal partial class LegacyShareNotificationManager
{
    private void SetProviders(IntPtr providers, int count)
    {
        ShareNotificationManager.SortProviders(providers, count, m_socialMemoryList, m_imMemoryList);
        m_socialProviderCount = m_socialMemoryList.Count;
        m_imProviderCount = m_imMemoryList.Count;
    }
}
