using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UploadTests
{
    // The game's FTP port; each upload names its host, folder and user.
    const int Port = 21;

    /// <summary>The settings page's upload button puts the slot's save, byte for byte, on the FTP server.</summary>
    [Fact]
    public void UploadButtonSendsTheSaveToTheFtpServer()
    {
        // What GameDataManager.UpdateGameData uploads to: ftp://ftp.example:21/gameData/ as FTP_USER.
        WithServer("ftp.example", "gameData", "FTP_USER", "FTP_PASSWORD", dir =>
        {
            GameHost.NewStoryGame(1, true);
            GameHost.Click("StoreUI", "btnCon/btn_more");
            GameHost.Click("StoreInfoUI", "panel/btnCon/btn_Setting");
            GameHost.Click("StoreInfoUI", "panel/panelCon/StoreInfoSettingUI/settingCon/btn_upload");
            // The upload runs on the main thread's next frame and ends in a dialog with the receipt code.
            Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("DialogUI"), 1000), GameHost.Screen());
            string screen = GameHost.Screen();
            Assert.Contains("上传完成", screen);

            string[] files = Directory.GetFiles(dir);
            string file = Assert.Single(files);
            string code = Path.GetFileName(file).Substring("gqxd_".Length).Replace(".sd", "");
            Assert.Contains(code, screen);
            Assert.Equal(File.ReadAllBytes(GameHost.SavePath(1)), File.ReadAllBytes(file));

            GameHost.Click("DialogUI", "panel/btn_confirm");
            GameHost.Click("StoreInfoUI", "CommonOptionBarUI/btn_back");
            Assert.True(EngineLoop.RunUntil(() => GameHost.Shown("StoreUI") && !GameHost.Shown("BlackUI"), 1000));
        });
    }

    /// <summary>The update log's proposal page sends a typed proposal to the feedback server; an empty one is not sent.</summary>
    [Fact]
    public void AProposalIsSentToTheFeedbackServer()
    {
        WithServer("ftp.feedback.example", "proposal", "FTP_USER", "FTP_PASSWORD", dir =>
        {
            GameHost.EnterLogin();
            GameHost.Click("LoginUI", "btn_start");
            GameHost.Click("GameDataFileUI", "panel/btn_log");
            Transform ui = GameHost.UI<BaseUI>("UpdateLogUI").transfrom;
            GameHost.Click(ui.Find("CommonOptionBarUI/btnCon").Cast<Transform>().Single(t => t.gameObject.activeSelf && t.Find("Text").GetComponent<Text>().text == "提意见"), "");
            GameHost.Click(ui, "panel/proposalCon/btn_send");
            Assert.False(GameHost.Shown("DialogUI"));
            Assert.Empty(Directory.GetFiles(dir));
            ui.Find("panel/proposalCon/txt").GetComponent<InputField>().text = "多一些货架";
            GameHost.Click(ui, "panel/proposalCon/btn_send");
            Assert.True(GameHost.Shown("DialogUI"));
            Assert.Equal("多一些货架", File.ReadAllText(Assert.Single(Directory.GetFiles(dir))));
            GameHost.Click("DialogUI", "panel/btn_confirm");
            GameHost.ClickBack("UpdateLogUI");
        });
    }

    /// <summary>An error the game logs goes to the error-log server (a release build: GameConst.IsDebug off).</summary>
    [Fact]
    public void ALoggedErrorIsSentToTheErrorLogServer()
    {
        WithServer("ftp.logs.example", "erroeLog", "<FTP_USER>", "<FTP_PASSWORD>", dir =>
        {
            GameHost.EnterLogin();
            UnityEngine.Debug.LogError("an error of the game");
            Assert.Contains("an error of the game", File.ReadAllText(Assert.Single(Directory.GetFiles(dir))));
        });
    }

    /// <summary>Runs test with the FTP server of that host on loopback, given the path of its folder dir.</summary>
    static void WithServer(string host, string dir, string user, string password, Action<string> test)
    {
        string root = Path.Combine(Path.GetTempPath(), "ftp-root-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, dir));
        Process server = StartServer(LoopbackAddressOf(host), root, user, password);
        try
        {
            test(Path.Combine(root, dir));
        }
        finally
        {
            if (!server.HasExited)
            {
                server.Kill(true);
                server.WaitForExit();
            }
            server.Dispose();
            Directory.Delete(root, true);
        }
    }

    /// <summary>The host's loopback address; .ci/run points the name at this machine in /etc/hosts.</summary>
    static IPAddress LoopbackAddressOf(string host)
    {
        // Without a hosts entry the name would go to DNS, off this machine: refuse before asking.
        bool listed = File.ReadAllLines("/etc/hosts").Any(line =>
            line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Contains(host));
        IPAddress[] addresses = listed ? Dns.GetHostAddresses(host) : new IPAddress[0];
        IPAddress address = addresses.FirstOrDefault(IPAddress.IsLoopback);
        Assert.True(address != null, host + " does not resolve to this machine (loopback); .ci/run adds it to /etc/hosts");
        return address;
    }

    /// <summary>Debian's pyftpdlib with the game's user, write access, on the game's port; waits until it listens.</summary>
    static Process StartServer(IPAddress address, string root, string user, string password)
    {
        ProcessStartInfo info = new ProcessStartInfo("/usr/bin/python3");
        foreach (string arg in new[] { "-m", "pyftpdlib", "-i", address.ToString(), "-p", Port.ToString(), "-w",
            "-d", root, "-u", user, "-P", password })
        {
            info.ArgumentList.Add(arg);
        }
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        Process server = Process.Start(info);
        string log = "";
        server.OutputDataReceived += (s, e) => { lock (server) { log += e.Data + "\n"; } };
        server.ErrorDataReceived += (s, e) => { lock (server) { log += e.Data + "\n"; } };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        for (int i = 0; i < 100 && !server.HasExited; i++)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(address, Port);
                    return server;
                }
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        if (!server.HasExited)
        {
            server.Kill(true);
        }
        server.WaitForExit();
        lock (server)
        {
            Assert.Fail("the FTP server (/usr/bin/python3 -m pyftpdlib, from python3-pyftpdlib, which .ci/run installs) did not listen on "
                + address + ":" + Port + ":\n" + log);
        }
        return null;
    }
}
