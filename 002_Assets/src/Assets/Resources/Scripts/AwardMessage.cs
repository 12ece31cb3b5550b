/// <summary>
/// A record of public fields with no behaviour and no initializers, so each field starts at its
/// type's default.
/// </summary>
public class AwardMessage
{
    public long uid;
    public string from;
    public string message;
    public string subject;
    public int score;
    public string petname;
    public long petid;
    public int level;
    public string serveraddr;
    public string openyn;
    public string registdt;
    public string petimg;
    public int coupon;
}
