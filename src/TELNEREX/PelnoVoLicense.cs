/*
 * Links a license file to the serial number of the USB drive it sits on. WMI maps each drive
 * letter through Win32_LogicalDiskToPartition to a physical disk in Win32_DiskDrive, and the
 * device serial is cut out of that disk's PNPDeviceID. License\license.xml on that drive is loaded
 * into a PelnoVoLicenseInfo. The product counts as licensed only when the stored key equals the
 * key that cf_makeKey computes from the product serial and the device serial. cf_makeSerial and
 * cf_save produce serials and write the XML layout that cf_load reads. The two private fields
 * carry state between getSerialNumber and matchDriveLetterWithSerial, so concurrent calls on one
 * instance share them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using TELNEREX;
using Microsoft.Win32;
using System.Management;
using System.Security.Cryptography;
using System.Xml;

namespace TELNEREX
{
	public class PelnoVoLicense
	{
		//----------------------------------------------
		private string _serialNumber;
		/// <summary>
		/// _driveLetter holds the upper-case "X:" letter that matchDriveLetterWithSerial looks for,
		/// and _serialNumber receives the value it finds.
		/// </summary>
		private string _driveLetter;
		//----------------------------------------------
		public string getSerialNumberFromDriveLetter(string driveLetter)
		{
			return this.getSerialNumber(driveLetter);
		}
		//----------------------------------------------
		public string getSerialNumber(string driveLetter)
		{
			// Input such as "e" or "e:" becomes "E:", which matches the quoted DeviceID text
			// inside WMI's Dependent value. If nothing matches on a fresh instance, _serialNumber
			// stays null and "" is returned.
			_driveLetter = driveLetter.ToUpper();
			if (!_driveLetter.Contains(":")) _driveLetter += ":";
			//--
			matchDriveLetterWithSerial();
			//--
			if (_serialNumber == null) 
				return "";
			else 
				return _serialNumber;

		}
		//----------------------------------------------
		public string getSerialNumber(ref PelnoVoLicenseInfo a_info)
		{
			//--
			string[] partitionNumbers;
			// Drive letters are scanned in WMI order and the loop returns at the first drive that
			// holds License\license.xml. The serial is only filled in when that drive's disk is
			// USB.
			string partitionNumber;
			string driveLetter;

			//--
			ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition");

			//--
			foreach (ManagementObject mo in mos.Get())
			{
				//--
				partitionNumbers = null;
				// Dependent contains a quoted drive letter such as "E:", and getValueInQuotes
				// extracts it.
				driveLetter = this.getValueInQuotes(mo["Dependent"].ToString());

				_serialNumber = "";
				// For drive E: this gives "E:\License\license.xml".
				a_info.licenseFile = driveLetter + "\\License\\license.xml";
				//--
				if (File.Exists(a_info.licenseFile))
				{
					partitionNumbers = this.getValueInQuotes(mo["Antecedent"].ToString()).Split(',');
					// Antecedent's first quoted value looks like "Disk #1, Partition #0".
					// Splitting on the comma gives "Disk #1", and Remove(0, 6) drops "Disk #" to
					// leave "1", which is then compared with \\.\PHYSICALDRIVE1.
					partitionNumber = partitionNumbers[0].Remove(0, 6).Trim();

					//--
					ManagementObjectSearcher mosEnum = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
					//--
					foreach (ManagementObject m in mosEnum.Get())
					{
						//--
						if (m["Name"].ToString() == @"\\.\PHYSICALDRIVE" + partitionNumber & m["InterfaceType"].ToString() == "USB")
						{
							// The serial is set only for the disk whose number matches and whose
							// InterfaceType is USB. The single & evaluates both comparisons.
							_serialNumber = parseSerialFromDeviceID(m["PNPDeviceID"].ToString());
						}
						//--
					}
					//--
					a_info.serialNumber = _serialNumber;
					a_info.licDrive = driveLetter;
					a_info.productIsLicensed = false;
					// cf_load runs after the drive serial is stored and may replace
					// a_info.serialNumber with a serialNumber element from the file.
					// cf_checkLicense then checks against whatever a_info.serialNumber holds at
					// that point.
					cf_load(a_info.licenseFile, ref a_info);
					cf_checkLicense(ref a_info);

					// Returns the serial read from the drive, even if cf_load changed
					// a_info.serialNumber.
					return _serialNumber;
				}
				//--
			}
			//--
			a_info.licenseFile = "";
			// When no drive holds the file, all location fields are cleared and the product is
			// left unlicensed.
			a_info.serialNumber = "";
			a_info.licDrive = "";
			a_info.productIsLicensed = false;

			return "";
		}
		//----------------------------------------------
		private void matchDriveLetterWithSerial()
		{
			//--
			string[] partitionNumbers;
			string partitionNumber;
			string driveLetter;

			//--
			ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDiskToPartition");

			//--
			foreach (ManagementObject mo in mos.Get())
			{
				//--
				partitionNumbers = null;
				driveLetter = this.getValueInQuotes(mo["Dependent"].ToString());

				//--
				partitionNumbers = this.getValueInQuotes(mo["Antecedent"].ToString()).Split(',');
				// Every mapping is parsed here, including those for other drives. A later matching
				// mapping overwrites an earlier result.
				partitionNumber = partitionNumbers[0].Remove(0, 6).Trim();

				//--
				if (driveLetter == _driveLetter)
				{
					//--
					ManagementObjectSearcher mosEnum = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
					//--
					foreach (ManagementObject m in mosEnum.Get())
					{
						//--
						if (m["Name"].ToString() == @"\\.\PHYSICALDRIVE" + partitionNumber)
						{
							if (m["InterfaceType"].ToString() == "USB")
							{
								_serialNumber = parseSerialFromDeviceID(m["PNPDeviceID"].ToString());
							}
							else
							{
								// A matching non-USB disk gets this marker text instead of a
								// serial.
								_serialNumber = "NON-USB-DRIVE";
							}
						}
					}
				}
				//--
			}
		}
		//----------------------------------------------
		private string parseSerialFromDeviceID(string deviceId)
		{
			//--
			string tempString = deviceId;
			// A PNPDeviceID such as "USBSTOR\DISK&VEN_X\ABC123&0" yields its last backslash
			// segment "ABC123&0", and the text before the first "&" is "ABC123".
			string[] firstParse = tempString.Split('\\');
			int seriesSection = firstParse.Length - 1;
			tempString = firstParse[seriesSection];
			string[] secondParse = tempString.Split('&');
			string serialNumber = secondParse[0];
			return serialNumber;
		}
		//----------------------------------------------
		private string getValueInQuotes(string inValue)
		{
			//--
			string tempString = "";
			int strBegin = 0;
			int strEnd = 0;

			// Returns the text between the first two double quotes, so inValue must contain at
			// least two of them.
			strBegin = inValue.IndexOf("\"");
			strEnd = inValue.IndexOf("\"",strBegin + 1);
			tempString = inValue.Substring(strBegin + 1,strEnd - strBegin - 1);

			return tempString;
		}
		//----------------------------------------------
		public string cf_makeSerial()
		{
			//--
			string alpha  = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			// Builds four blocks of five characters joined by "-", for 23 characters in all.
			int orgBlocks = 4;
			int blockSize = 5;
			byte[] randomBytes = new byte[4];
			//--
			string serialNumber = "";
			int va = 0;
			//--
			using (RNGCryptoServiceProvider rand = new RNGCryptoServiceProvider())
			{
				for (int t = 1;t <= orgBlocks;t++)
				{
					for (int f = 0;f < blockSize;f++)
					{
						//--
						rand.GetBytes(randomBytes);
						// The modulo keeps va in the range 0 to 34, which is used as an index into
						// alpha.
						va = (int)(BitConverter.ToUInt32(randomBytes, 0) % 35);
						serialNumber = serialNumber + alpha.Substring(va,1);
					}
					if (t < orgBlocks) serialNumber = serialNumber + "-";
				}
			}

			return serialNumber;
		}
		//----------------------------------------------
		public string cf_makeKey(string a_serial, string a_deviceId)
		{
			string alpha  = "ZH81A6HUEQPEWK181hFJ5HGSMC9KGURDLXQO";
			string alpha2 = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			int orgBlocks = 4;
			int blockSize = 5;
			//--
			int i; int m; int x; int y;
			//--
			string productKey = "";
			//--
			for (int f = 0;f < orgBlocks;f++)
			{
				if (f != 0) productKey = productKey + "-";
				//--
				for (int g = 0;g < blockSize;g++)
				{
					// i = f * 6 + g skips the dash positions, so block 1 starts at serial index 6.
					// The highest index, 22, needs a serial of at least 23 characters. The device
					// ID is read cyclically through i % length.
					i = (f * (blockSize + 1)) + g;
					//--
					m = alpha2.IndexOf(a_serial.Substring(i,1));
					x = m + alpha2.IndexOf(alpha.Substring(i,1));
					y = alpha2.IndexOf(a_deviceId.Substring(i % a_deviceId.Length,1));
					// Each key character is alpha2[(serial index + table index + device index) %
					// 36]. For example, serial '3' (3), a table character at index 20 and device
					// 'B' (11) give 34, which is 'Y'.
					productKey = productKey + alpha2.Substring((x + y) % 36,1);
				}
			}
			//--
			return productKey;
		}
		//----------------------------------------------
		private bool cf_checkLicense(ref PelnoVoLicenseInfo a_info)
		{
			//--
			string serialNumber = a_info.productSerial;
			string licenseKey = a_info.productKey;
			string deviceId = a_info.serialNumber;

			// Without a device serial or product serial the check fails at once and
			// productIsLicensed keeps the false value set earlier.
			if (deviceId == "" || serialNumber == "") return false;

			string key = this.cf_makeKey(serialNumber, deviceId);
			//--
			if (licenseKey == key)
				a_info.productIsLicensed = true;
			else
				a_info.productIsLicensed = false;
			//--
			return a_info.productIsLicensed;
		}
		//----------------------------------------------
		private bool cf_load(string a_XmlFilename, ref PelnoVoLicenseInfo a_info)
		{
			//--
			a_info.productExpiryDate = "";
			// Fields are reset so that elements missing from the file leave them empty.
			// productName is kept because it acts as the filter below, and productRevision and
			// serialNumber keep their values unless the file sets them.
			a_info.productFeature = "";
			a_info.productIsAuthority = false;
			a_info.productIsLicensed = false;
			a_info.productKey = "";
			a_info.productLicenseType = "";
			a_info.productSerial = "";
			a_info.productEncoderList = "";
			//--
			if (!File.Exists(a_XmlFilename)) return false;
			//--
			string productName;
			string feature;
			//--
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, no external DTDs or entities are fetched while loading.
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.Load(a_XmlFilename);
			}
			catch {return false;}
			//--
			XmlNodeList nodes = xmlDoc.GetElementsByTagName("Product");
			//--
			for (int i=0; i < nodes.Count; i++) 
			{
				//--
				XmlAttributeCollection xList = nodes[i].Attributes;
				XmlAttribute xAttr = xList["name"];

				// A Product element is skipped when its name differs from a_info.productName,
				// unless that name is empty or the attribute is missing. If several Product
				// elements pass, later ones overwrite earlier values.
				if (xAttr != null)
				{
					productName = xAttr.Value.ToString();
					//--
					if (productName != a_info.productName && a_info.productName != "") {continue;}
				}
				//--
				xAttr = xList["feature"];
				if (xAttr != null)
				{
					feature = xAttr.Value.ToString();
					//--
					if (feature != "run")	{continue;}
				}
				//--
				foreach (XmlNode cNode in nodes[i].ChildNodes)
				{
					//--
					switch (cNode.Name)
					{
						case "productName":
							// The name is taken from the attribute above, so this element is
							// ignored.
							break;
						//--
						case "productRevision":
							if (cNode.FirstChild == null) a_info.productRevision = ""; else a_info.productRevision = cNode.FirstChild.Value;
							break;
						//--
						case "productEncoderList":
							if (cNode.FirstChild == null) a_info.productEncoderList = ""; else a_info.productEncoderList = cNode.FirstChild.Value;
							break;
						//--
						case "productFeature":
							if (cNode.FirstChild == null) a_info.productFeature = ""; else a_info.productFeature = cNode.FirstChild.Value;
							break;
						//--
						case "productKey":
							if (cNode.FirstChild == null) a_info.productKey = ""; else a_info.productKey = cNode.FirstChild.Value;
							break;
						//--
						case "productSerial":
							if (cNode.FirstChild == null) a_info.productSerial = ""; else a_info.productSerial = cNode.FirstChild.Value;
							break;
						//--
						case "productIsAuthority":
							if (cNode.FirstChild == null) a_info.productIsAuthority = false; 
							else if (cNode.FirstChild.Value == "true") a_info.productIsAuthority = true; 
							else a_info.productIsAuthority = false;
							break;
						//--
						case "licenseType":
							if (cNode.FirstChild == null) a_info.productLicenseType = ""; else a_info.productLicenseType = cNode.FirstChild.Value;
							break;
						//--
						case "expiryDate":
							if (cNode.FirstChild == null) a_info.productExpiryDate = ""; else a_info.productExpiryDate = cNode.FirstChild.Value;
							break;
						//--
						case "serialNumber":
							// This overrides the drive serial that getSerialNumber stored before
							// calling cf_load.
							if (cNode.FirstChild == null) a_info.serialNumber = ""; else a_info.serialNumber = cNode.FirstChild.Value;
							break;
						//--
					}
					//--
				}
				//-
			}
			//--
			return true;

		}
		//----------------------------------------------
		public bool cf_save(string a_XmlFilename, ref PelnoVoLicenseInfo a_info, bool a_includeDeviceSerial)
		{
			//--
			string dirName;
			//--
			if (File.Exists(a_XmlFilename))
				File.Delete(a_XmlFilename);
			else
			{
				// The parent folder is created only when the file does not exist yet. A creation
				// error is ignored, so Save then throws and the method returns false.
				dirName = qsrTools.dirname(a_XmlFilename);
				try {Directory.CreateDirectory(dirName);} catch {};
			}
			//--
			var xmlDoc = new XmlDocument();

			XmlNode docNode = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
			xmlDoc.AppendChild(docNode);

			XmlNode rootNode = xmlDoc.CreateElement("License");
			xmlDoc.AppendChild(rootNode);
			//--
			XmlNode productsNode = xmlDoc.CreateElement("Product");
			XmlAttribute attribute = xmlDoc.CreateAttribute("name");
			attribute.Value = a_info.productName;
			productsNode.Attributes.Append(attribute);
			// cf_load only reads a Product whose feature attribute is "run", and it matches name
			// against productName.
			attribute = xmlDoc.CreateAttribute("feature");
			attribute.Value = a_info.productFeature;
			productsNode.Attributes.Append(attribute);

			rootNode.AppendChild(productsNode);

			//--
			XmlNode titleNode;

			titleNode = xmlDoc.CreateElement("productName");
			titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.productName));
			productsNode.AppendChild(titleNode);

			titleNode = xmlDoc.CreateElement("productRevision");
			titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.productRevision));
			productsNode.AppendChild(titleNode);

			titleNode = xmlDoc.CreateElement("productEncoderList");
			titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.productEncoderList));
			productsNode.AppendChild(titleNode);

			titleNode = xmlDoc.CreateElement("productFeature");
			titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.productFeature));
			productsNode.AppendChild(titleNode);

			titleNode = xmlDoc.CreateElement("productKey");
			titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.productKey));
			productsNode.AppendChild(titleNode);

			titleNode = xmlDoc.CreateElement("productSerial");
			titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.productSerial));
			productsNode.AppendChild(titleNode);

			titleNode = xmlDoc.CreateElement("licenseType");
			titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.productLicenseType));
			productsNode.AppendChild(titleNode);

			titleNode = xmlDoc.CreateElement("expiryDate");
			titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.productExpiryDate));
			productsNode.AppendChild(titleNode);

			// Without this element, cf_load keeps the serial read from the drive.
			if (a_includeDeviceSerial)
			{
				titleNode = xmlDoc.CreateElement("serialNumber");
				titleNode.AppendChild(xmlDoc.CreateTextNode(a_info.serialNumber));
				productsNode.AppendChild(titleNode);
			}
			//--

			try
			{
				xmlDoc.Save(a_XmlFilename);
				return true;
			}
			catch
			{
				return false;
			}

		}
		//----------------------------------------------
	}
}
