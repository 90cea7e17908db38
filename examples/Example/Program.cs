/*
 * Example: queues one dictation on a Remote SMAPI server and prints what the server made of it.
 * Usage: Example.exe <sound file.wav> [server address (localhost:9070)]
 */
using System;
using System.IO;
using System.Threading;
using SpeechMagic.InterActive.RemoteSMAPI;

public static class Example
{
    public static void Main(string[] args)
    {
        Client client = new Client();
        // The server address defaults to localhost:9070 when no second argument is given; args[0],
        // the sound file, must be present.
        client.Open(new[] { args.Length > 1 ? args[1] : "localhost:9070" });
        try
        {
            // GUID format N gives 32 hex digits without hyphens, and the first 8 give a name such
            // as example-1a2b3c4d, so repeated runs add different users.
            string userName = "example-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            client.AddUser(new UserInfo { UserName = userName, FullName = "Example Author", Gender = UserGender.Female, RecognitionRights = true }, "secret");

            JobInfo jobInfo = new JobInfo { JobName = userName + "-job", Author = userName, JobDescription = "example dictation" };
            jobInfo.InputChannel.LanguageId = SpeechMagic.Interop.SmIa.LanguageId.UndefinedLanguageId;
            jobInfo.InputChannel.InputChannelId = SpeechMagic.Interop.SmIa.InputChannelId.UndefinedInputChannelId;
            jobInfo.InputChannel.Bandwidth = SpeechMagic.Interop.SmIa.Bandwidth.UndefinedBandwidth;
            jobInfo.InputChannel.Resolution = SpeechMagic.Interop.SmIa.Resolution.UndefinedResolution;
            client.QueueJob(args[0], jobInfo);

            // Polls every 100 ms with no time limit; the loop ends only when the status equals
            // CorrectionPending.
            while (client.GetJobInfo(jobInfo.JobName).JobStatus != JobStatus.CorrectionPending)
            {
                Thread.Sleep(100);
            }

            // Fetched again after the loop, because the JobInfo built above holds only what the
            // example set, not the server's status and counts.
            jobInfo = client.GetJobInfo(jobInfo.JobName);
            Console.WriteLine("Job {0} by {1}: status {2}, {3} ms of speech, {4} recognized characters",
                jobInfo.JobName, jobInfo.Author, jobInfo.JobStatus, jobInfo.SpeechFileLength, jobInfo.NumberOfRecognizedCharacters);

            string textFile = Path.Combine(Path.GetTempPath(), jobInfo.JobName + ".txt");
            // The text comes through a temporary file named after the job, which is deleted once
            // it has been printed.
            client.GetRecognizedText(jobInfo.JobName, textFile, OutputFileType.PlainText, new FormatStruct());
            Console.WriteLine("Recognized text:");
            Console.WriteLine(File.ReadAllText(textFile));
            File.Delete(textFile);
        }
        finally
        {
            // Runs even when a call above throws.
            client.Close();
        }
    }
}
