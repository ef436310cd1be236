using System;
using System.Collections.Generic;
using System.IO;

namespace PriteNo
{
    /// <summary>
    /// Paths of the per-user files and the application INI file. The INI is read and written in
    /// managed code: [Section] lines followed by Key=Value lines.
    /// </summary>
    public static class INI
    {
        /// <summary>
        /// Names the single-instance mutex; it must never change between versions.
        /// </summary>
        public const string AppGuid = "6f1c2a0e-4b7d-4e53-9a61-2d8c5e0b7f34";

        /// <summary>
        /// The user-documents app folder, ending with the directory separator so callers can add a
        /// file or folder name directly.
        /// </summary>
        public static string UserDocumentsAppFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PriteNo") + Path.DirectorySeparatorChar; }
        }

        public static string UserDocumentsAppRegressionFolder
        {
            get { return UserDocumentsAppFolder + "Regression" + Path.DirectorySeparatorChar; }
        }

        public static string GetApplicationIniFilePath()
        {
            return GetUserDocumentsAppFilePath("PriteNo.ini");
        }

        public static string GetApplicationLogFilePath()
        {
            return GetUserDocumentsAppFilePath("PriteNo.log");
        }

        /// <summary>
        /// Time-stamped, so moving a large log aside never meets an earlier backup.
        /// </summary>
        public static string GetApplicationBackupLogFilePath()
        {
            return GetUserDocumentsAppFilePath("PriteNo." + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".log");
        }

        /// <summary>
        /// Creates the user-documents app folder when it is missing.
        /// </summary>
        private static string GetUserDocumentsAppFilePath(string sFileName)
        {
            Directory.CreateDirectory(UserDocumentsAppFolder);
            return UserDocumentsAppFolder + sFileName;
        }

        public static string ReadINIValue(string sSection, string sKey, string sFile, string sDefault)
        {
            if (!File.Exists(sFile)) { return sDefault; }
            string sCurrentSection = "";
            foreach (string sLine in File.ReadAllLines(sFile))
            {
                string s = sLine.Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    sCurrentSection = s.Substring(1, s.Length - 2).Trim();
                }
                else if (string.Equals(sCurrentSection, sSection, StringComparison.OrdinalIgnoreCase) && s.Contains("="))
                {
                    int i = s.IndexOf('=');
                    if (string.Equals(s.Substring(0, i).Trim(), sKey, StringComparison.OrdinalIgnoreCase))
                    {
                        return s.Substring(i + 1).Trim();
                    }
                }
            }
            return sDefault;
        }

        /// <summary>
        /// Replaces the key's line, or adds the key at the end of its section, or adds the section
        /// at the end of the file.
        /// </summary>
        public static void WriteINIValue(string sSection, string sKey, string sValue, string sFile)
        {
            List<string> lsLines = File.Exists(sFile) ? new List<string>(File.ReadAllLines(sFile)) : new List<string>();
            int iSectionEnd = -1;
            bool boolInSection = false;
            for (int i = 0; i < lsLines.Count; i++)
            {
                string s = lsLines[i].Trim();
                if (s.StartsWith("[") && s.EndsWith("]"))
                {
                    boolInSection = string.Equals(s.Substring(1, s.Length - 2).Trim(), sSection, StringComparison.OrdinalIgnoreCase);
                    if (boolInSection) { iSectionEnd = i + 1; }
                }
                else if (boolInSection)
                {
                    if (s.Contains("=") && string.Equals(s.Substring(0, s.IndexOf('=')).Trim(), sKey, StringComparison.OrdinalIgnoreCase))
                    {
                        lsLines[i] = sKey + "=" + sValue;
                        File.WriteAllLines(sFile, lsLines);
                        return;
                    }
                    if (s.Length > 0) { iSectionEnd = i + 1; }
                }
            }
            if (iSectionEnd < 0)
            {
                lsLines.Add("[" + sSection + "]");
                iSectionEnd = lsLines.Count;
            }
            lsLines.Insert(iSectionEnd, sKey + "=" + sValue);
            File.WriteAllLines(sFile, lsLines);
        }
    }
}
