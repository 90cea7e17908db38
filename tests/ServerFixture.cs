/*
 * Test helper: starts the stand-in server in-process on a free local port and opens a Client on it,
 * as a caller of the library does.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using SpeechMagic.Interop.SmIa;
using SpeechMagic.InterActive.RemoteSMAPI;
using SpeechMagic.InterActive.RemoteSMAPI.StandIn;

public sealed class ServerFixture : IDisposable
{
    /// <summary>
    /// A new GUID in the folder name gives each fixture its own temporary tree, so fixtures never
    /// share files; Dispose deletes the whole tree.
    /// </summary>
    public readonly string Directory = Path.Combine(Path.GetTempPath(), "rsmapi-tests-" + Guid.NewGuid().ToString("N"));
    public readonly int Port = FreePort();
    public readonly Client Client = new Client();
    private readonly ServiceHost m_oHost;
    /// <summary>
    /// Shared counter behind NewName, so every generated name in this fixture is distinct.
    /// </summary>
    private int m_iCounter;

    public ServerFixture()
    {
        // The directory must exist before the server is started with its "server" subfolder and
        // before the language file is written into it.
        System.IO.Directory.CreateDirectory(Directory);
        m_oHost = Program.Start(Port, Path.Combine(Directory, "server"), "localhost");
        // The client can only connect once the host is listening on Port. A language is then
        // installed from a written Language.lpi so that later jobs have one.
        Client.Open(new[] { Address });
        File.WriteAllText(Path.Combine(Directory, "Language.lpi"), "LanguageName=English (US)\n");
        Client.InstallLanguage(Directory);
    }

    public string Address => "localhost:" + Port;

    public static int FreePort()
    {
        // Binding to port 0 lets the operating system choose an unused port; its number is read
        // and the listener released so the server can bind it.
        TcpListener oListener = new TcpListener(IPAddress.Loopback, 0);
        oListener.Start();
        int iPort = ((IPEndPoint)oListener.LocalEndpoint).Port;
        oListener.Stop();
        return iPort;
    }

    /// <summary>
    /// Interlocked keeps names unique across threads; successive calls give, for example, "user1"
    /// then "job2".
    /// </summary>
    public string NewName(string sPrefix) => sPrefix + System.Threading.Interlocked.Increment(ref m_iCounter);

    public string TempFile(string sName) => Path.Combine(Directory, NewName("f") + "-" + sName);

    public static InputChannel Microphone => new InputChannel { LanguageId = LanguageId.EnglishUS, InputChannelId = InputChannelId.Microphone, Bandwidth = Bandwidth.Wideband, Resolution = Resolution.Bits16 };

    /// <summary>Writes a 16-bit mono PCM wave: of the given length in ms, a tone after 200 ms of silence.</summary>
    public string Wave(int iMilliseconds, int iAmplitude = 8000)
    {
        string sFile = TempFile("sound.wav");
        // At 8000 Hz there are 8 samples per millisecond, so 1000 ms gives 8000 samples.
        int iSamples = 8 * iMilliseconds;
        using (BinaryWriter oWriter = new BinaryWriter(File.Create(sFile)))
        {
            // The RIFF size is 36 header bytes plus the data bytes; 8000 samples of 2 bytes give
            // 16036.
            oWriter.Write(new[] { 'R', 'I', 'F', 'F' }); oWriter.Write(36 + iSamples * 2);
            oWriter.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' }); oWriter.Write(16);
            // Format 1 (PCM), one channel, 8000 Hz, byte rate 16000 (8000 × 2), block align 2 and
            // 16 bits per sample.
            oWriter.Write((short)1); oWriter.Write((short)1); oWriter.Write(8000); oWriter.Write(16000); oWriter.Write((short)2); oWriter.Write((short)16);
            oWriter.Write(new[] { 'd', 'a', 't', 'a' }); oWriter.Write(iSamples * 2);
            // The first 1600 samples (200 ms) are zero; after that comes a sine advancing 0.3
            // radians per sample.
            for (int i = 0; i < iSamples; i++) oWriter.Write((short)(i < 1600 ? 0 : iAmplitude * Math.Sin(i * 0.3)));
        }
        return sFile;
    }

    public string AddUser()
    {
        string sUser = NewName("user");
        Client.AddUser(new UserInfo { UserName = sUser, FullName = "Test " + sUser, Gender = UserGender.Male, RecognitionRights = true }, "pw-" + sUser);
        return sUser;
    }

    public string InstallConText(string sContent = "LanguageId=EnglishUS\nHeading=Findings\nWord=thorax\n")
    {
        string sName = NewName("ctx"), sDirectory = Path.Combine(Directory, sName);
        System.IO.Directory.CreateDirectory(sDirectory);
        File.WriteAllText(Path.Combine(sDirectory, "CONTEXT.INI"), sContent);
        Client.InstallConText(sDirectory, sName, false);
        return sName;
    }

    /// <summary>Queues a job of a new user and waits until it is recognized.</summary>
    public JobInfo RecognizedJob(string sConText = null, string sUser = null)
    {
        JobInfo stJob = new JobInfo { JobName = NewName("job"), Author = sUser ?? AddUser(), ConText = sConText, InputChannel = Microphone, JobDescription = "test dictation" };
        Client.QueueJob(Wave(1000), stJob);
        // Polls every 50 ms for up to 20 seconds. On timeout the last fetched info is returned, so
        // callers should check JobStatus.
        DateTime dtEnd = DateTime.Now.AddSeconds(20);
        while ((stJob = Client.GetJobInfo(stJob.JobName)).JobStatus != JobStatus.CorrectionPending && DateTime.Now < dtEnd) System.Threading.Thread.Sleep(50);
        return stJob;
    }

    public void Dispose()
    {
        // Errors while closing the client are ignored so that the host is still aborted and the
        // files removed.
        try { Client.Close(); } catch { }
        m_oHost.Abort();
        try { System.IO.Directory.Delete(Directory, true); } catch { }
    }
}
