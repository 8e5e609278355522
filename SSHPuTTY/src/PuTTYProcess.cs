using System;
using System.Text.RegularExpressions;

namespace SSHPuTTY
{
  /// <summary>
  /// base implementation to spawn a binary from the PuTTY suite.
  /// </summary>
  public class PuTTYProcess : SubProcess
  {
    public delegate void Eavesdropper(string command, ExeState state);
    /// <summary>
    /// the values are passed to the eavesdropper before and after each run.
    /// </summary>
    public enum  ExeState
    {
      start = 0,
      ok = 1,
      failed = 2
    }

    protected Configuration _config;
    protected Eavesdropper _eavesdrop;

    // defaults are good. call this to reset you config
    // and/or spy on what is going on !
    public PuTTYProcess(string executable, Configuration config, Eavesdropper eavesdrop)
      : base(executable)
    {
      _config = config;
      _eavesdrop = eavesdrop;
    }


    /// <summary>
    /// true if the process exited with success result, false otherwise.
    /// </summary>
    public bool Success { get { return _exitCode == 0 && string.IsNullOrEmpty(ErrorMessage); } }

    /// <summary>
    /// if the process exited with non success doe (Success property is false)
    /// then this contains the error message.
    /// </summary>
    public string ErrorMessage { get { return _error; } }

    /// <summary>
    /// string representation 
    /// </summary>
    public override string ToString()
    {
      return string.Format("{0} {1} {2}", 
                           _exitCode , Success?"":(ErrorMessage??""), base.ToString());
    }

    ///////////////////////////////////////////////////////////////////////////
    //                          Helper methods                               //
    ///////////////////////////////////////////////////////////////////////////

    // returns commandline prefix. any user based command should honor the prefix.
    // for plink: the server can be given at first acting like shell command (no null arg)
    //            this is to deal with "the server's host key is not cached in the registry" issue.
    // for pscp : there is no such facility.
    protected string MakeCommandLine(bool interactive = false)
    {
      // -batch makes the tool fail instead of prompting; only the interactive form leaves it out
      // so a prompt can be answered.
      string exline = interactive ? string.Empty : "-batch ";
      if (!string.IsNullOrEmpty(_config.user))
      {
        // every option but the first starts with a space; the user option has none because it
        // comes right after "-batch ".
        exline += string.Format("-l \"{0}\"", EscapeArgument(_config.user));
      }
      if (!string.IsNullOrEmpty(_config.ppk))
      {
        exline += string.Format(" -i \"{0}\"", EscapeArgument(_config.ppk));
      }
      if (!string.IsNullOrEmpty(_config.pwd))
      {
        exline += string.Format(" -pw \"{0}\"", EscapeArgument(_config.pwd));
      }
      // the port is only passed when it differs, e.g. 2222 gives " -P 2222" and 22 gives nothing.
      if (_config.port != Configuration.SSH_DEFAULT_PORT)
      {
        exline += string.Format(" -P {0}", _config.port);
      }
      return exline;
    }

    // escapes a value to be placed between double quotes on the local command line
    protected static string EscapeArgument(string value)
    {
      // a quote and the backslashes before it are doubled plus escaped, e.g. a\" becomes a\\\"; a
      // trailing run of backslashes is doubled so it cannot escape the closing quote.
      string escaped = Regex.Replace(value ?? "", @"(\\*)""", "$1$1\\\"");
      return Regex.Replace(escaped, @"(\\+)$", "$1$1");
    }
  }
}
