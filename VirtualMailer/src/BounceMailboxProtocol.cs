/*
 * Declares a two-value choice between the IMAP and POP3 protocols.
 */
namespace VirtualMailer
{
    internal enum BounceMailboxProtocol
    {
        Imap,
        Pop3
    }
}
