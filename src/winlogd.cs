using System.Collections;
using System.ServiceProcess;
using System.Diagnostics;
using System.Configuration.Install;
using System.Net.Sockets;
using System.Text;

public class winlogd : System.ServiceProcess.ServiceBase
{
  private System.Diagnostics.EventLog[] mlogs;
  private static string hostname;
  private static int port;
  private static int facility;
  private static string[] months;
  private static string[] facilities;
  private static string[] bad_chars;

  private void send_packet (string msg)
  {
    // Characters outside ASCII are sent as '?'.
    byte[] bytes = Encoding.ASCII.GetBytes (msg);
    // Each message opens its own socket to hostname and port, and closes it after one send.
    UdpClient udp = new UdpClient (hostname, port);
    udp.Send (bytes, bytes.Length);
    udp.Close ();
  }

  protected override void OnStop ()
  {
    IEnumerator enumerator = mlogs.GetEnumerator ();
    // With an empty array, nothing is closed.
    if (enumerator.MoveNext ())
    {
      do
      {
        EventLog elog = (EventLog) enumerator.Current;
        elog.Close ();
      }
      while (enumerator.MoveNext ());
    }
  }

  public void Flush ()
  {
  }
}
