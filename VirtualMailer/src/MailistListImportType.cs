/*
 * Declares three list import sources, CSV, Outlook and Database, numbered 0 to 2.
 */
namespace VirtualMailer
{
    public enum MailistListImportType
    {
        CSV,
        Outlook,
        Database
    }
}
