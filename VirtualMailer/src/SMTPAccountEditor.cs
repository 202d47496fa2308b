/*
 * Declares sending-account kinds, throttle delay units and encryption choices. SMTPType values
 * differ from declaration order, so an int cast follows the assigned numbers.
 */
namespace VirtualMailer
{
    internal enum SMTPType
    {
        SMTP = 0,
        SendGrid_SMTP = 4,
        Outlook_Interop = 1,
        Pickup_Directory = 3,
        DirectSend_MX = 2,
        Microsoft_Graph = 5
    }

    internal enum ThrottleDelayUnit
    {
        Seconds,
        Minutes,
        Hours
    }

    internal enum SMTPEncryptionType
    {
        None = -1,
        Auto = 0,
        Tls12 = 3072,
        Tls13 = 12288
    }
}
