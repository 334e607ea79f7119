/*
 * Starts a hidden cmd.exe in the executable's directory, has it run certifio-manager.cmd, and logs
 * the script's standard output and error. The log file is overwritten first with that directory
 * path. If preparing the log throws, the exception text is appended instead and the script's
 * output is not logged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace CertifioManager
{
    static class Launcher
    {
        [STAThread]
		static void Main()
        {
            bool hasErrors = false;
            string logFilename = null;
            string certifioManagerDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // explicitly create the log file inside of the certifio-manager subdirectory
            try
            {
                // The relative segment climbs one level above the executable's directory, so the
                // log tree sits beside that directory.
                logFilename = Path.Combine(certifioManagerDirectory, @"..\log\certifio-manager\launcher_log.txt");
                string subdir = Path.GetDirectoryName(logFilename);
                Directory.CreateDirectory(subdir);
                // WriteAllText replaces any earlier log, so each run starts with only the
                // directory path.
                File.WriteAllText(logFilename, certifioManagerDirectory);
            }
            catch (Exception e)
            {
                // This flag makes the final step skip appending output.
                hasErrors = true;
                try
                {
                    File.AppendAllText(logFilename, Environment.NewLine);
                    File.AppendAllText(logFilename, e.ToString());
                }
                catch (Exception)
                {}
            }
            
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.WorkingDirectory = certifioManagerDirectory;
            p.Start();

			// Closing stdin after this line lets cmd run the script and then exit at end of input
			// instead of waiting for more commands.
			p.StandardInput.WriteLine("\"certifio-manager.cmd\"");
			p.StandardInput.Flush();
			p.StandardInput.Close();

            string error = null;
            // Stderr is drained on its own thread while stdout is read here, so the child cannot
            // block on a full error pipe.
            Thread errorThread = new Thread(() => { error = p.StandardError.ReadToEnd(); });
            errorThread.Start();
            string output = p.StandardOutput.ReadToEnd();
            errorThread.Join();
            
            p.WaitForExit();

            // append output to the log file
            if (!hasErrors)
            {
                try
                {
                    File.AppendAllText(logFilename, Environment.NewLine);
                    File.AppendAllText(logFilename, output);
                    File.AppendAllText(logFilename, Environment.NewLine);
                    File.AppendAllText(logFilename, error);
                }
                catch (Exception)
                {}
            }
        }
    }
}
