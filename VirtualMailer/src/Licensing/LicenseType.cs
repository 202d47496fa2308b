/*
 * Declares three license tiers, Basic, Professional and Agency, numbered 0 to 2.
 */
namespace VirtualMailer.Licensing
{
    public enum LicenseType
    {
        Basic,
        Professional,
        Agency
    }
}
