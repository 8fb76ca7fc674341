/*
 * Holds the string keys used for license data and the two license-type values; MainForm compares
 * License.LicenseType with LICENSE_TYPE_EVALUATION to choose its About text.
 */
namespace net.quarania.utils
{
	internal class XmlConstants
	{
		public const string LICENSE_NAME = "name";
		public const string LICENSE_COMPANY = "company";
		public const string LICENSE_SERIAL = "serial";
		public const string LICENSE_EMAIL = "email";
		public const string LICENSE_SOURCE_IP = "sourceIp";

		public const string LICENSE_START_TIME = "startTime";
		public const string LICENSE_EXPIRE_TIME = "expireTime";

		public const string LICENSE_TYPE = "licenseType";
		public const string LICENSE_COUNT = "licenseCount";

		public const string LICENSE_TYPE_EVALUATION = "EVALUATION";
		public const string LICENSE_TYPE_FULL = "FULL";

		public XmlConstants()
		{}
	}
}
