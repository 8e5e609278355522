using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SSHPuTTY
{
  /// <summary>
  /// runs single shell commands on the remote machine through plink.
  /// </summary>
  public class PLINK : PuTTYProcess
  {
    // ls -l --time-style=long-iso
    //    permissions     links  owner  group  size  date-long-iso time-long-iso  name
    //    (symbolic links too; setuid, setgid and sticky bits, ACL and SELinux marks; any owner and group name)
    static private string _rexlsl = @"^([-dl][-rwxsStT]{9}[.+@]?)\s+(\d+)\s+(\S+)\s+(\S+)\s+(\d+)\s+(\d{4}-\d{2}-\d{2}\s\d{2}\:\d{2})\s+(.*)";

    public List<RemoteHostFile> ListDirectory(string remotePath, bool all=false)
    {
      List<RemoteHostFile> rhfList = new List<RemoteHostFile>();
      // -a includes "." and "..", which callers can tell apart with isCurrent and isParent.
      Run(string.Format("ls --time-style=long-iso -la {0}",
                         Quote(remotePath)));
      if (!string.IsNullOrEmpty(_output))
      {
        // both line ending styles are split the same, and empty rows are skipped.
        List<string> rows = new List<string>(_output.Replace("\r\n", "\n").Split('\n'));
        rows.ForEach(row =>
        {
          if (!string.IsNullOrEmpty(row))
          {
            MatchCollection ms = Regex.Matches(row, _rexlsl);
            foreach (Match m in ms)
            {
              if (m.Success && m.Groups.Count == 8)
              {
                rhfList.Add(new RemoteHostFile()
                { permissions = m.Groups[1].Value,
                  links = m.Groups[2].Value,
                  owner = m.Groups[3].Value,
                  group = m.Groups[4].Value,
                  size  = m.Groups[5].Value,
                  date  = m.Groups[6].Value,
                  // a link's row ends with " -> target", which is not part of its name.
                  name  = m.Groups[1].Value.StartsWith("l") ? m.Groups[7].Value.Split(new[] { " -> " }, 2, StringSplitOptions.None)[0] : m.Groups[7].Value, 
                  parent= remotePath
                });
              }
            }
          }
        });
      }
      return rhfList;
    }

    public void CreateDirectory(string remotePath, string dirName, bool createIntermediate=false)
    {
      // with -p, existing folders are not an error and missing parents are made.
      Run(string.Format("mkdir {0}{1}", createIntermediate?"-p ":"", Quote(remotePath + "/" + dirName)));
    }

    public void DeleteDirectory(string remotePath, bool deleteRecursive=false)
    {
      // -rf deletes the whole tree without asking; rmdir fails on a non-empty folder.
      Run(string.Format("{0}{1}", deleteRecursive?"rm -rf ":"rmdir ", Quote(remotePath)));
    }

    public void Rename(string remotePath, string newName)
    {
      // the new name replaces everything after the last slash, e.g. /a/b.txt with c.txt gives
      // /a/c.txt; a path with no slash gives just the new name.
      Run(string.Format("mv {0} {1}", 
            Quote(remotePath), 
            Quote(remotePath.Substring(0, remotePath.LastIndexOf('/')+1) + newName)));
    }

    public void DeleteFile(string remotePath)
    {
      Run(string.Format("rm {0}", Quote(remotePath)));
    }

    public bool UnknownHost
    {
      get
      {
        // only tells an unknown key by the start of the tool's English message text, in the older and the current wording.
        return ErrorMessage != null && (ErrorMessage.StartsWith("The server's host key is not cached in the registry") || ErrorMessage.StartsWith("The host key is not cached for this server"));
      }
    }

    public bool AcceptHostKey()
    {
      // answers yes to the prompt to store the host key; the field stays set for later runs of
      // this instance.
      _input = "y\r\n";
      // runs without -batch so the prompt appears, and "pwd" is only a harmless command to finish
      // the connection.
      return Start(string.Format("-ssh {0} \"{1}\" \"{2}\"", 
                                 MakeCommandLine(true), EscapeArgument(_config.host), "pwd")) == 0;
    }

    public PLINK(Configuration config, Eavesdropper eavesdrop=null)
      : base(config.plink, config, eavesdrop)
    {
    }

    protected void Run(string command)
    {
      if (_eavesdrop != null)
      {
        _eavesdrop(command, ExeState.start);
      }
      Start(MakeCommandLine(command));
      if (_eavesdrop != null)
      {
        _eavesdrop(command, Success ? ExeState.ok : ExeState.failed);
      }
    }

    // plink.exe -ssh [options] host "command to execute"
    protected string MakeCommandLine(string command)
    {
      // the command is passed as is, so callers must pass it already quoted with Quote.
      return string.Format("-ssh {0} \"{1}\" \"{2}\"", 
                           base.MakeCommandLine(false), EscapeArgument(_config.host), command);
    }

    // quotes a value for the remote shell, then for the local command line
    protected static string Quote(string value)
    {
      // wraps in single quotes so the remote shell takes the value literally, e.g. it's becomes
      // 'it'\''s', then escapes it for the local command line.
      return EscapeArgument("'" + (value ?? "").Replace("'", "'\\''") + "'");
    }

    /// <summary>
    /// defines a file reference as returned by ls command
    /// </summary>
    public class RemoteHostFile
    {
      public string parent;
      public string permissions;
      public string links;
      public string owner;
      public string group;
      public string size;
      public string date;
      public string name;

      /// <summary>
      /// throws when permissions is null, which only happens on objects not built by ListDirectory.
      /// </summary>
      public bool isDirectory { get { return permissions.StartsWith("d"); } }
      public bool isParent    { get { return name == ".."; } }
      public bool isCurrent   { get { return name == "."; } }

      public override string ToString()
      {
        return string.Format("{0} {1} {2} {3} {4} {5} {6}",
          permissions ?? "", links ?? "", owner ?? "", group ?? "", size ?? "", date ?? "", name ?? "");
      }
    }
  }
}
