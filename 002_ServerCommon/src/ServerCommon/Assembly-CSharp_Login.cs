/*
 * Login request and reply shapes, plus SeqNumber, which holds one static int that starts at 0, is
 * shared process-wide and is visible only inside this assembly.
 */
namespace ServerCommon
{
  public class LogInRequestParameter
  {
    public string uid;
    public string pwd;
    public string version;
    public string pushToken;
    public string udid;
    public string profileurl;
    public int mkt;
  }

  public class LogInResultParameter
  {
    public string ctoken;
    public long pid;
    public int gstate;
    public string gameserver_ip;
    public int gameserver_port;
  }

  internal class SeqNumber
  {
    public static int n = 0;
  }

}
