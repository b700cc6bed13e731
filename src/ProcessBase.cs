/*
 * Runs a list of command lines as a temporary batch file under cmd.exe and watches what it prints.
 * Execute writes the lines to a uniquely named .cmd file in the configured workspace. It then
 * starts cmd with output and error redirected, waits for it to exit and deletes the file. Callers
 * can pass their own output handler. Otherwise each output line that contains a criterion's text
 * marks that criterion as found in the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace FennoRa.Model
{
    internal abstract class ProcessBase
    {
        protected void Execute(
            string[] vCommand,
            List<(bool flag, string text)> vCriteria,
            DataReceivedEventHandler handler = null)
        {
            // CRLF puts each command on its own line of the batch file.
            var tScript = string.Join("\r\n", vCommand);

            if (handler == null)
            {
                handler = (s, e) =>
                {
                    if (e.Data != null)
                    {
                        // Only the first matching criterion is marked, even if a line contains the
                        // text of several.
                        var tIndex = vCriteria.FindIndex(c => e.Data.Contains(c.text));
                        if (tIndex >= 0)
                        {
                            Console.WriteLine(vCriteria[tIndex].text);
                            // List items are value tuples, so the item is copied, changed and
                            // written back; setting the flag on the indexer result would be lost.
                            var tCriteria = vCriteria[tIndex];
                            tCriteria.flag = true;
                            vCriteria[tIndex] = tCriteria;
                        }
                    }
                };
            }

            // Write to file
            var tBatchFile = new FileInfo(Path.Combine(
                Config.Instance.Data.WorkspaceName,
                $"{Guid.NewGuid()}.cmd"));

            File.WriteAllText(tBatchFile.FullName, tScript.Trim());

            // Execute
            using (var tCommand = new Process())
            {
                tCommand.StartInfo.FileName = "cmd.exe";
                // The path is quoted so that a workspace path with spaces stays one argument.
                tCommand.StartInfo.Arguments = "/c \"" + tBatchFile.FullName + "\"";
                tCommand.StartInfo.RedirectStandardOutput = true;
                tCommand.StartInfo.RedirectStandardError = true;
                tCommand.StartInfo.UseShellExecute = false;
                tCommand.StartInfo.CreateNoWindow = true;
                tCommand.OutputDataReceived += handler;
                tCommand.Start();
                tCommand.BeginOutputReadLine();
                // Error lines are read so the pipe keeps draining, but no handler looks at them.
                tCommand.BeginErrorReadLine();

                // The parameterless wait also waits for the asynchronous output reads to finish,
                // so every handler call has run before Execute returns.
                tCommand.WaitForExit();
                tCommand.OutputDataReceived -= handler;
            }

            // The script has run; remove it so the workspace does not fill with them.
            tBatchFile.Delete();
        }
    }
}
