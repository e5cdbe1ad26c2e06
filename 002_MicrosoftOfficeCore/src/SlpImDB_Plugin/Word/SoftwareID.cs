/// <summary>
/// Software identifiers used for log output.
/// </summary>
internal enum SoftwareID
{
    /// <summary>
    /// Numbers are explicit so logged codes stay stable; 0 is also the default value.
    /// </summary>
    kIdUnkown = 0,
    kIdSmartLabelCreator = 1,
    kIdPrinterDriver = 2,
    kIdLanguageMonitor = 3,
    kIdPortMonitor = 4,
    kIdAddinWORD = 5,
    kIdAddinEXCEL = 6,
    kIdAddinACCESS = 7,
    kIdAddinOUTLOOK = 8,
    kIdCopyText = 9
}
