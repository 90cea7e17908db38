/*
 * Writes log lines through Trace, each stamped with time, severity, class and method. A
 * RemoteSMAPILog held in a using block logs one entry line when built and one exit line on
 * Dispose, both only when bLogEntryExit is true.
 */
using System;
using System.Diagnostics;

namespace SpeechMagic.InterActive.Internal
{
    // ======================================================================
    /// <summary>
    /// The severity of a log entry.
    /// </summary>
    // ======================================================================
    public enum SmIaErrorLevel
    {
        INFO,
        WARNING,
        ERROR,
        FATAL
    }

    // ======================================================================
    /// <summary>
    /// Logs the entry and exit of a method through System.Diagnostics.Trace. The exit is
    /// logged as failed unless m_bSucceeded has been set before the instance is disposed.
    /// </summary>
    // ======================================================================
    [System.Runtime.InteropServices.ComVisible(false)]
    public class RemoteSMAPILog : IDisposable
    {
        /// <summary>
        /// Set it to true as the last step of the guarded work, so that a throw before that step
        /// leaves it false.
        /// </summary>
        public bool m_bSucceeded;

        private readonly string m_sClassName;
        private readonly string m_sMethodName;
        private readonly bool m_bLogEntryExit;

        public RemoteSMAPILog(string sClassName, string sMethodName, bool bLogEntryExit, string sAdditionalInformation)
        {
            m_sClassName = sClassName;
            m_sMethodName = sMethodName;
            m_bLogEntryExit = bLogEntryExit;

            if (m_bLogEntryExit)
            {
                // A null sAdditionalInformation concatenates as an empty string, giving "Entering
                // ()".
                Log(m_sClassName, m_sMethodName, "Entering (" + sAdditionalInformation + ")", SmIaErrorLevel.INFO);
            }
        }

        public void Dispose()
        {
            if (m_bLogEntryExit)
            {
                // A failed exit is logged as WARNING, a successful one as INFO.
                Log(m_sClassName, m_sMethodName, m_bSucceeded ? "Leaving" : "Leaving (failed)", m_bSucceeded ? SmIaErrorLevel.INFO : SmIaErrorLevel.WARNING);
            }
        }

        public static void Log(string sClassName, string sModule, string sText, SmIaErrorLevel enErrorLevel)
        {
            // The u format prints date and time with a trailing Z but does not convert
            // DateTime.Now to UTC, so the time shown is local.
            Trace.WriteLine(String.Format("{0:u} {1} {2}::{3}: {4}", DateTime.Now, enErrorLevel, sClassName, sModule, sText));
        }

        public static void Log(string sClassName, string sModule, string sText, SmIaErrorLevel enErrorLevel, Exception ex)
        {
            // The formatted exception follows the text on a new line, at the severity the caller
            // gives.
            Log(sClassName, sModule, sText + "\n" + SharedLogging.FormatException(ex), enErrorLevel);
        }
    }
}
