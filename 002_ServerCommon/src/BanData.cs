/// <summary>
/// Plain record of two account indices, a nickname and a server number.
/// </summary>
public class BanData
{
    public long accidx;
    public string nickname;
    public int server;
    public long myaccidx;
};
