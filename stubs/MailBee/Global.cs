// Stand-in for the MailBee mail library (namespaces MailBee and MailBee.Security): the licence key, the
// authentication and TLS settings, and the DNS server list used for MX look-ups (DnsClient does the queries).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using DnsClient;
using MailKit;
using MailKit.Security;
using MailBee.Security;

namespace MailBee
{
    /// <summary>The library's own licence key: only stored.</summary>
    public static class Global
    {
        public static string LicenseKey { get; set; }
    }

    public enum AuthenticationMethods { None, Auto }

    public enum AuthenticationOptions { None, ApopIsDigest }

    public class DnsServerCollection
    {
        private readonly List<NameServer> servers = new List<NameServer>();

        public int Count => servers.Count;

        public void Add(string address) => servers.Add(new NameServer(IPAddress.Parse(address)));

        /// <summary>Takes the servers this machine is set to use (resolv.conf); no public fallback.</summary>
        public void Autodetect() => servers.AddRange(NameServer.ResolveNameServers(true, false));

        private LookupClient Client() =>
            new LookupClient((servers.Count > 0 ? servers : NameServer.ResolveNameServers(true, false)).ToArray());

        /// <summary>Mail exchangers of a domain by preference; none means the domain itself (RFC 5321 5.1).</summary>
        internal List<string> GetMailHosts(string domain) =>
            Client().Query(domain, QueryType.MX).Answers.MxRecords()
                .OrderBy(mx => mx.Preference).Select(mx => mx.Exchange.Value.TrimEnd('.')).ToList();

        internal bool HasAddress(string domain) =>
            Client().Query(domain, QueryType.A).Answers.ARecords().Any();
    }

    internal static class Connection
    {
        internal static void Open(MailService client, string host, int port, SslStartupMode mode, SecurityProtocol protocol, int timeout = 0)
        {
            if (protocol != SecurityProtocol.Auto)
                client.SslProtocols = (SslProtocols)protocol;
            if (timeout > 0)
                client.Timeout = timeout;
            client.Connect(host, port, mode == SslStartupMode.OnConnect ? SecureSocketOptions.SslOnConnect
                : mode == SslStartupMode.UseStartTls ? SecureSocketOptions.StartTls : SecureSocketOptions.None);
        }

        /// <summary>False when the server refuses the login.</summary>
        internal static bool Login(MailService client, string accountName, string password)
        {
            try
            {
                client.Authenticate(accountName ?? "", password ?? "");
                return true;
            }
            catch (MailKit.Security.AuthenticationException)
            {
                return false;
            }
        }
    }
}

namespace MailBee.Security
{
    /// <summary>Same numbers as System.Security.Authentication.SslProtocols: the program stores them.</summary>
    [System.Flags]
    public enum SecurityProtocol { Auto = 0, Tls12 = 3072, Tls13 = 12288 }

    /// <summary>Manual: no TLS unless the caller starts it; OnConnect: implicit TLS; UseStartTls: STARTTLS.</summary>
    public enum SslStartupMode { Manual, OnConnect, UseStartTls }
}
