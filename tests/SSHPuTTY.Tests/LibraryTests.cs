/*
 * Calls the library classes Configuration, PLINK and PSCP directly against the shared SSH server,
 * each test working in its own NewFolder folders. The tests cover the settings XML round trip,
 * parsing of directory listings, the Success flag after create, rename and delete, accepting an
 * unknown host key, copies in both directions, and the order of eavesdropper reports. Shell
 * scripts stand in for plink to show that a run ends when the tool waits for the end of its input
 * and when it writes a lot to stderr.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace SSHPuTTY.Tests
{
    /// <summary>
    /// Being in the same collection as ClientTests, these tests never run in parallel with the
    /// client tests on the shared server.
    /// </summary>
    [Collection("ssh")]
    public class LibraryTests
    {
        readonly SshServer _ssh;

        public LibraryTests(SshServer ssh)
        {
            _ssh = ssh;
        }

        [Fact]
        public void L1_SettingsLoadSaveWithoutPassword()
        {
            string file = Path.Combine(_ssh.NewFolder(), "s.xml");
            File.WriteAllText(file, "<settings><host>h</host><port>2222</port><user>u</user><ppk>k.ppk</ppk></settings>");
            var c = new Configuration(file) { pwd = "secret" };
            // The string has the form user@host:port, for example "u@h:2222".
            Assert.Equal("u@h:2222", c.ToString());
            c.port = Configuration.SSH_DEFAULT_PORT;
            c.user = null;
            // Port 22 and a null user were set just before saving, so the reloaded text is "@h":
            // the port is left out and the user is empty.
            c.Save();
            // The password never reaches the file, so the reloaded pwd is null.
            Assert.DoesNotContain("secret", File.ReadAllText(file));
            var back = new Configuration(file);
            Assert.Equal("@h", back.ToString());
            Assert.Equal("k.ppk", back.ppk);
            Assert.Null(back.pwd);
        }

        [Fact]
        public void L1_MissingFileKeepsDefaultsAndSavesNothing_BadPortThrows()
        {
            string dir = _ssh.NewFolder(), missing = Path.Combine(dir, "none.xml"), bad = Path.Combine(dir, "bad.xml");
            var c = new Configuration(missing) { host = "h" };
            // Save writes nothing when the file it was loaded from does not exist.
            c.Save();
            Assert.False(File.Exists(missing));
            Assert.Equal(Configuration.SSH_DEFAULT_PORT, c.port);
            File.WriteAllText(bad, "<settings><port>x</port></settings>");
            // A port that is not a number makes the constructor throw FormatException instead of
            // falling back to the default.
            Assert.Throws<FormatException>(() => new Configuration(bad));
        }

        [Fact]
        public void L2_ListDirectory()
        {
            string dir = _ssh.NewFolder();
            Directory.CreateDirectory(Path.Combine(dir, "a folder"));
            File.WriteAllText(Path.Combine(dir, "it's.txt"), "12345");
            // a sticky folder and a symbolic link are listed too, the link by its own name
            Process.Start("chmod", "1777 \"" + dir + "/a folder\"").WaitForExit();
            // The link must be listed as "link" alone, without the " -> it's.txt" target that ls
            // prints after it.
            Process.Start("ln", "-s \"it's.txt\" " + dir + "/link").WaitForExit();
            var p = new PLINK(_ssh.Config());
            var list = p.ListDirectory(dir);
            Assert.True(p.Success);
            Assert.Equal(new[] { ".", "..", "a folder", "it's.txt", "link" }, list.Select(f => f.name).OrderBy(n => n, StringComparer.Ordinal));
            Assert.True(list.Single(f => f.name == "a folder").isDirectory);
            var file = list.Single(f => f.name == "it's.txt");
            Assert.False(file.isDirectory);
            // Sizes come back as strings taken from the listing, so this 5-byte file has size "5".
            Assert.Equal("5", file.size);
            Assert.Equal(dir, file.parent);
            Assert.True(list.Single(f => f.name == ".").isCurrent);
            Assert.True(list.Single(f => f.name == "..").isParent);
        }

        [Fact]
        public void L3_CreateRenameDelete()
        {
            string dir = _ssh.NewFolder();
            var p = new PLINK(_ssh.Config());
            // Without the extra flag a nested path cannot be created, and Success is false.
            p.CreateDirectory(dir, "x/y");
            Assert.False(p.Success);
            p.CreateDirectory(dir, "x/y", true);
            Assert.True(Directory.Exists(Path.Combine(dir, "x/y")));
            // A folder that still has contents is not deleted unless the second argument is true.
            p.DeleteDirectory(dir + "/x");
            Assert.False(p.Success);
            // The second argument is only the new name inside the same parent, so x becomes "new
            // name" and keeps y.
            p.Rename(dir + "/x", "new name");
            Assert.True(Directory.Exists(Path.Combine(dir, "new name/y")));
            p.DeleteDirectory(dir + "/new name", true);
            Assert.True(p.Success);
            Assert.False(Directory.Exists(Path.Combine(dir, "new name")));
            File.WriteAllText(Path.Combine(dir, "f"), "");
            p.DeleteFile(dir + "/f");
            Assert.True(p.Success);
            Assert.False(File.Exists(Path.Combine(dir, "f")));
            // An empty folder is deleted without the flag.
            p.CreateDirectory(dir, "e");
            p.DeleteDirectory(dir + "/e");
            Assert.True(p.Success);
        }

        [Fact]
        public void L4_AcceptUnknownHostKey()
        {
            _ssh.UsePuttyDir();
            var p = new PLINK(_ssh.Config());
            p.ListDirectory(_ssh.Dir);
            Assert.False(p.Success);
            // UnknownHost is read before AcceptHostKey runs, so it describes only the failed
            // listing.
            bool unknown = p.UnknownHost;
            Assert.True(new PLINK(_ssh.Config()).AcceptHostKey());
            Assert.True(unknown, p.ErrorMessage);
            // The same PLINK instance succeeds once a separate instance has accepted the key.
            Assert.NotEmpty(p.ListDirectory(_ssh.Dir));
            Assert.True(p.Success);
        }

        [Fact]
        public void L4_L6_RunEndsWhenTheToolReadsItsInputToTheEndOrFillsStderr()
        {
            // tools in plink's place: one copies its input until the input ends, one writes 100000
            // bytes to stderr before its output
            string bin = _ssh.NewFolder();
            // cat exits only when its input ends, so AcceptHostKey returns only if it closes the
            // tool's input.
            File.WriteAllText(bin + "/cat", "#!/bin/sh\nexec cat\n");
            // Writes 100000 'e' bytes to stderr before anything on stdout. Unless stderr is read
            // while the tool runs, the pipe fills and the tool blocks.
            File.WriteAllText(bin + "/noisy", "#!/bin/sh\nhead -c 100000 /dev/zero | tr '\\0' e >&2\necho done\n");
            Process.Start("chmod", "+x " + bin + "/cat " + bin + "/noisy").WaitForExit();
            var c = _ssh.Config();
            c.plink = bin + "/cat";
            // Each run is wrapped in a Task with a 10 s wait, so a hang fails the test instead of
            // stopping the run.
            var accept = Task.Run(() => new PLINK(c).AcceptHostKey());
            Assert.True(accept.Wait(10000) && accept.Result);
            c.plink = bin + "/noisy";
            var p = new PLINK(c);
            Assert.True(Task.Run(() => p.DeleteFile("x")).Wait(10000));
            Assert.False(p.Success);
            // All 100000 stderr bytes must end up in ErrorMessage.
            Assert.Equal(100000, p.ErrorMessage.Length);
        }

        [Fact]
        public void L5_UploadDownloadFileAndTree()
        {
            string local = _ssh.NewFolder(), remote = _ssh.NewFolder(), back = _ssh.NewFolder();
            string tree = Path.Combine(local, "my tree");
            Directory.CreateDirectory(Path.Combine(tree, "sub"));
            File.WriteAllText(Path.Combine(tree, "sub", "deep.txt"), "deep");
            File.WriteAllText(Path.Combine(local, "one file.txt"), "one");
            var p = new PSCP(_ssh.Config());
            // The names contain spaces, which must survive as both local and remote arguments.
            p.UploadFile(Path.Combine(local, "one file.txt"), remote);
            Assert.True(p.Success, p.ErrorMessage);
            // UploadDirectory copies the folder itself, so its contents land under remote/"my
            // tree".
            p.UploadDirectory(tree, remote);
            Assert.True(p.Success, p.ErrorMessage);
            Assert.Equal("deep", File.ReadAllText(Path.Combine(remote, "my tree", "sub", "deep.txt")));
            // A target file name makes the download land under that name.
            p.DownloadFile(remote + "/one file.txt", Path.Combine(back, "copy.txt"));
            Assert.Equal("one", File.ReadAllText(Path.Combine(back, "copy.txt")));
            p.DownloadDirectory(remote + "/my tree", back);
            Assert.Equal("deep", File.ReadAllText(Path.Combine(back, "my tree", "sub", "deep.txt")));
        }

        [Fact]
        public void L6_EavesdropperSeesStartThenOkOrFailed()
        {
            var seen = new List<string>();
            // The spy records each report as "state command", giving two reports per run: start,
            // then ok or failed.
            PuTTYProcess.Eavesdropper spy = (command, state) => seen.Add(state + " " + command);
            var p = new PLINK(_ssh.Config(), spy);
            p.DeleteFile(_ssh.Dir + "/missing");
            Assert.False(p.Success);
            Assert.Contains("No such file", p.ErrorMessage);
            var s = new PSCP(_ssh.Config(), spy);
            s.DownloadFile(_ssh.Dir + "/user_key.pub", Path.Combine(_ssh.NewFolder(), "k"));
            Assert.True(s.Success);
            // Four reports in order: start and failed for the plink rm, then start and ok for the
            // pscp copy, whose command begins with "-p".
            Assert.Equal(4, seen.Count);
            Assert.StartsWith("start rm ", seen[0]);
            Assert.StartsWith("failed rm ", seen[1]);
            Assert.StartsWith("start -p ", seen[2]);
            Assert.StartsWith("ok -p ", seen[3]);
        }
    }
}
