/*
 * Loads a product's command table from its CSV file into two dictionaries, one keyed by command
 * name ignoring case and one keyed by the exact read or write command text. It can also trim each
 * row to the commands a target firmware version supports. LoadCommands fills both dictionaries
 * through ref parameters. GetCommandByName and GetCommandByCommandBytes then look commands up in
 * them and add a message to the caller's list when a key is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Output;

namespace PriteNo
{
    /// <summary>
    /// The product's command table: the names the code looks up, loading the table for a firmware
    /// version, and lookups by name or by command text.
    /// </summary>
    public static class clsCommands
    {
        /// <summary>
        /// Name keys for dNames; lookups ignore case, so each must match the table's Name column
        /// apart from case.
        /// </summary>
        public const string VersionUpper = "version.upper";
        public const string VersionLower = "version.lower";
        public const string SerialLower = "serial.lower";
        public const string ModelLower = "model.lower";
        public const string VersionFT = "version";
        public const string LCDSetting = "lcd";
        public const string ResetSoft = "reset.soft";
        public const string CalOn = "cal.on";

        /// <summary>
        /// Reads the product's table (comma-separated, columns in CommandColumnNumbers order, '#'
        /// lines are comments). With a target version, a command whose read or write version range
        /// leaves it out is blanked, and a row left with neither is dropped. The first row of a
        /// name wins; later ones are counted as duplicates. Names are matched ignoring case.
        /// </summary>
        public static bool LoadCommands(ProductSelected eProduct, ref Dictionary<string, clsCommand> dNames, ref Dictionary<string, clsCommand> dBytes,
            ref string sLoadedCommandFile, Log cLog, ref int iDuplicatesIgnored, bool boolExpert, string sTargetVersion = "")
        {
            // The method name prefixes every log line written below.
            string sFXN = System.Reflection.MethodBase.GetCurrentMethod().Name;
            // The outputs are reset before the try, so a caller that gets false still holds fresh,
            // possibly partly filled, dictionaries and a zero duplicate count.
            sLoadedCommandFile = UTIL.GenerateCommandListFileFullPath(eProduct);
            dNames = new Dictionary<string, clsCommand>(StringComparer.OrdinalIgnoreCase);
            dBytes = new Dictionary<string, clsCommand>();
            iDuplicatesIgnored = 0;
            try
            {
                if (!UTIL.IsFileValid(sLoadedCommandFile, cLog))
                {
                    cLog.Out(sFXN + " Error: Unable to locate Command File: " + sLoadedCommandFile);
                    return false;
                }
                // When the target gives no positive number, rows are kept with both commands
                // untouched.
                decimal decTarget = VersionNumber(sTargetVersion);
                using (Microsoft.VisualBasic.FileIO.TextFieldParser csvReader = new Microsoft.VisualBasic.FileIO.TextFieldParser(sLoadedCommandFile))
                {
                    csvReader.SetDelimiters(",");
                    csvReader.CommentTokens = new[] { "#" };
                    while (!csvReader.EndOfData)
                    {
                        // A row with fewer fields than the highest column index throws here, and
                        // the catch below turns the whole load into false.
                        string[] f = csvReader.ReadFields();
                        clsCommand cCmd = new clsCommand
                        {
                            _OriginalString = string.Join(",", f),
                            Name = f[(int)CommandColumnNumbers.Name].Trim(),
                            ReadCommand = f[(int)CommandColumnNumbers.ReadCommand].Trim(),
                            WriteCommand = f[(int)CommandColumnNumbers.WriteCommand].Trim(),
                            Timeout = UTIL.ReturnValidInt(f[(int)CommandColumnNumbers.Timeout]),
                            TriesMax = UTIL.ReturnValidInt(f[(int)CommandColumnNumbers.Retries]),
                            ReadDelay = UTIL.ReturnValidInt(f[(int)CommandColumnNumbers.ReadDelay]),
                            WriteDelay = UTIL.ReturnValidInt(f[(int)CommandColumnNumbers.WriteDelay]),
                            VersionMinRead = f[(int)CommandColumnNumbers.MinVersionRead].Trim(),
                            VersionMaxRead = f[(int)CommandColumnNumbers.MaxVersionRead].Trim(),
                            VersionMinWrite = f[(int)CommandColumnNumbers.MinVersionWrite].Trim(),
                            VersionMaxWrite = f[(int)CommandColumnNumbers.MaxVersionWrite].Trim(),
                            ValueMin = f[(int)CommandColumnNumbers.MinValue].Trim(),
                            ValueMax = f[(int)CommandColumnNumbers.MaxValue].Trim(),
                            DefaultValue = f[(int)CommandColumnNumbers.DefaultValue].Trim(),
                            Type = f[(int)CommandColumnNumbers.Type].Trim(),
                            Sequence = f[(int)CommandColumnNumbers.Sequence].Trim()
                        };
                        // Filtering runs before the duplicate check, so a row dropped for its
                        // version does not block a later row of the same name. For example, with
                        // target 4.09, a read range of 2 to empty keeps the read command, while a
                        // write range of 5 to empty blanks the write command.
                        if (decTarget > 0)
                        {
                            if (!IsVersionInRange(decTarget, cCmd.VersionMinRead, cCmd.VersionMaxRead)) { cCmd.ReadCommand = ""; }
                            if (!IsVersionInRange(decTarget, cCmd.VersionMinWrite, cCmd.VersionMaxWrite)) { cCmd.WriteCommand = ""; }
                            if (cCmd.ReadCommand.Length == 0 && cCmd.WriteCommand.Length == 0) { continue; }
                        }
                        // dNames ignores case, so "LCD" after "lcd" counts as a duplicate.
                        if (dNames.ContainsKey(cCmd.Name))
                        {
                            iDuplicatesIgnored++;
                            cLog.Out(sFXN + " Duplicate Command ignored: " + cCmd._OriginalString);
                            continue;
                        }
                        dNames.Add(cCmd.Name, cCmd);
                        // Both command texts point at the same command. A text already claimed by
                        // an earlier row keeps that row and is not counted as a duplicate. Blank
                        // texts are skipped.
                        foreach (string sKey in new[] { cCmd.ReadCommand, cCmd.WriteCommand })
                        {
                            if (sKey.Length > 0 && !dBytes.ContainsKey(sKey)) { dBytes.Add(sKey, cCmd); }
                        }
                    }
                }
                // Any NUL characters in the target version are shown as spaces, so the log line
                // stays readable.
                cLog.Out(UTIL.PadLead("Loaded") + dNames.Count.ToString() + " Commands from " + sLoadedCommandFile
                    + (sTargetVersion.Length > 0 ? " for " + sTargetVersion.Replace('\0', ' ') : ""));
                if (iDuplicatesIgnored > 0) { cLog.Out(UTIL.PadLead("Duplicates") + iDuplicatesIgnored.ToString() + " Duplicate Commands ignored"); }
                if (boolExpert) { cLog.Out(OutputCommandNamesAsList(dNames, cLog)); }
                return true;
            }
            catch (Exception e)
            {
                cLog.OutError(sFXN, "Error Loading Commands from " + sLoadedCommandFile, e, false);
                return false;
            }
        }

        /// <summary>
        /// The numeric version after the first '_', as TestFirmwareVersion reads it; 0 for none.
        /// </summary>
        private static decimal VersionNumber(string sVersion)
        {
            return UTIL.ReturnValidDecimal(UTIL.GetNumericVersion(sVersion.Substring(sVersion.IndexOf('_') + 1)));
        }

        /// <summary>
        /// An empty bound leaves that side open. Bounds are compared as decimals, and both ends
        /// count as inside.
        /// </summary>
        private static bool IsVersionInRange(decimal decVersion, string sMin, string sMax)
        {
            return (sMin.Length == 0 || decVersion >= UTIL.ReturnValidDecimal(sMin)) && (sMax.Length == 0 || decVersion <= UTIL.ReturnValidDecimal(sMax));
        }

        /// <summary>
        /// Null and empty keys return false before ContainsKey is called, because
        /// Dictionary.ContainsKey throws on a null key.
        /// </summary>
        public static bool IsKeyInDictionary(string sKey, Dictionary<string, clsCommand> d)
        {
            return !string.IsNullOrEmpty(sKey) && d.ContainsKey(sKey);
        }

        /// <summary>
        /// On a miss, cCmd is left as it was and the caller's list gets the message. The match
        /// follows the dictionary's comparer, which ignores case for dNames.
        /// </summary>
        public static bool GetCommandByName(string sName, Dictionary<string, clsCommand> dNames, ref clsCommand cCmd, ref List<string> lsOut)
        {
            if (!IsKeyInDictionary(sName, dNames))
            {
                lsOut.Add("Command not found: " + sName);
                return false;
            }
            cCmd = dNames[sName];
            return true;
        }

        /// <summary>
        /// The name lookup is reused on dBytes, which compares ordinally, so command text must
        /// match exactly, including case.
        /// </summary>
        public static bool GetCommandByCommandBytes(string sCommand, Dictionary<string, clsCommand> dBytes, ref clsCommand cCmd, ref List<string> lsOut)
        {
            return GetCommandByName(sCommand, dBytes, ref cCmd, ref lsOut);
        }

        /// <summary>
        /// One line per command, sorted by name, under the header "Command/Property  Read  Write".
        /// </summary>
        public static List<string> OutputCommandNamesAsList(Dictionary<string, clsCommand> dNames, Log cLog)
        {
            // Ordinal sorting puts upper-case names before lower-case ones. Names longer than 26
            // characters are not cut, so they push the other columns right.
            return dNames.Values.OrderBy(c => c.Name, StringComparer.Ordinal)
                .Select(c => c.Name.PadRight(26) + " " + c.ReadCommand.PadRight(10) + " " + c.WriteCommand.PadRight(10)).ToList();
        }
    }
}
