/// <summary>
/// Data of other users read from the server, such as rankings.
/// </summary>
public class OtherUserServerData
{
}
