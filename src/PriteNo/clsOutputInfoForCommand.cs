namespace PriteNo
{
    /// <summary>
    /// What one read or write sent and received, gathered for the log lines about that command.
    /// </summary>
    public class clsOutputInfoForCommand
    {
        public clsCommand cCommand;
        public string sAction = "";
        public string sSetting = "";
        public string sPort = "";
        public string sCommand = "";
        public string sDelay = "";
        public string sTimeout = "";
        public string sResponseTime = "";
        public string sRxBytes = "";
        public string sTxBytes = "";
        public string sValue = "";
        public string sReceived = "";
        public string sRxCmd = "";
        public string sRxSts = "";
        public string sRxRsp = "";

        public clsOutputInfoForCommand(clsCommand cCmd)
        {
            cCommand = cCmd;
            sSetting = cCmd.Name;
        }
    }
}
