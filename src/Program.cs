using System;

namespace FennoRa.Model
{
    internal static class Program
    {
        /// <summary>
        /// Flashes the BIOS with the configured update method; exit code 0 only when the tool
        /// printed its success line.
        /// </summary>
        internal static int Main()
        {
            var bRet = false;
            var tProcess = new Process_UpdateBIOS();

            switch (Config.Instance.Data.UpdateMethod)
            {
                case UpdateMethod.AFU:
                    bRet = tProcess.AFU();
                    break;
                case UpdateMethod.FPT:
                    bRet = tProcess.FPT();
                    break;
                default:
                    Console.WriteLine("No update method is set in config.json.");
                    break;
            }
            return bRet ? 0 : 1;
        }
    }
}
