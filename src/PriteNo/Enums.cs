/*
 * Declares the integer-backed enumerations shared across the namespace: update choices, burn retry
 * choices, column positions of a command table, file kinds, LCD support flags, the product picked
 * at startup, the steps of the main program state machine, outcomes of comparing a setting, and
 * the steps of the startup port scan. Program.cs reads ApplicationUpdateActions to decide whether
 * the device menu opens and ProductSelected to decide whether the main form runs.
 */
namespace PriteNo
{
    public enum ApplicationUpdateActions : int
    {
        /// <summary>
        /// ACTION_UNKNOWN is neither handled choice, so the switch in Program.cs skips it and
        /// ProgramFormExitShowMainMenu keeps its earlier value of true.
        /// </summary>
        ACTION_UNKNOWN = -1,
        ACTION_IGNORE_UPDATE = 0,
        ACTION_INSTALL_UPDATE = 1
    }

    public enum BurnRetryAction : int
    {
        RETRY = 0,
        RELOAD_ORIGINAL = 1,
        CANCEL = 2
    }

    /// <summary>
    /// The values run from 0 to 15 with no gaps, so each can serve as a zero-based column index;
    /// renumbering one shifts which column that name picks.
    /// </summary>
    public enum CommandColumnNumbers : int
    {
        Name = 0,
        ReadCommand = 1,
        WriteCommand = 2,
        Timeout = 3,
        Retries = 4,
        ReadDelay = 5,
        WriteDelay = 6,
        MinVersionRead = 7,
        MaxVersionRead = 8,
        MinVersionWrite = 9,
        MaxVersionWrite = 10,
        MinValue = 11,
        MaxValue = 12,
        DefaultValue = 13,
        Type = 14,
        Sequence = 15
    }

    public enum FileTypeEnum : int
    {
        APPLICATION_LOG_FILE = 0,
        FIRMWARE_UPDATE_HEX_FILE = 1,
        SETTINGS_FILE = 2
    }

    /// <summary>
    /// The numbers here are the reverse of LCDFTSupportStatus: supported is 0 here but 1 there, so
    /// casting a value from one enum to the other flips its meaning.
    /// </summary>
    public enum LCDAGSupportStatus : int
    {
        LCD_NEW_SUPPORTED = 0,
        LCD_NEW_NOT_SUPPORTED = 1
    }

    public enum LCDFTSupportStatus : int
    {
        LCD_NEW_NOT_SUPPORTED = 0,
        LCD_NEW_SUPPORTED = 1
    }

    /// <summary>
    /// NONE is what Program.cs checks to end the menu loop. AG_TRANSMITTER_AND_SENSOR equals 1 | 2,
    /// but FT_ONLY is 4, not a further combination.
    /// </summary>
    public enum ProductSelected : int
    {
        NONE = 0,
        AG_TRANSMITTER_ONLY = 1,
        AG_SENSOR_ONLY = 2,
        AG_TRANSMITTER_AND_SENSOR = 3,
        FT_ONLY = 4
    }

    /// <summary>
    /// Each phase starts at a multiple of 1000 and its sub-steps follow in steps of 10. For
    /// example, DETECT_USB_DATA_PORTS is 3000 and DET_DEVICE_TYPE is 3020.
    /// </summary>
    public enum ProgramState : int
    {
        WAITING = 0,
        /// <summary>
        /// Other names of the idle state, as parts of the code spell it.
        /// </summary>
        NONE = WAITING,
        /// <summary>
        /// Because these aliases all equal 0, ToString on a zero value may return any of these
        /// names, so code should compare the value, not the name text.
        /// </summary>
        NOT_APPLICABLE = WAITING,
        READY = WAITING,
        IDLE = WAITING,
        pgmInit = WAITING,
        INITIALIZE = 1000,
        INIT_VALID_TARGET = 1010,
        INIT_REPORT = 1020,
        INIT_CHECK_PROGRAM_UPDATE = 1030,
        INIT_CHECK_FIRMWARE_UPDATE = 1040,
        PROGRAMMER_LOCATE_FILES = 2000,
        PROG_DETERMINE_IPE = 2010,
        PROG_DETERMINE_STL = 2020,
        PROG_DETERMINE_IPE_TOOLS_INIT = 2030,
        PROG_DETERMINE_STL_TOOLS_INIT = 2040,
        PROG_SELECT_TOOL = 2050,
        PROG_TEST_TOOL = 2060,
        DETECT_USB_DATA_PORTS = 3000,
        DET_USB_DATA_PORTS_WAITING = 3010,
        DET_DEVICE_TYPE = 3020,
        DET_TEST_DEVICE_COMMUNICATIONS = 3030,
        DET_CONFIRM_MINIMUM_REQUIRED_FIRMWARE = 3040,
        DET_CONFIRM_SENSOR_STATUS = 3050,
        BINARY_FIND_FILES = 4000,
        BIN_SELECT_FIRMWARE_SOURCE_FILE = 4010,
        BIN_SELECT_FIRMWARE_CONFIRM_SOURCE = 4020,
        ARCHIVE_START = 5000,
        ARCH_SAVE_SETTINGS = 5010,
        ARCH_VERIFY_SETTINGS_VALID = 5020,
        BURN_PROCESS = 6000,
        BURN_EXECUTE_AND_SAVE_OUTPUT = 6010,
        BURN_OK_CLEANUP = 6020,
        BURN_ERROR_CANCEL = 6030,
        SETTINGS_RELOAD_BEGIN = 7000,
        SETT_SEND = 7010,
        SETT_SEND_PRE_RELOAD_COMMANDS = 7020,
        SETT_SEND_RELOAD = 7030,
        SETT_PRE_RETRY_SEND = 7040,
        SETT_READ_FINAL = 7050,
        SETT_VERIFY_FINAL = 7060,
        SETT_CONFIRM = 7070,
        SETT_ERROR = 7080,
        SETT_VALID = 7090,
        UPGRADE_COMPLETE = 8000,
        UPGRADE_PROCESS_ERROR = 8900,
        REPORT_COMPLETE = 9000,
        REP_SAVE = 9010,
        REP_SEND = 9020,
        CLEANUP = 9900
    }

    public enum SettingComparisonResult : int
    {
        /// <summary>
        /// UNKNOWN is 0, which is also the default value of an unset field of this type.
        /// </summary>
        UNKNOWN = 0,
        IGNORED = 1,
        EQUAL = 2,
        ORIGINAL_NOT_FOUND = 3,
        NEW_NOT_FOUND = 4,
        UNEQUAL_DECIMAL = 5,
        UNEQUAL_STRING = 6,
        UNEQUAL_BYTEARRAY = 7
    }

    public enum StartupStates : int
    {
        WAITING = 0,
        BUILD_PORT_LIST = 1,
        SCAN_EACH_PORT_INIT = 2,
        SCANNING_PORTS = 3,
        SCAN_PORTS_ERROR = 4,
        LIST_NO_PORTS = 5,
        LIST_NO_DEVICES = 6,
        LIST_VALID_NO_CHANGE = 7,
        LIST_FOUND_DEVICES = 8
    }
}
