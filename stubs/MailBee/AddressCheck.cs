// Stand-in for the MailBee mail library (namespace MailBee.AddressCheck): e-mail address validation by
// syntax and, at the DNS level, by the domain having mail exchangers or an address (DnsClient).
using System.Text.RegularExpressions;
using DnsClient;

namespace MailBee.AddressCheck
{
    /// <summary>As a setting, the highest check to run; as Verify's answer, OK or the check that failed.</summary>
    public enum AddressValidationLevel { OK, RegexCheck, DnsQuery }

    public class EmailAddressValidator
    {
        // RFC 5322 dot-atom local part; domain of dot-separated labels ending in a letters-only top level.
        private static readonly Regex Syntax = new Regex(
            @"^[A-Z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Z0-9]([A-Z0-9-]{0,61}[A-Z0-9])?\.)+[A-Z]{2,63}$",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        public AddressValidationLevel ValidationLevel { get; set; } = AddressValidationLevel.RegexCheck;
        public DnsServerCollection DnsServers { get; } = new DnsServerCollection();

        public AddressValidationLevel Verify(string email)
        {
            if (email == null || !Syntax.IsMatch(email.Trim()))
                return AddressValidationLevel.RegexCheck;
            if (ValidationLevel == AddressValidationLevel.DnsQuery)
            {
                string domain = email.Trim().Split('@')[1];
                try
                {
                    if (DnsServers.GetMailHosts(domain).Count == 0 && !DnsServers.HasAddress(domain))
                        return AddressValidationLevel.DnsQuery;
                }
                catch (DnsResponseException)
                {
                    return AddressValidationLevel.DnsQuery;
                }
            }
            return AddressValidationLevel.OK;
        }
    }
}
