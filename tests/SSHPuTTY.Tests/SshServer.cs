using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace SSHPuTTY.Tests
{
    /// <summary>
    /// Debian's openssh-server on 127.0.0.1 at a free port, with its own config, host key and an
    /// authorized user key, reached through /usr/bin/plink and /usr/bin/pscp with that key as a .ppk.
    /// plink caches host keys in PUTTYDIR, a folder of the test run, so ~/.putty is left alone.
    /// </summary>
    public sealed class SshServer : IDisposable
    {
        public readonly string Dir;
        public readonly string Ppk;
        public readonly int Port;
        readonly Process _sshd;
        int _folders;

        public SshServer()
        {
            Dir = Path.Combine(Path.GetTempPath(), "sshputty-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Ppk = Path.Combine(Dir, "user_key.ppk");
            var l = new TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            Port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Exec("ssh-keygen", "-q -t ed25519 -N \"\" -f host_key");
            Exec("ssh-keygen", "-q -t ed25519 -N \"\" -f user_key");
            Exec("puttygen", "user_key -O private -o user_key.ppk");
            File.WriteAllText(Path.Combine(Dir, "sshd_config"), string.Join("\n",
                "ListenAddress 127.0.0.1", "Port " + Port, "HostKey " + Dir + "/host_key",
                "AuthorizedKeysFile " + Dir + "/user_key.pub", "StrictModes no", "PasswordAuthentication no",
                "PidFile " + Dir + "/sshd.pid", "Subsystem sftp /usr/lib/openssh/sftp-server", ""));
            Directory.CreateDirectory("/run/sshd");
            _sshd = Process.Start(new ProcessStartInfo("/usr/sbin/sshd", "-D -e -f " + Dir + "/sshd_config") { UseShellExecute = false, RedirectStandardError = true });
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) { break; } }
                catch (SocketException) { Thread.Sleep(100); }
            }
            UsePuttyDir();
            Assert.True(new PLINK(Config()).AcceptHostKey());
        }

        /// <summary>
        /// points plink at a new, empty host key cache.
        /// </summary>
        public void UsePuttyDir()
        {
            string dir = Path.Combine(Dir, "putty" + Interlocked.Increment(ref _folders));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PUTTYDIR", dir);
        }

        public T Config<T>(T c) where T : Configuration
        {
            c.host = "127.0.0.1";
            c.port = Port;
            c.user = Environment.UserName;
            c.ppk = Ppk;
            c.plink = "/usr/bin/plink";
            c.pscp = "/usr/bin/pscp";
            return c;
        }

        public Configuration Config()
        {
            return Config(new Configuration());
        }

        /// <summary>
        /// a new empty local folder that the remote side sees at the same path.
        /// </summary>
        public string NewFolder()
        {
            string dir = Path.Combine(Dir, "f" + Interlocked.Increment(ref _folders));
            Directory.CreateDirectory(dir);
            return dir;
        }

        void Exec(string exe, string args)
        {
            var p = Process.Start(new ProcessStartInfo(exe, args) { WorkingDirectory = Dir, UseShellExecute = false });
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
        }

        public void Dispose()
        {
            _sshd.Kill();
            _sshd.WaitForExit();
            Directory.Delete(Dir, true);
        }
    }

    [CollectionDefinition("ssh")]
    public class SshCollection : ICollectionFixture<SshServer>
    {
    }
}
