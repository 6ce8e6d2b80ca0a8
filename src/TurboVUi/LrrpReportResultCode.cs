/*
 * Result codes for LRRP reports, with non-contiguous hex values, so casting an arbitrary number
 * can give an unnamed value; the default is Success (zero), not None at 0xffff.
 */
namespace TurboVUi
{
    public enum LRRPReportResultCode
    {
        Success = 0x0,
        UnsupportedVersion = 0x08,
        SyntaxError = 0x0a,
        ProtocolElementNotSupported = 0x0b,
        ProtocolElementValueOutOfRange = 0x0d,
        QueryInfoNotAttainable = 0x0f,
        QueryInfoNotCurrentlyAvailable = 0x10,
        ReportingWillStop = 0x11,
        NoSuchRequest = 0x15,
        DuplicateRequestId = 0x16,
        InsufficientGpsSatellites = 0x200,
        BadGpsGeometery = 0x201,
        IrrsResInsufData = 0x1005,
        IrrsResNoProviders = 0x1006,
        None = 0xffff,
    }
}
