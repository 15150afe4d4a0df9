using System.Collections.Generic;

/// <summary>
/// The mails waiting on the server, as the last post list gave them.
/// </summary>
public class UserPost
{
    public List<SPASProtocol.Utility.PostInfo> postInfos = new List<SPASProtocol.Utility.PostInfo>();
}
