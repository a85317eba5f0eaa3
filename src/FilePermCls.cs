/*
 * A plain record of one packaged file. It holds the file's display details as text and its rules
 * as pairs of a flag and a value, such as PropCBACCESS with PropCBACCESSDATE or PropSetNViews with
 * propFilePNViews. Numbers and dates are held as strings, and frmPermissions reads and writes the
 * rule members.
 */
namespace BellaZa
{
    /// <summary>
    /// One file of a package: its details and the rules it opens under. Strings start empty, the
    /// value fileOpen reads as "rule not set".
    /// </summary>
    public class FilePermCls
    {
        public string propFileName { get; set; } = string.Empty;
        public string propFileExt { get; set; } = string.Empty;
        public string propFileSize { get; set; } = string.Empty;
        public string propRatio { get; set; } = string.Empty;
        public string propFileCDate { get; set; } = string.Empty;
        public string propFileADate { get; set; } = string.Empty;
        public string propFileMDate { get; set; } = string.Empty;
        public string propFileFPath { get; set; } = string.Empty;
        public string propFileLADate { get; set; } = string.Empty;
        /// <summary>
        /// frmPermissions writes this as MM/dd/yyyy, or as empty text when propFilePExp is false.
        /// That form also leaves propFilePExp false whenever PropCBACCESS is false.
        /// </summary>
        public string propFilePExpDate { get; set; } = string.Empty;
        public string propFilePMViews { get; set; } = string.Empty;
        public string propFilePNViews { get; set; } = string.Empty;
        public string propFilePPwdText { get; set; } = string.Empty;
        public string PropCBACCESSDATE { get; set; } = string.Empty;
        /// <summary>
        /// The hours and minutes of viewable time, as text. frmPermissions stores "0" for a blank
        /// part and empty text when PropCBSetHours is off.
        /// </summary>
        public string PropPtxtviewhours { get; set; } = string.Empty;
        public string PropPtxtviewminuts { get; set; } = string.Empty;
        /// <summary>Seconds of viewing used so far.</summary>
        public string PropViewedSeconds { get; set; } = string.Empty;

        public bool propFilePView { get; set; }
        public bool propFilePSave { get; set; }
        public bool propFilePPrint { get; set; }
        public bool propFilePPwd { get; set; }
        public bool PropCBACCESS { get; set; }
        public bool propFilePExp { get; set; }
        public bool PropSetNViews { get; set; }
        public bool PropCBSetHours { get; set; }
    }
}
