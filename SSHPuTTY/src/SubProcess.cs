using System.Diagnostics;
using System.Threading.Tasks;

namespace SSHPuTTY
{
  /// <summary>
  /// runs one executable to completion and keeps its exit code, stdout and stderr for the caller;
  /// one instance holds only the last run.
  /// </summary>
  public class SubProcess
  {
    protected string _executable;
    protected int    _exitCode;
    protected string _output;
    protected string _error;
    protected string _input;

    protected SubProcess()
    {
    }

    public SubProcess(string executable)
      : this()
    {
      _executable = executable;
    }

    protected int Start(string commandLineArgs)
    {
      _exitCode = 0;
      // clear the previous run so a failed start cannot leave stale output behind.
      _output = _error = null;

      ProcessStartInfo pinfo = new ProcessStartInfo(_executable, commandLineArgs)
      {
        UseShellExecute        = false,
        RedirectStandardInput  = true,
        RedirectStandardError  = true,
        RedirectStandardOutput = true,
        CreateNoWindow = true,
      };
      using(Process p = Process.Start(pinfo))
      {
        // the input is written, then stdin is closed, so a tool that reads its input to the end
        // sees the end.
        if(!string.IsNullOrEmpty(_input)) 
        {
          p.StandardInput.Write(_input);
        }
        p.StandardInput.Close();
        // stderr is read alongside stdout, so a tool that fills the stderr pipe first cannot block.
        Task<string> error = p.StandardError.ReadToEndAsync();
        _output = p.StandardOutput.ReadToEnd();
        _error = error.Result;
        // do this after reading the streams,
        // to avoid potential hang
        p.WaitForExit();
        _exitCode = p.ExitCode;
      }
      return _exitCode;
    }

    public override string ToString()
    {
      return _executable ?? "";
    }
  }
}
