/*
 * Declares the tracking transfer protocols and the choices for handling an FTPS server
 * certificate.
 */
namespace VirtualMailer
{
    internal enum TrackingTransferProtocol
    {
        Ftp,
        Sftp,
        Ftps
    }
}

namespace VirtualMailer.Services
{
    internal enum FtpsCertificateDecision
    {
        None,
        ContinueOnce,
        TrustAlways,
        Cancel
    }
}
