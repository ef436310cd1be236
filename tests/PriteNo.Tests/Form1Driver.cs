extern alias framework;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using PriteNo;

namespace PriteNo.Tests
{
    /// <summary>
    /// Opens Form1 as Program does after the device menu, and works its controls.
    /// </summary>
    public static class Form1Driver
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
            Get<Timer>(f, "TimerAutoStart").Enabled = boolAutoStart;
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

        /// <summary>
        /// The log written from here on: call with the length before the action, after it.
        /// </summary>
        public static string LogSince(Form1 f, long lStart)
        {
            Pump(() => Get<Output.Log>(f, "cLogger").LogListFull.Count == 0, 10);
            string sLog = File.ReadAllText(INI.GetApplicationLogFilePath());
            return sLog.Substring((int)Math.Min(lStart, sLog.Length));
        }

        public static long LogLength()
        {
            return File.Exists(INI.GetApplicationLogFilePath()) ? new FileInfo(INI.GetApplicationLogFilePath()).Length : 0;
        }

        /// <summary>
        /// A program of that name ahead of the stand-in on PATH that records the last argument of
        /// each start; returns the record file.
        /// </summary>
        public static string Record(string sProgram)
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "PriteNoRecorders");
            Directory.CreateDirectory(sFolder);
            string sRecord = Path.Combine(sFolder, sProgram + ".txt");
            File.WriteAllText(sRecord, "");
            File.WriteAllText(Path.Combine(sFolder, sProgram), "#!/bin/sh\nfor a in \"$@\"; do last=\"$a\"; done\necho \"$last\" >> \"" + sRecord + "\"\n");
            framework::System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(sFolder, sProgram) + "\"").WaitForExit();
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(sFolder))
            {
                Environment.SetEnvironmentVariable("PATH", sFolder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            }
            return sRecord;
        }

        /// <summary>
        /// While it lives, answers every message box with the button of that caption and every
        /// file dialog with the file, as the operator would.
        /// </summary>
        public sealed class Answers : IDisposable
        {
            private readonly Timer tm = new Timer { Interval = 100 };

            public Answers(string sButton, string sFile = "")
            {
                tm.Tick += (s, e) =>
                {
                    foreach (Form fm in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (fm.GetType().FullName.Contains("CommonDialog"))
                        {
                            fm.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = sFile;
                            fm.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                        }
                        else if (fm.GetType().FullName.Contains("MessageBox"))
                        {
                            fm.Controls.OfType<Button>().First(b => b.Text == sButton).PerformClick();
                        }
                    }
                };
                tm.Start();
            }

            public void Dispose()
            {
                tm.Dispose();
            }
        }

        public static void Close(Form1 f)
        {
            f.Close();
            f.Dispose();
        }
    }
}
