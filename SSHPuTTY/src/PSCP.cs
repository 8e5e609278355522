/*
 * Copies files and directories through the pscp tool. Each transfer method writes the remote side
 * as host:path and hands it to Run, which tells the optional eavesdropper of the start and the
 * outcome around one Start call. MakeCommandLine puts the base prefix (batch mode, user, key,
 * password, non-default port) ahead of the transfer arguments.
 */
namespace SSHPuTTY
{
  public class PSCP : PuTTYProcess
  {
    public PSCP(Configuration config, Eavesdropper eavesdrop = null)
      :base(config.pscp, config, eavesdrop)
    {
    }

    public void UploadFile(string localPath, string remotePath)
    {
      // Host "srv" with remote path "/tmp/a" gives "srv:/tmp/a".
      Run(string.Format("-p \"{0}\" \"{1}\" ", EscapeArgument(localPath), EscapeArgument(_config.host + ":" + remotePath)));
    }

    public void DownloadFile(string remotePath, string localPath)
    {
      Run(string.Format("-p \"{0}\" \"{1}\"", EscapeArgument(_config.host + ":" + remotePath), EscapeArgument(localPath)));
    }

    public void UploadDirectory(string localPath, string remotePath)
    {
      // -r copies the whole tree below the path.
      Run(string.Format("-p -r \"{0}\" \"{1}\"", EscapeArgument(localPath), EscapeArgument(_config.host + ":" + remotePath)));
    }

    public void DownloadDirectory(string remotePath, string localPath)
    {
      Run(string.Format("-p -r \"{0}\" \"{1}\"", EscapeArgument(_config.host + ":" + remotePath), EscapeArgument(localPath)));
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
        // Success needs exit code 0 and nothing written to stderr.
        _eavesdrop(command, Success ? ExeState.ok : ExeState.failed);
      }
    }

    protected string MakeCommandLine(string command)
    {
      return string.Format("{0} {1}",
                           base.MakeCommandLine(), command);
    }
  }
}
