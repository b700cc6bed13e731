/*
 * Flashes the BIOS image named by the configured BIOSVersion, using one of two tools kept in the
 * workspace folder. AFU and FPT first check that the image file exists. Each then runs a
 * three-line script through Execute: change to the script's own folder, run the tool on the image,
 * then wait ten seconds. Each passes its own output handler. That handler returns true once the
 * tool's success line appears, and until then rewrites one console line with a running count of
 * output lines. A missing file or no success line gives false.
 */
using System;
using System.IO;

namespace FennoRa.Model
{
    internal class Process_UpdateBIOS : ProcessBase
    {
        private string Toolkit_AFU
        {
            get
            {
                // Quoted so a workspace path containing spaces stays one token in the script.
                return "\"" + Config.Instance.Data.WorkspaceName + "\\" + "AFUWINx64.exe" + "\"";
            }
        }
        private string Toolkit_FPT
        {
            get
            {
                return "\"" + Config.Instance.Data.WorkspaceName + "\\" + "FPTW64.exe" + "\"";
            }
        }

        public bool AFU()
        {
            var bRet = false;

            var tBIOSFile = new FileInfo(Config.Instance.Data.BIOSVersion);
            if (tBIOSFile.Exists == true)
            {
                // Counts every non-empty output line seen before success and shows it as the
                // number of records.
                int tCount = 0;
                // No criteria list is passed because the custom handler takes the place of the
                // default one.
                Execute(
                    new[]
                    {
                        @"cd /d ""%~dp0""",
                        Toolkit_AFU + " " + "\"" + tBIOSFile.FullName + "\"" + " " +
                        "/P /B /N /K /L /R /RLC:A",
                        "timeout /t 10"
                    },
                    null,
                    (s, e) =>
                    {
                        if (e.Data != null)
                        {
                            if (e.Data.Contains("Process completed."))
                            {
                                // Ends the overwritten progress line before printing the result.
                                Console.WriteLine();
                                Console.WriteLine("Process completed.");
                                // Captured by the lambda; Execute waits for all output, so the
                                // value is final by the return below.
                                bRet = true;
                            }
                            else
                            {
                                // After success, later lines such as the timeout countdown no
                                // longer move the counter.
                                if (bRet == false)
                                {
                                    // The carriage return moves back to the start of the line, so
                                    // each count overwrites the last.
                                    Console.Write($"\rUpdating and Verifying: {++tCount} records");
                                }
                            }
                        }
                    });
            }
            return bRet;
        }

        public bool FPT()
        {
            var bRet = false;

            var tBIOSFile = new FileInfo(Config.Instance.Data.BIOSVersion);
            if (tBIOSFile.Exists == true)
            {
                int tCount = 0;
                // Same flow as AFU, with FPT's -f option and its own success text.
                Execute(
                    new[]
                    {
                        @"cd /d ""%~dp0""",
                        Toolkit_FPT + " " + "-f" + " " + "\"" + tBIOSFile.FullName + "\"",
                        "timeout /t 10",
                    },
                    null,
                    (s, e) =>
                    {
                        if (e.Data != null)
                        {
                            if (e.Data.Contains("FPT Operation Successful."))
                            {
                                Console.WriteLine();
                                Console.WriteLine("FPT Operation Successful.");
                                bRet = true;
                            }
                            else
                            {
                                if (bRet == false)
                                {
                                    Console.Write($"\rUpdating and Verifying: {++tCount} records");
                                }
                            }
                        }
                    });
            }
            return bRet;
        }
    }
}
