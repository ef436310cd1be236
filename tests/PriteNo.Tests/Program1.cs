using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PriteNo;

namespace PriteNo.Tests
{
    /// <summary>
    /// Opens Form1 as Program does after the device menu, and works its controls.
    /// </summary>
    public static class Program1
    {
        public static readonly string StubsFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs")) + Path.DirectorySeparatorChar;

        /// <summary>
        /// The programmers are the stand-ins; the auto-started run is held back unless asked for.
        /// </summary>
        public static Form1 Open(ProductSelected eProduct, string sPort, bool boolAutoStart = false, bool boolExpert = true)
        {
            INI.WriteINIValue("Programmer", "STLinkFolder", StubsFolder, INI.GetApplicationIniFilePath());
            INI.WriteINIValue("Programmer", "IPEFolder", StubsFolder, INI.GetApplicationIniFilePath());
            UTIL.SelectedStartupProduct = eProduct;
            UTIL.SelectedStartupCOMPort = sPort;
            UTIL.ExpertMode = boolExpert;
            Form1 f = new Form1 { SelectedProduct = eProduct, SelectedCOMPort = sPort };
            Get<System.Windows.Forms.Timer>(f, "TimerAutoStart").Enabled = boolAutoStart;
            f.Show();
            return f;
        }

        public static T Get<T>(Form1 f, string sField)
        {
            return (T)typeof(Form1).GetField(sField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(f);
        }

        public static void Click(Form1 f, string sButton)
        {
            Get<Button>(f, sButton).PerformClick();
            Pump(() => !f.IsBusy(), 60);
        }

        private static bool IsBusy(this Form1 f)
        {
            return Get<bool>(f, "mbBusy");
        }

        /// <summary>
        /// Pumps window messages until the condition holds; false when the time runs out.
        /// </summary>
        public static bool Pump(Func<bool> fDone, int iSeconds)
        {
            DateTime dtEnd = DateTime.Now.AddSeconds(iSeconds);
            while (!fDone())
            {
                if (DateTime.Now > dtEnd) { return false; }
                Application.DoEvents();
                Thread.Sleep(2);
            }
            return true;
        }

        /// <summary>
        /// Puts a firmware file in the user-documents app folder (or a subfolder of it).
        /// </summary>
        public static string Firmware(string sName, string sSubFolder = "")
        {
            string sFolder = Path.Combine(INI.UserDocumentsAppFolder, sSubFolder);
            Directory.CreateDirectory(sFolder);
            string sFile = Path.Combine(sFolder, sName);
            File.WriteAllText(sFile, ":00000001FF\n");
            return sFile;
        }

        public static void Close(Form1 f)
        {
            f.Close();
            f.Dispose();
        }
    }
}
