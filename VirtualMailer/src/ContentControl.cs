/*
 * Declares editor object kinds, plus a left, center or right alignment enum outside any namespace.
 */
namespace VirtualMailer
{
    internal enum EditorObjectType
    {
        Campaign,
        MailList
    }
}

public enum ContentAlign
{
    Left,
    Center,
    Right
}
