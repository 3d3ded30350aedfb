using System;
using System.Diagnostics;

namespace SGPI
{
    static class SCommand
    {
        //function to find the port of Scribbler
        //asks the BASIC Stamp editor at the given path, and returns "" when it names no port
        public static string IdentifyCOMPort(string editorPath)
        {
            ProcessStartInfo info = new ProcessStartInfo(editorPath, "/Identify");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.CreateNoWindow = true;
            try
            {
                using (Process editor = Process.Start(info))
                {
                    string port = editor.StandardOutput.ReadToEnd();
                    editor.WaitForExit();
                    return port.Trim();
                }
            }
            catch (Exception) //the editor could not be started
            {
                return "";
            }
        }
    }
}
