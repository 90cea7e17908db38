/*
 * One test per job of IClient, run through Client against the stand-in server, then the rules they rest on.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SpeechMagic.Interop.SmIa;
using SpeechMagic.InterActive.RemoteSMAPI;
using Xunit;

/// <summary>
/// Runs every test against a single ServerFixture shared by the whole class, as xUnit's
/// IClassFixture supplies it, mostly through its shared Client and sometimes through a Client
/// opened locally. The tests get users, ConTexts, recognized jobs, temp files and wave files from
/// the fixture. Because the server state carries over from test to test, each test asks for freshly
/// named objects and asserts only on them, or uses lower bounds where other tests' data could also
/// count. Failures are compared by the Errors value carried in the RemoteSMAPIException.
/// </summary>
public class ClientTests : IClassFixture<ServerFixture>
{
    private readonly ServerFixture m_oServer;
    private Client Client => m_oServer.Client;

    public ClientTests(ServerFixture oServer) { m_oServer = oServer; }

    /// <summary>
    /// Assert.Throws passes only for exactly RemoteSMAPIException, not a derived type, and fails if
    /// nothing is thrown; the error code is then read from the caught exception.
    /// </summary>
    private static Errors ErrorOf(Action oAction) => Assert.Throws<RemoteSMAPIException>(oAction).GetError();

    [Fact]
    public void Connect_ChecksPasswords_AndFailsWhereNothingListens()
    {
        string sUser = m_oServer.AddUser();
        Client oClient = new Client();
        oClient.Open(new[] { m_oServer.Address });
        // The assertions expect a fixture user's password to be "pw-" plus the user name.
        Assert.True(oClient.CheckPassword(sUser, "pw-" + sUser));
        Assert.False(oClient.CheckPassword(sUser, "wrong"));
        oClient.Close();
        // The same server must be reachable both by a bare host:port address and by a full net.tcp
        // URI with a path.
        oClient.Open(new[] { "net.tcp://" + m_oServer.Address + "/RemoteSMAPI" });
        Assert.True(oClient.CheckPassword(sUser, "pw-" + sUser));
        oClient.Close();
        // The port comes from FreePort, so the open is expected to fail with NO_CONNECTION rather
        // than hang or succeed.
        Assert.Equal(Errors.NO_CONNECTION, ErrorOf(() => new Client().Open(new[] { "localhost:" + ServerFixture.FreePort() })));
    }

    [Fact]
    public void Users_AreAddedUpdatedRenamedAndRemoved()
    {
        // New names keep this test's objects apart from those of other tests on the shared server.
        string sUser = m_oServer.AddUser(), sNewName = m_oServer.NewName("renamed");
        UserInfo stUser = Client.GetUserInfo(sUser);
        // A fresh fixture user is expected to have the full name "Test " plus the user name.
        Assert.Equal("Test " + sUser, stUser.FullName);
        stUser.FullName = "Changed";
        Client.UpdateUser(stUser);
        Client.RenameUser(sUser, sNewName);
        // Reading by the new name proves that the rename kept the earlier update.
        Assert.Equal("Changed", Client.GetUserInfo(sNewName).FullName);
        Assert.Contains(Client.EnumUserInfo(), u => u.UserName == sNewName);
        Client.RemoveUser(sNewName);
        Assert.Equal(Errors.USER_NOT_FOUND, ErrorOf(() => Client.GetUserInfo(sNewName)));
    }

    [Fact]
    public void ConTexts_AreInstalledAssignedLicensedAndUninstalled()
    {
        Assert.Equal("English (US)", Client.GetLanguageInfo(LanguageId.EnglishUS).LanguageName);
        string sConText = m_oServer.InstallConText(), sUser = m_oServer.AddUser();
        Assert.Equal(LanguageId.EnglishUS, Client.GetConTextInfo(sConText).LanguageId);
        // Single throws unless the installed ConText has exactly one grammar item.
        Assert.Equal("Findings", Client.EnumGrammarItems(sConText).Single().WrittenForm);
        Client.AddConTextAssignment(sUser, sConText);
        Assert.Equal(sConText, Client.EnumConTextInfo(sUser).Single().ConTextName);
        Assert.Contains(sUser, Client.EnumUserInfo(sConText).Select(u => u.UserName));
        Client.RemoveConTextAssignment(sUser, sConText);
        Assert.Empty(Client.EnumConTextInfo(sUser));
        // Only the absence of an exception is checked for the license change.
        Client.ChangeConTextLicense(sConText, "KEY-2");
        Client.UninstallConText(sConText);
        Assert.DoesNotContain(Client.EnumConTextInfo(), c => c.ConTextName == sConText);
    }

    [Fact]
    public void InputChannels_AreAssignedValidatedAndChecked()
    {
        string sConText = m_oServer.InstallConText(), sUser = m_oServer.AddUser();
        Assert.Contains(Client.EnumInputChannels(LanguageId.EnglishUS), c => c.InputChannelId == InputChannelId.Telephone);
        Client.AddConTextAssignment(sUser, sConText);
        // A user with the ConText but without the input channel must not validate; the same call
        // returns true once the channel is added.
        Assert.False(Client.ValidateAssignment(sUser, sConText, ServerFixture.Microphone));
        Client.AddInputChannelAssignment(sUser, ServerFixture.Microphone);
        Assert.True(Client.ValidateAssignment(sUser, sConText, ServerFixture.Microphone));
        Client.RemoveInputChannelAssignment(sUser, ServerFixture.Microphone);
        // Empty holds only because a fresh user has no other input channel.
        Assert.Empty(Client.EnumInputChannels(sUser));
        Assert.True(Client.CheckSoundQuality(m_oServer.Wave(1000), ServerFixture.Microphone).Acceptable);
        Assert.False(Client.CheckSoundQuality(m_oServer.Wave(1000, 0), ServerFixture.Microphone).Acceptable);
    }

    [Fact]
    public void Jobs_AreQueuedQueriedChangedRenamedAndRemoved()
    {
        JobInfo stJob = m_oServer.RecognizedJob();
        // RecognizedJob is expected to produce a job whose sound lasts 1000 ms.
        Assert.Equal(1000, stJob.SpeechFileLength);
        string sQuery = "Author=" + stJob.Author;
        // Single and the count of 1 both require that no other job on the server has this author.
        Assert.Equal(stJob.JobName, Client.QueryJobs(sQuery).Single().JobName);
        Assert.Equal(1, Client.CountJobs(sQuery));
        // At least one, not exactly one, since other tests leave their own pending jobs on the
        // shared server.
        Assert.True(Client.CountJobStatus(JobStatus.CorrectionPending) >= 1);
        Client.ChangeJobDescription(stJob.JobName, "new description");
        Client.ChangeJobPriority(stJob.JobName, 7);
        Client.ChangeJobUserDefinedData(stJob.JobName, "t1", "t2", 1, 2);
        // ChangeJobStatus returns the status the job ends up in.
        Assert.Equal(JobStatus.CorrectionDone, Client.ChangeJobStatus(stJob.JobName, JobStatus.CorrectionDone));
        string sNewName = m_oServer.NewName("renamed");
        Client.RenameJob(stJob.JobName, sNewName);
        JobInfo stChanged = Client.GetJobInfo(sNewName);
        // Comparing two object arrays checks all six changed fields in one assertion, element by
        // element.
        Assert.Equal(new object[] { "new description", 7, "t1", "t2", 1, 2 }, new object[] { stChanged.JobDescription, stChanged.Priority, stChanged.UserDefinedText1, stChanged.UserDefinedText2, stChanged.UserDefinedValue1, stChanged.UserDefinedValue2 });
        Client.RemoveJob(sNewName);
        Assert.Equal(Errors.JOB_NOT_FOUND, ErrorOf(() => Client.GetJobInfo(sNewName)));

        // A dictation-only job is queued from a 500 ms wave; after finalizing, the test checks
        // only that the job has some status.
        JobInfo stDictation = new JobInfo { JobName = m_oServer.NewName("dd"), Author = stJob.Author, InputChannel = ServerFixture.Microphone, JobWorkflowInfo = WorkflowInfo.DictationOnly };
        Client.QueueJob(m_oServer.Wave(500), stDictation, true);
        Client.FinalizeDigitalDictationJob(stDictation.JobName);
        Assert.NotEqual(JobStatus.NoStatus, Client.GetJobInfo(stDictation.JobName).JobStatus);
    }

    [Fact]
    public void Texts_InstructionsAndSound_ComeBackFromTheJob()
    {
        JobInfo stJob = m_oServer.RecognizedJob();
        string sText = m_oServer.TempFile("text.txt"), sCorrected = m_oServer.TempFile("corrected.txt");
        Client.GetRecognizedText(stJob.JobName, sText, OutputFileType.PlainText, new FormatStruct());
        Assert.Contains("1.0 seconds", File.ReadAllText(sText));
        File.WriteAllText(sCorrected, "Corrected report.");
        Client.ForceCorrectedText(stJob.JobName, sCorrected, true);
        sText = m_oServer.TempFile("text.txt");
        Client.GetCorrectedText(stJob.JobName, sText, OutputFileType.PlainText, new FormatStruct());
        Assert.Equal("Corrected report.", File.ReadAllText(sText));
        // Forcing a corrected text is expected to leave the job in CorrectionDone.
        Assert.Equal(JobStatus.CorrectionDone, Client.GetJobInfo(stJob.JobName).JobStatus);
        Assert.False(Client.IsWorkingInstructionAvailable(stJob.JobName));
        // The corrected-text file serves as the instruction, so the instruction read back must
        // carry the same text.
        Client.SetWorkingInstruction(stJob.JobName, sCorrected);
        Assert.True(Client.IsWorkingInstructionAvailable(stJob.JobName));
        string sInstruction = m_oServer.TempFile("instruction.txt"), sSound = m_oServer.TempFile("back.wav");
        Client.GetWorkingInstruction(stJob.JobName, sInstruction);
        Assert.Equal("Corrected report.", File.ReadAllText(sInstruction));
        Client.GetSoundFile(stJob.JobName, sSound);
        // The returned sound is compared by size with a fresh 1000 ms wave from the fixture.
        Assert.Equal(new FileInfo(m_oServer.Wave(1000)).Length, new FileInfo(sSound).Length);
    }

    [Fact]
    public void SRD_IsExportedImportedAndExportedForCorrection()
    {
        JobInfo stJob = m_oServer.RecognizedJob();
        string sSRD = m_oServer.TempFile("job.srd");
        Assert.Equal(JobStatus.CorrectionExported, Client.ExportJobToSRD(stJob.JobName, sSRD, JobStatus.CorrectionExported, new ExportSRDInfo { ExportRecognizedText = true, ExportSoundData = true }));
        // Undoing the export must bring the job back to CorrectionPending, the status recognized
        // jobs start in.
        Client.UndoExportJob(stJob.JobName);
        Assert.Equal(JobStatus.CorrectionPending, Client.GetJobInfo(stJob.JobName).JobStatus);
        Client.SetSRDAttribute(sSRD, new[] { new SRDAttributeKeyValue { SRDAttributeKey = SRDAttribute.Description, Value = "from SRD" } });
        SRDAttributeKeyValue[] astAttributes = Client.GetSRDAttribute(sSRD, new[] { SRDAttribute.AuthorName, SRDAttribute.Description });
        // Values come back in the order of the keys asked for: author first, then the description
        // set in the file.
        Assert.Equal(new object[] { stJob.Author, "from SRD" }, astAttributes.Select(a => a.Value).ToArray());
        // The job is removed first so that the import recreates it under the same name, with the
        // description taken from the SRD.
        Client.RemoveJob(stJob.JobName);
        Assert.Equal(JobStatus.CorrectionPending, Client.ImportJobFromSRD(sSRD, JobStatus.CorrectionPending, new ImportSRDInfo { ImportRecognizedText = true }));
        Assert.Equal("from SRD", Client.GetJobInfo(stJob.JobName).JobDescription);

        string sDocument = m_oServer.TempFile("document.txt"), sSRR = m_oServer.TempFile("result.srr"), sSound = m_oServer.TempFile("correction.wav");
        // The exported document holds the recognized text; it is then overwritten so the import
        // can be seen to replace the correction.
        Assert.Equal(JobStatus.CorrectionExported, Client.ExportJobForCorrection(stJob.JobName, sDocument, sSRR, sSound));
        Assert.Contains("1.0 seconds", File.ReadAllText(sDocument));
        File.WriteAllText(sDocument, "Corrected outside.");
        Client.ImportJobFromCorrection(sDocument, sSRR);
        string sText = m_oServer.TempFile("text.txt");
        Client.GetCorrectedText(stJob.JobName, sText, OutputFileType.PlainText, new FormatStruct());
        Assert.Equal("Corrected outside.", File.ReadAllText(sText));
    }

    [Fact]
    public void Adaptation_CountsMaterialAndRights()
    {
        string sConText = m_oServer.InstallConText(), sUser = m_oServer.AddUser();
        Client.AddConTextAssignment(sUser, sConText);
        JobInfo stJob = m_oServer.RecognizedJob(sConText, sUser);
        Client.UseJobForAcousticAdaptation(stJob.JobName, true);
        Assert.True(Client.IsJobUsedForAcousticAdaptation(stJob.JobName));
        // The adaptation amount equals the 1000 ms speech length of the single job marked for it.
        Assert.Equal(1000, Client.GetAcousticAdaptationAmount(sUser, ServerFixture.Microphone).SpeechFileLength);
        // ConText adaptation is tried on a job whose correction is done.
        Client.ChangeJobStatus(stJob.JobName, JobStatus.CorrectionDone);
        Client.UseJobForConTextAdaptation(stJob.JobName, true, false, true);
        Assert.True(Client.IsJobUsedForConTextAdaptation(stJob.JobName));
        Assert.Equal(1, Client.GetConTextAdaptationAmount(sUser, sConText).NumberOfJobs);
        Client.SetConTextAdaptationRights(sUser, sConText, true, false);
        ConTextAdaptationRights stRights = Client.GetConTextAdaptationRights(sUser, sConText).Single();
        Assert.True(stRights.AdaptOwnRights && !stRights.AdaptAllRights);
        Client.ResetAcousticReference(sUser, ServerFixture.Microphone);
        Client.ResetUserLanguageModel(sUser, sConText);
        // After both resets, no job counts toward either adaptation.
        Assert.Equal(0, Client.GetAcousticAdaptationAmount(sUser, ServerFixture.Microphone).NumberOfJobs);
        Assert.Equal(0, Client.GetConTextAdaptationAmount(sUser, sConText).NumberOfJobs);
    }

    [Fact]
    public void DataTransfer_ExportsAndImportsReferencesConTextsAndHistory()
    {
        string sConText = m_oServer.InstallConText(), sUser = m_oServer.AddUser(), sOther = m_oServer.AddUser();
        JobInfo stJob = m_oServer.RecognizedJob(sConText, sUser);
        Client.UseJobForAcousticAdaptation(stJob.JobName, true);
        string sDirectory = Path.Combine(m_oServer.Directory, m_oServer.NewName("export"));
        Directory.CreateDirectory(sDirectory);
        Client.ExportAcousticReference(ServerFixture.Microphone, new[] { sUser }, sDirectory);
        // The mapping brings sUser's exported reference into sOther, so sOther then counts the one
        // job.
        Client.ImportAcousticReference(new[] { new UserMapping { RemoteUser = sUser, LocalUser = sOther } }, sDirectory);
        Assert.Equal(1, Client.GetAcousticAdaptationAmount(sOther, ServerFixture.Microphone).NumberOfJobs);

        sDirectory = Path.Combine(m_oServer.Directory, m_oServer.NewName("export"));
        Directory.CreateDirectory(sDirectory);
        Client.ExportConTextData(sConText, new[] { sUser }, sDirectory);
        // A substring check: any text containing "Word=thorax" passes.
        Assert.Contains("Word=thorax", File.ReadAllText(Path.Combine(sDirectory, "CONTEXT.INI")));
        string sImported = m_oServer.NewName("imported");
        Client.ImportConTextData(sImported, new[] { new UserMapping { RemoteUser = sUser, LocalUser = sOther } }, sDirectory, false, false);
        Assert.Contains(sImported, Client.EnumConTextInfo(sOther).Select(c => c.ConTextName));

        string sItrain = Path.Combine(m_oServer.Directory, m_oServer.NewName("itrain"));
        Directory.CreateDirectory(sItrain);
        Client.ExportItrainData(sUser, ServerFixture.Microphone, sItrain, true);
        // The export is expected to write one wav file per job, named after the job.
        Assert.True(File.Exists(Path.Combine(sItrain, stJob.JobName + ".wav")));
        Assert.Equal(InputChannelId.Microphone, Client.EnumItrainData(sUser).Single().InputChannelId);

        string sHistory = m_oServer.TempFile("history.hbd");
        Client.ExportHistoryBufferData(stJob.JobName, sHistory);
        // The history export is expected to hold the job's status by name.
        Assert.Contains("CorrectionPending", File.ReadAllText(sHistory));
        Client.ImportHistoryBufferData(sHistory);
    }

    [Fact]
    public void Files_AreUploadedDownloadedAndDeleted()
    {
        string sFile = m_oServer.TempFile("upload.txt"), sDownload = Path.Combine(m_oServer.Directory, m_oServer.NewName("download"));
        File.WriteAllText(sFile, "file content");
        // Upload returns the remote name, which the download and delete calls use.
        string sRemote = Client.Upload(sFile, RootType.PublicRoot, m_oServer.NewName("remote"));
        Directory.CreateDirectory(sDownload);
        Client.Download(RootType.PublicRoot, sRemote, sDownload);
        // Single fails unless exactly one file landed anywhere under the download directory.
        Assert.Equal("file content", File.ReadAllText(Directory.GetFiles(sDownload, "*", SearchOption.AllDirectories).Single()));
        Client.Delete(RootType.PublicRoot, sRemote);
        // ThrowsAny accepts any exception type, so the kind of failure after deletion is left
        // open.
        Assert.ThrowsAny<Exception>(() => Client.Download(RootType.PublicRoot, sRemote, sDownload));
    }

    [Fact]
    public void GenericInfo_IsEnumeratedSetAndAssigned()
    {
        // A recognized job with a ConText gives the enumerations below something to list.
        m_oServer.RecognizedJob(m_oServer.InstallConText());
        // Every EnumAction except SystemTasks and InterfaceDrivers must return at least one entry.
        foreach (EnumAction enAction in Enum.GetValues(typeof(EnumAction)).Cast<EnumAction>().Except(new[] { EnumAction.SystemTasks, EnumAction.InterfaceDrivers }))
        {
            Assert.NotEmpty(Client.EnumGenericInfo(enAction));
        }
        Client.SetGenericInfo(SetAction.PurgeDelay, 12);
        Assert.Equal(12, Client.GetGenericInfo(GetAction.PurgeDelay));
        Assert.NotNull(Client.GetSystemInfo().ProductVersion);
        // The loop above has already required at least one workstation, so index 0 exists.
        string sWorkstation = ((WorkstationInfo)Client.EnumGenericInfo(EnumAction.Workstations)[0]).WorkstationName;
        Client.AssignSystemTask(sWorkstation, SystemTaskType.Purge);
        // Single requires exactly one Purge task in the enumeration.
        Assert.True(((SystemTaskInfo)Client.EnumGenericInfo(EnumAction.SystemTasks).Cast<SystemTaskInfo>().Single(t => t.SystemTaskType == SystemTaskType.Purge)).IsAssigned);
        Client.UnassignSystemTask(sWorkstation, SystemTaskType.Purge);
        Assert.False(Client.EnumGenericInfo(EnumAction.SystemTasks).Cast<SystemTaskInfo>().Single(t => t.SystemTaskType == SystemTaskType.Purge).IsAssigned);
        Client.InstallInterfaceDriver("host1", "driver1.dll");
        Client.ChangeInterfaceDriver("host1", "driver2.dll");
        Assert.Equal("driver2.dll", Client.EnumGenericInfo(EnumAction.InterfaceDrivers).Cast<InterfaceDriverInfo>().Single(d => d.HostName == "host1").InterfaceDriverDll);
        Client.RemoveInterfaceDriver("host1");
        JobInfo stJob = m_oServer.RecognizedJob();
        Client.SetKPIAttributes(stJob.JobName, new[] { new KPIAttribute { KPIAttributeKey = KPIAttributeKey.Department, Value = "Radiology" } });
        // unchecked lets the Errors value convert to int even if it lies outside int's range.
        Assert.Equal("User not found.", Client.GetErrorText(unchecked((int)Errors.USER_NOT_FOUND)));
    }

    [Theory]
    [InlineData(".txt")]
    [InlineData(".rtf")]
    [InlineData(".docx")]
    public void DocumentConversion_HandsTheDocumentsWordsToTuneConText(string sExtension)
    {
        // Each data row runs this test once, putting the same word into a plain text, an RTF or a
        // DOCX file.
        string sConText = m_oServer.InstallConText(), sUser = m_oServer.AddUser(), sFile = m_oServer.TempFile("tune" + sExtension);
        Client.AddConTextAssignment(sUser, sConText);
        if (sExtension == ".txt") File.WriteAllText(sFile, "pneumothorax");
        else if (sExtension == ".rtf") File.WriteAllText(sFile, @"{\rtf1\ansi{\fonttbl\f0 Arial;}\f0 pneumothorax\par}");
        else
        {
            // The DOCX is a zip holding only word/document.xml, with the word in a single w:t run.
            using (Ionic.Zip.ZipFile oZip = new Ionic.Zip.ZipFile())
            {
                oZip.AddEntry("word/document.xml", "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>pneumothorax</w:t></w:r></w:p></w:body></w:document>");
                oZip.Save(sFile);
            }
        }
        // Tuning is expected to take the word from the document and add it to the ConText, which
        // the export below shows.
        Client.TuneConText(null, sFile, sUser, sConText, false, true, false);
        string sDirectory = Path.Combine(m_oServer.Directory, m_oServer.NewName("tuned"));
        Directory.CreateDirectory(sDirectory);
        Client.ExportConTextData(sConText, new[] { sUser }, sDirectory);
        // ReadAllLines makes Contains need an exact line "Word=pneumothorax", unlike the substring
        // check on the earlier export.
        Assert.Contains("Word=pneumothorax", File.ReadAllLines(Path.Combine(sDirectory, "CONTEXT.INI")));
    }

    [Fact]
    public void FileNames_AreValidatedBeforeAnyCall()
    {
        // A null name, an empty name and a missing file each give their own error code.
        Assert.Equal(Errors.NO_BUFFER, ErrorOf(() => Client.QueueJob(null, new JobInfo())));
        Assert.Equal(Errors.NO_NAME, ErrorOf(() => Client.QueueJob("", new JobInfo())));
        Assert.Equal(Errors.FILE_DOES_NOT_EXIST, ErrorOf(() => Client.QueueJob(m_oServer.TempFile("missing.wav"), new JobInfo())));
    }

    [Fact]
    public void Open_FailsOverToTheServerThatAnswers()
    {
        Client oClient = new Client();
        // The first address has no listener, so later calls can only work if Open moved on to the
        // fixture's server.
        oClient.Open(new[] { "localhost:" + ServerFixture.FreePort(), m_oServer.Address });
        Assert.NotEmpty(oClient.EnumGenericInfo(EnumAction.Workstations));
        oClient.Close();
    }

    [Fact]
    public void ServerFaults_MapToTheirErrors()
    {
        string sUser = m_oServer.AddUser();
        // Adding a user under a name that exists already must fail.
        Assert.Equal(Errors.USER_NAME_IN_USE, ErrorOf(() => Client.AddUser(new UserInfo { UserName = sUser, Gender = UserGender.Male }, "x")));
        Assert.Equal(Errors.CONTEXT_NOT_FOUND, ErrorOf(() => Client.GetConTextInfo("no such ConText")));
        // A recognized job is CorrectionPending and was never exported, so undoing an export is
        // refused.
        Assert.Equal(Errors.INCORRECT_STATUS, ErrorOf(() => Client.UndoExportJob(m_oServer.RecognizedJob().JobName)));
    }

    [Fact]
    public void ConfigFile_ConnectsToItsServer_OrIsRefusedWithoutOne()
    {
        string sConfig = m_oServer.TempFile("config.xml"), sEmpty = m_oServer.TempFile("empty.xml");
        // The config shipped next to the tests is copied with the port text "9070" replaced by the
        // fixture's port.
        File.WriteAllText(sConfig, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RemoteSMAPI.config.xml")).Replace("9070", m_oServer.Port.ToString()));
        Client oClient = new Client();
        oClient.OpenWithConfigFile(sConfig);
        Assert.NotNull(oClient.GetSystemInfo().ProductName);
        oClient.Close();
        // A config whose Server element has no content is rejected as INVALID_CONFIG_FILE.
        File.WriteAllText(sEmpty, "<RemoteSMAPI><Server /></RemoteSMAPI>");
        Assert.Equal(Errors.INVALID_CONFIG_FILE, ErrorOf(() => new Client().OpenWithConfigFile(sEmpty)));
    }
}
