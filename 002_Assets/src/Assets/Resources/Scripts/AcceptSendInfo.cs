/// <summary>
/// Holds one AwardMessage, created along with the object, so the field starts non-null.
/// </summary>
public class AcceptSendInfo
{
    public AwardMessage awardmessage = new AwardMessage();
}
