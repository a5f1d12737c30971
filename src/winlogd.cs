/*
 * Forwards Windows event log entries to a remote syslog server over UDP while running as a
 * service. Main stores the host, port and facility name from the command line in static fields,
 * then starts the service. OnStart subscribes to every event log, and each new entry becomes one
 * syslog line sent in its own datagram.
 */
using System;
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
    byte[] bytes = Encoding.ASCII.GetBytes (msg);
    // A fresh UDP client is made for each message, so no socket stays open between entries.
    using (UdpClient udp = new UdpClient (hostname, port))
      udp.Send (bytes, bytes.Length);
  }

  public static void Main (string[] args)
  {
    months = "Jan Feb Mar Apr May Jun Jul Aug Sep Oct Nov Dec".Split (' ');
    facilities = "kern user mail daemon auth syslog lpr news uucp cron authpriv ftp ntp audit alert clock local0 local1 local2 local3 local4 local5 local6 local7".Split (' ');
    bad_chars = new string[] { "\n", "\r", "\t" };
    hostname = args[0];
    port = int.Parse (args[1]);
    // The facility's position in this list is its syslog code; for example, local0 gives 16.
    facility = Array.IndexOf (facilities, args[2]);
    ServiceBase.Run (new winlogd ());
  }

  protected override void OnStart (string[] args)
  {
    mlogs = EventLog.GetEventLogs ();
    foreach (EventLog elog in mlogs)
    {
      elog.EntryWritten += entry_written;
      elog.EnableRaisingEvents = true;
    }
  }

  private void entry_written (object sender, EntryWrittenEventArgs e)
  {
    // Information and other entry types stay at severity 6, errors become 3 and warnings become 4.
    int severity = 6;
    if (e.Entry.EntryType == EventLogEntryType.Error)
      severity = 3;
    if (e.Entry.EntryType == EventLogEntryType.Warning)
      severity = 4;
    string message = e.Entry.Message;
    // Line breaks and tabs are removed so the entry fits on one syslog line.
    foreach (string bad_char in bad_chars)
      message = message.Replace (bad_char, "");
    DateTime time = e.Entry.TimeGenerated;
    // Priority is facility*8+severity; for example, a local0 error gives 16*8+3=131.
    send_packet (String.Format ("<{0}>{1} {2,2} {3:HH:mm:ss} {4} {5}[{6}]: {7}", facility * 8 + severity, months[time.Month - 1], time.Day, time, Environment.MachineName, e.Entry.Source, e.Entry.InstanceId, message));
  }

  protected override void OnStop ()
  {
    IEnumerator enumerator = mlogs.GetEnumerator ();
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
