/*
 * Turns a license string holding an XML element into typed fields and judges it valid by its time
 * window. The constructor parses the text into an XmlDocument and copies the first element of each
 * expected tag into the fields. It converts the count to an int and the two times from tick
 * counts. isValid then compares those two times with the current local clock. Parsing or
 * conversion failures throw out of the constructor to the caller.
 */
using System;
using System.Xml;
using net.quarania.utils;
using net.quarania.service;

namespace net.quarania.model
{
    public class License
    {
        /// <summary>
        /// These are set by the constructor or the property setters; nothing checks that they agree
        /// with each other.
        /// </summary>
        String name, company, serial, email, sourceIp;
        DateTime startTime, expireTime;
        String licenseType;
        int licenseCount;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Company
        {
            get { return company; }
            set { company = value; }
        }

        public string Serial
        {
            get { return serial; }
            set { serial = value; }
        }

        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        public string SourceIp
        {
            get { return sourceIp; }
            set { sourceIp = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public DateTime ExpireTime
        {
            get { return expireTime; }
            set { expireTime = value; }
        }

        public string LicenseType
        {
            get { return licenseType; }
            set { licenseType = value; }
        }

        public int LicenseCount
        {
            get { return licenseCount; }
            set { licenseCount = value; }
        }

        public License(string xmlLicense)
        {
            XmlNameTable nameTable = new NameTable();
            XmlNamespaceManager namespaceManager = new XmlNamespaceManager(nameTable);
            XmlParserContext parserContext = new XmlParserContext(null, namespaceManager, null, XmlSpace.None);
            // Parsing with XmlNodeType.Element treats the whole string as an element fragment;
            // DTDs are refused and the null resolver keeps external resources from being fetched.
            XmlTextReader reader = new XmlTextReader(xmlLicense, XmlNodeType.Element, parserContext);
            reader.DtdProcessing = DtdProcessing.Prohibit;
            reader.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            
            // Each lookup takes the first matching tag anywhere in the document; if a tag is
            // absent, the indexer yields null and InnerText throws NullReferenceException.
            this.name = doc.GetElementsByTagName("name")[0].InnerText;
            this.company = doc.GetElementsByTagName("company")[0].InnerText;
            this.serial = doc.GetElementsByTagName("serial")[0].InnerText;
            this.email = doc.GetElementsByTagName("email")[0].InnerText;
            this.sourceIp = doc.GetElementsByTagName("sourceIp")[0].InnerText;
            this.licenseType = doc.GetElementsByTagName("licenseType")[0].InnerText;
            this.licenseCount = Convert.ToInt32(doc.GetElementsByTagName("licenseCount")[0].InnerText);
            // Times are tick counts (100-nanosecond units from year 1), e.g. "0" gives
            // DateTime.MinValue; non-numeric text throws FormatException.
            this.startTime = new DateTime(Convert.ToInt64(doc.GetElementsByTagName("startTime")[0].InnerText));
            this.expireTime = new DateTime(Convert.ToInt64(doc.GetElementsByTagName("expireTime")[0].InnerText));
            reader.Close();

            // These echo the parsed values to standard output after parsing succeeds.
            Console.Out.WriteLine(name);
            Console.Out.WriteLine(company);
            Console.Out.WriteLine(serial);
            Console.Out.WriteLine(email);
            Console.Out.WriteLine(sourceIp);
            Console.Out.WriteLine(startTime.ToString());
            Console.Out.WriteLine(expireTime.ToString());
        }

        public bool isValid()
        {
            // Both bounds are exclusive, so a license is invalid at exactly its start or expire
            // instant, and never valid if expireTime is not after startTime.
            if (startTime < DateTime.Now && DateTime.Now < expireTime)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
