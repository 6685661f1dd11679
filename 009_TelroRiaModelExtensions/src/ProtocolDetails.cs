/*
 * Supplies a fixed catalogue of named network services, each with a transport protocol and port
 * number. The list comes from an iterator, so each enumeration builds fresh objects in the same
 * order. ToString returns the name, so an entry displays as its name.
 */
using System.Collections.Generic;

namespace TelroRia.ModelExtensions
{
    public class ProtocolDetails
    {
        /// <summary>
        /// Protocol holds these plain uppercase strings rather than an enum value, so any
        /// comparison against Protocol has to use the same text.
        /// </summary>
        public const string TCP = "TCP";
        public const string UDP = "UDP";

        public string Name { get; set; }
        public string Protocol { get; set; }
        /// <summary>
        /// Port is a plain int with no range check. The catalogue values run from 22 to 60050, all
        /// inside the 0 to 65535 port range.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Gets all the protocol details that are supported by AWS. The full list can be found at
        /// http://aws.amazon.com/ec2/#instance, under the heading 'Networking Ports'
        /// </summary>
        public static IEnumerable<ProtocolDetails> AllProtocolDetails
        {
            // Entries are yielded lazily in the order below, so callers that display the list keep
            // this order. Each enumeration makes new instances, so objects from two passes are not
            // reference-equal.
            get
            {
                yield return new ProtocolDetails { Name = "SSH", Port = 22, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Remote Desktop (RDP)", Port = 3389, Protocol = TCP };
                yield return new ProtocolDetails { Name = "HTTP", Port = 80, Protocol = TCP };
                yield return new ProtocolDetails { Name = "HTTPS", Port = 443, Protocol = TCP };
                yield return new ProtocolDetails { Name = "POP3", Port = 110, Protocol = TCP };
                yield return new ProtocolDetails { Name = "IMAP", Port = 143, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Secure POP3", Port = 995, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Secure IMAP", Port = 993, Protocol = TCP };
                yield return new ProtocolDetails { Name = "DNS", Port = 53, Protocol = TCP };
                yield return new ProtocolDetails { Name = "SMTP", Port = 25, Protocol = TCP };
                yield return new ProtocolDetails { Name = "SMTPS", Port = 465, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Oracle", Port = 1521, Protocol = TCP };
                yield return new ProtocolDetails { Name = "MYSQL", Port = 3306, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Quest Data Hub", Port = 3566, Protocol = TCP };
                yield return new ProtocolDetails { Name = "VNC", Port = 5901, Protocol = TCP };
                yield return new ProtocolDetails { Name = "MS Sql Server", Port = 1433, Protocol = TCP };
                yield return new ProtocolDetails { Name = "LDAP", Port = 389, Protocol = TCP };
                // Some names differ only by a suffix, e.g. the entries on ports 10000 and 10001,
                // so code looking up an entry by name must match the whole name exactly.
                yield return new ProtocolDetails { Name = "Hive", Port = 10000, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Hive on Amazon EMR", Port = 10001, Protocol = TCP };
                yield return new ProtocolDetails { Name = "HBase", Port = 60050, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Cassandra", Port = 9160, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Hadoop Job Tracker", Port = 50030, Protocol = TCP };
                yield return new ProtocolDetails { Name = "Hadoop Job Tracker on Amazon EMR", Port = 9100, Protocol = TCP };
                yield return new ProtocolDetails { Name = "MongoDB", Port = 27017, Protocol = TCP };
            }
        }

        public override string ToString()
        {
            return Name;
        }

    }
}
