/*
 * Parses and prints addresses of the form sub@ip/service:port?ext, where the sub address and the
 * ext address are optional and the service, the port or both may be left out. The string
 * constructor and Parse fill the properties through ConvertFromString. ToString and UtpAddress
 * both go through ConvertToString; the first writes every part and the second only
 * ip/service:port. Percent and at signs inside the sub and ext addresses are written as %xx hex
 * escapes, so an encoded sub address cannot end early at its own @.
 */
using System;
using System.Text;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    public class UniteAddress
    {
        public string SubAddress { get; set; }
        public string ExtAddress { get; set; }
        public string Ip { get; set; }
        public string Service { get; set; }
        public ushort Port { get; set; }

        //
        // Constructors
        //

        public UniteAddress() { }

        public UniteAddress(string address)
        {
            ConvertFromString(address);
        }

        /// <summary>
        /// Copies all five properties; strings are immutable and Port is a value, so changing a
        /// property on one object later does not change the other.
        /// </summary>
        public UniteAddress(UniteAddress src)
        {
            SubAddress  = src.SubAddress;
            ExtAddress  = src.ExtAddress;
            Ip          = src.Ip;
            Service     = src.Service;
            Port        = src.Port;
        }

        //
        // Override functions
        //

        public override string ToString()
        {
            return ConvertToString(true);
        }

        // Used when communicating with an endpoint. Return a uri which is used in the Unite Transport Protocol (UTP)
        public string UtpAddress
        {
            get { return ConvertToString(false); }
        }

        //
        // Internal Functions
        //

        private void ConvertFromString(string value)
        {
            string strParse = value;
            int idx = strParse.IndexOf('@');
            if (idx != -1)
            {
                SubAddress = DecodeString(strParse.Substring(0, idx));
                strParse = strParse.Substring(idx + 1);
            }
            else
            {
                SubAddress = null;
            }

            // The slash after the ip is the one required separator; without it the input is
            // rejected with ArgumentException.
            idx = strParse.IndexOf('/');
            if (idx == -1)
            {
                throw new ArgumentException();
            }
            Ip = strParse.Substring(0, idx);
            strParse = strParse.Substring(idx + 1);

            // Everything after the first ? is the ext address; with no ? the rest is service and
            // port only.
            idx = strParse.IndexOf('?');
            string serviceAndPort;
            if (idx == -1)
            {
                serviceAndPort = strParse;
                strParse = null;
            }
            else
            {
                serviceAndPort = strParse.Substring(0, idx);
                strParse = strParse.Substring(idx + 1);
            }

            // With no colon the whole part is the service and Port keeps its current value, which
            // is 0 on a new instance; ":1234" gives no service and port 1234, and "svc:1234" gives
            // both.
            idx = serviceAndPort.IndexOf(':');
            if (idx == -1)
            {
                Service = serviceAndPort;
            }
            else
            {
                // The no service case
                if (idx == 0)
                {
                    Service = null;
                    serviceAndPort = serviceAndPort.Substring(1);
                }
                else
                {
                    Service = serviceAndPort.Substring(0, idx);
                    serviceAndPort = serviceAndPort.Substring(idx + 1);
                }

                // ushort.Parse throws FormatException for a non-number and OverflowException for a
                // number above 65535.
                Port = ushort.Parse(serviceAndPort);
            }

            // An empty part after ? counts the same as no ext address.
            if (string.IsNullOrEmpty(strParse))
            {
                ExtAddress = null;
            }
            else
            {
                ExtAddress = DecodeString(strParse);
            }
        }

        /// <summary>
        /// Escapes only % and @ as % followed by lower-case hex, so '@' (0x40) becomes "%40" and
        /// '%' becomes "%25"; every other character is copied unchanged.
        /// </summary>
        private string EncodeString(string value)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0, cnt = value.Length; i < cnt; i++)
            {
                char ch = value[i];
                if (ch == '%' || ch == '@')
                {
                    sb.Append("%");
                    sb.Append(Convert.ToByte(value[i]).ToString("x"));
                }
                else
                {
                    sb.Append(value[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Copies the text up to each %, reads the next two characters as a hex byte, appends it as
        /// a char and resumes three characters on, so "a%40b" gives "a@b". A % without two hex
        /// digits after it makes Substring or byte.Parse throw.
        /// </summary>
        private string DecodeString(string value)
        {
            StringBuilder sb = new StringBuilder();
            int lastPos = 0;
            while (lastPos != -1)
            {
                int idx = value.IndexOf('%', lastPos);
                if (idx == -1)
                {
                    sb.Append(value.Substring(lastPos));
                    break;
                }
                else
                {
                    sb.Append(value.Substring(lastPos, idx - lastPos));
                    byte b = byte.Parse(value.Substring(idx + 1, 2), System.Globalization.NumberStyles.HexNumber);
                    sb.Append(Convert.ToChar(b));
                    lastPos = idx + 3;
                }
            }
            return sb.ToString();
        }

        private string ConvertToString(bool fullAddress)
        {
            StringBuilder address = new StringBuilder();

            if (!string.IsNullOrEmpty(SubAddress) && fullAddress)
            {
                address.Append(EncodeString(SubAddress));
                address.Append('@');
            }
            address.Append(Ip.ToString());
            address.Append('/');
            if (!string.IsNullOrEmpty(Service))
            {
                address.Append(Service);
            }
            if (Port != 0)
            {
                address.Append(':');
                address.Append(Port);
            }
            if (!string.IsNullOrEmpty(ExtAddress) && fullAddress)
            {
                address.Append('?');
                address.Append(EncodeString(ExtAddress));
            }

            return address.ToString();
        }

        /// <summary>
        /// Behaves exactly like the string constructor and throws on the same inputs.
        /// </summary>
        public static UniteAddress Parse(string value)
        {
            return new UniteAddress(value);
        }
    }

    /// <summary>
    /// Pairs an address with an exchange and a routing key; the attribute arguments allow an empty
    /// Exchange but require at least one character of RoutingKey, both capped at 50.
    /// </summary>
    public class UniteAddressWithRouting
    {
        [AsapString(Path = "@exchange", MinLength = 0, MaxLength = 50)]
        public string Exchange { get; set; }

        [AsapString(Path = "@routingKey", MinLength = 1, MaxLength = 50)]
        public string RoutingKey { get; set; }

        [AsapString(Path = ".")]
        public UniteAddress Address { get; set; }
    }
}
