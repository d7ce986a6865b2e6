/*
 * Runs an FTP server on the loopback interface for tests. The constructor starts the control
 * listener and a background accept loop. Each accepted connection gets its own background thread,
 * which runs one session. A session keeps its own current directory, user name and login flag, and
 * maps FTP paths into the root folder through Local. A LIST, NLST or STOR needs a PASV or EPSV
 * first; that opens a one-shot data listener on a free loopback port.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Solnolia.Tests.Dialogs
{
  /// <summary>
  /// A small FTP server on 127.0.0.1:21 that plays the device: it serves a folder of the test,
  /// takes one user and password, and answers passive LIST/NLST, STOR, DELE and CWD.
  /// </summary>
  internal sealed class LoopbackFtp : IDisposable
  {
    private readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 21);
    private readonly string m_Root;
    private readonly string m_User;
    private readonly string m_Password;
    private readonly Thread m_Thread;

    public LoopbackFtp(string root, string user, string password)
    {
      m_Root = root;
      m_User = user;
      m_Password = password;
      // Start binds in the constructor, so a port that is already in use makes construction throw.
      m_Listener.Start();
      m_Thread = new Thread(Serve) { IsBackground = true };
      m_Thread.Start();
    }

    public void Dispose()
    {
      // Stopping the listener makes the blocked AcceptTcpClient in Serve throw a SocketException,
      // which ends the accept loop; sessions that are already running are not stopped here.
      m_Listener.Stop();
    }

    private void Serve()
    {
      try
      {
        while (true)
        {
          TcpClient client = m_Listener.AcceptTcpClient();
          new Thread(() => Session(client)) { IsBackground = true }.Start();
        }
      }
      catch (SocketException)
      {
      }
    }

    private string Local(string dir, string path)
    {
      // Absolute paths are used as given, and relative ones are joined to the session directory.
      // For example, dir "/pages" with path "a.txt" gives "/pages/a.txt", which becomes
      // root/pages/a.txt once the outer slashes are trimmed and the platform separator is used.
      string full = path.StartsWith("/") ? path : dir.TrimEnd('/') + "/" + path;
      return Path.Combine(m_Root, full.Trim('/').Replace('/', Path.DirectorySeparatorChar));
    }

    private void Session(TcpClient client)
    {
      using (client)
      using (var stream = client.GetStream())
      using (var reader = new StreamReader(stream, Encoding.ASCII))
      using (var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
      {
        string dir = "/", user = null;
        bool loggedIn = false;
        TcpListener passive = null;
        writer.WriteLine("220 device ready");
        string line;
        while ((line = reader.ReadLine()) != null)
        {
          // The verb is the text before the first space, upper-cased so clients may send any case.
          // The arg is everything after that space, so "STOR a b.txt" gives "a b.txt" and a bare
          // "PWD" gives an empty arg.
          string command = line.Split(' ')[0].ToUpperInvariant();
          string arg = line.Length > command.Length ? line.Substring(command.Length + 1) : string.Empty;
          // Until PASS matches the configured pair, every other command is answered 530 and the
          // session stays open.
          if (!loggedIn && command != "USER" && command != "PASS" && command != "QUIT")
          {
            writer.WriteLine("530 not logged in");
            continue;
          }
          switch (command)
          {
            case "USER": user = arg; writer.WriteLine("331 password please"); break;
            case "PASS":
              loggedIn = user == m_User && arg == m_Password;
              writer.WriteLine(loggedIn ? "230 logged in" : "530 login incorrect");
              break;
            case "PWD": writer.WriteLine("257 \"" + dir + "\""); break;
            case "CWD":
              string target = arg.StartsWith("/") ? arg : dir.TrimEnd('/') + "/" + arg;
              if (Directory.Exists(Local("/", target))) { dir = target; writer.WriteLine("250 ok"); }
              else writer.WriteLine("550 no such directory");
              break;
            case "TYPE": writer.WriteLine("200 ok"); break;
            case "PASV":
              passive = new TcpListener(IPAddress.Loopback, 0);
              passive.Start();
              int port = ((IPEndPoint)passive.LocalEndpoint).Port;
              // The port is sent as a high byte and a low byte: port 50000 goes out as 195,80
              // (195*256+80).
              writer.WriteLine("227 passive (127,0,0,1," + (port / 256) + "," + (port % 256) + ")");
              break;
            case "EPSV":
              passive = new TcpListener(IPAddress.Loopback, 0);
              passive.Start();
              writer.WriteLine("229 passive (|||" + ((IPEndPoint)passive.LocalEndpoint).Port + "|)");
              break;
            case "NLST":
            case "LIST":
              string listed = Local(dir, arg.Length == 0 ? "." : arg);
              writer.WriteLine("150 listing");
              // 150 goes out before the client connects to the data port. Disposing the data
              // writer closes that connection, which marks the end of the list before 226 is sent.
              using (var data = passive.AcceptTcpClient())
              using (var dataWriter = new StreamWriter(data.GetStream(), Encoding.ASCII) { NewLine = "\r\n" })
              {
                foreach (string entry in Directory.GetFileSystemEntries(listed).Select(Path.GetFileName))
                  dataWriter.WriteLine(entry);
              }
              // Stopping the listener makes each passive port good for one transfer, so the next
              // transfer needs a new PASV or EPSV.
              passive.Stop();
              writer.WriteLine("226 done");
              break;
            case "STOR":
              writer.WriteLine("150 send it");
              using (var data = passive.AcceptTcpClient())
              using (var file = File.Create(Local(dir, arg)))
              {
                data.GetStream().CopyTo(file);
              }
              passive.Stop();
              writer.WriteLine("226 stored");
              break;
            case "DELE":
              // 250 is answered whether or not the file existed, because File.Delete does nothing
              // for a missing file.
              File.Delete(Local(dir, arg));
              writer.WriteLine("250 deleted");
              break;
            case "QUIT": writer.WriteLine("221 bye"); return;
            default: writer.WriteLine("502 not implemented"); break;
          }
        }
      }
    }
  }
}
