using System;

namespace DSClientData
{
    /// <summary>
    /// A mail as the client keeps it in save data.
    /// </summary>
    [Serializable]
    public class PostInfo
    {
        public bool titleUseStringKey;
        public string titleKey;
        public bool messageUseStringKey;
        public string messageKey;
        public DateTime expiredTime;
        public PostRewardInfo rewardInfo;
    }
}
