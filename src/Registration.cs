using System;
using System.Text;
using Microsoft.Win32;
using FenveVo.Enums;

namespace FenveVo
{
	/// <summary>
	/// Keeps the registration code, install date and last run date under HKEY_CLASSES_ROOT subkeys.
	/// Each value is stored scrambled, with a checksum attached.
	/// </summary>
	class Registration
	{
		private RandomNumbers rand;
		private byte[] registrationCodeKeyNameBytes = {96,116,22,123,115,26,104,12,31,38,9,37,46,85,63,15,7,47,31,7,81,62,93,44,13,26,48,51,9,77,3,7,70,102,55,63,37,13,52,26,5,58,16,69};
		private byte[] installDateKeyNameBytes = {96,116,22,123,115,26,104,14,27,118,6,45,36,55,110,15,53,41,68,6,81,62,94,35,2,26,48,50,2,72,3,84,16,48,14,60,35,5,52,25,82,59,64,69};
		private byte[] lastRunDateKeyNameBytes = {96,116,22,123,115,26,104,13,75,117,83,41,37,1,108,15,6,127,19,2,81,62,15,42,81,26,48,100,8,27,3,5,22,96,55,57,114,3,105,30,80,62,20,69};
		private enum RegistrySetting : int {RegistrationCode, InstallDate, LastRunDate}
		private static int keyCompareValue = 350766493;
		private static string registryValuePassword;
		private static byte[] registryKeyNamePasswordBytes;
		private const int EVAL_PERIOD_DAYS = 15;

		public Registration()
		{
			this.rand = new RandomNumbers();
			// These digits plus the trailing NUL form the value key. The NUL adds nothing to
			// CheckSum but is one of the key positions, so changing either part makes existing
			// stored values unreadable.
			registryValuePassword = keyCompareValue.ToString().Substring(3,6) + "\0";
			// Changing this substring changes every registry key name, so earlier installs would
			// no longer find their data.
			registryKeyNamePasswordBytes = System.Text.Encoding.ASCII.GetBytes(keyCompareValue.ToString().Substring(2,7));
		}

		public bool RegisterCode(string registrationCode)
		{
			// DecodeRegistrationKey also sets the registration type and serial number as a side
			// effect, even when the code is then saved.
			bool ret = this.DecodeRegistrationKey(registrationCode);
			if(ret)
			{
				this.SaveRegistryString(RegistrySetting.RegistrationCode, registrationCode);
			}
			return ret;
		}

		public bool ValidateRegistration()
		{
			// Fails only when the stored code is unreadable or invalid. An empty code means demo.
			if(!this.ReadRegistrationCode())
				return false;

			if(App.RegistrationType == RegistrationType.Demo)
			{
				string installDate;
				string lastRunDate;
				try
				{
					installDate = this.GetRegistryString(RegistrySetting.InstallDate);
					lastRunDate = this.GetRegistryString(RegistrySetting.LastRunDate);
				}
				catch
				{
					// An unreadable or checksum-failing date fails validation instead of
					// restarting the evaluation.
					return false;
				}
                // A value without "^" is treated as absent.
                if(installDate.Length > 0 && installDate.IndexOf("^") < 0)
					installDate = "";
				if(lastRunDate.Length > 0 && lastRunDate.IndexOf("^") < 0)
					lastRunDate = "";

				// Both dates are reset only when both are absent. If just one is absent, its split
				// below yields one part and throws.
				if(installDate.Length == 0 && lastRunDate.Length == 0)
				{
					DateTime now = DateTime.Now;
					installDate = now.Year.ToString() + "^" + now.Month.ToString() + "^" + now.Day.ToString() + "^"
						+ now.Hour.ToString() + "^" + now.Minute.ToString() + "^" + now.Second.ToString();
					lastRunDate = installDate;
					this.SaveRegistryString(RegistrySetting.InstallDate, installDate);
					this.SaveRegistryString(RegistrySetting.LastRunDate, lastRunDate);
				}
				string[] dateParts = lastRunDate.Split("^".ToCharArray());
				if(dateParts.Length != 6)
					throw(new Exception());
				DateTime lastRun = new DateTime(Convert.ToInt32(dateParts[0]), Convert.ToInt32(dateParts[1]), Convert.ToInt32(dateParts[2]), Convert.ToInt32(dateParts[3]), Convert.ToInt32(dateParts[4]), Convert.ToInt32(dateParts[5]));
				// The last run time only moves forward. If the clock goes back, the stored later
				// time is kept, so used days never shrink.
				if(DateTime.Now > lastRun)
				{
					lastRun = DateTime.Now;
					this.SaveRegistryString(RegistrySetting.LastRunDate, lastRun.Year.ToString() + "^" + lastRun.Month.ToString() + "^" + lastRun.Day.ToString() + "^"
						+ lastRun.Hour.ToString() + "^" + lastRun.Minute.ToString() + "^" + lastRun.Second.ToString());
				}
				dateParts = installDate.Split("^".ToCharArray());
				if(dateParts.Length != 6)
					throw(new Exception());
				DateTime install = new DateTime(Convert.ToInt32(dateParts[0]), Convert.ToInt32(dateParts[1]), Convert.ToInt32(dateParts[2]), Convert.ToInt32(dateParts[3]), Convert.ToInt32(dateParts[4]), Convert.ToInt32(dateParts[5]));
				// TimeSpan.Days truncates. For example, 16 days 3 hours after install gives 15 -
				// 16 = -1, which is then clamped to 0.
				App.EvaluationDaysRemaining = EVAL_PERIOD_DAYS - (lastRun - install).Days;
				if(App.EvaluationDaysRemaining < 0)
					App.EvaluationDaysRemaining = 0;
			}

			return true;
		}


		/// <summary>
		/// Read registration key from registry
		/// </summary>
		private bool ReadRegistrationCode()
		{
			string registrationCode;
			try
			{
				registrationCode = this.GetRegistryString(RegistrySetting.RegistrationCode);
			}
			catch
			{
				return false;
			}

			if(registrationCode.Length == 0)
			{	//if no registration code - setup demo version
				App.RegistrationType = RegistrationType.Demo;
				return true;
			}
			App.RegistrationCode = registrationCode;

			return this.DecodeRegistrationKey(registrationCode);

		}

		/// <summary>
		/// Decode registration key
		/// </summary>
		/// <param name="regCode">Registration code read from registry</param>
		/// <returns></returns>
		private bool DecodeRegistrationKey(string regCode)
		{
			// Each of the 16 characters maps to a 5-bit value: 16 * 5 = 80 bits, which is the 10
			// decoded bytes.
			if(regCode.Length != 16)
				return false;

			byte[] expandedBytes = this.RegistrationCodeToExpandedBytes(regCode);
			byte[] bytes = this.DecodeExpandedBytes(expandedBytes);

			// Byte 9 carries a CRC over bytes 0..8.
			if(bytes[9] != CRC(ref bytes,9))
				return false;

			//extract indexes
			int[] indexes = new int[3];
			// The two nibbles of byte 8 and the top three bits of byte 7 say which bytes hold the
			// three-byte key.
			indexes[0] = bytes[8] >> 4;
			indexes[1] = bytes[8] & 0x0f;
			indexes[2] = bytes[7] >> 5;
			
			//extract key
			byte[] keyBytes = new byte[3];
			for(int k=0;k<keyBytes.Length;k++)
				keyBytes[k] = bytes[indexes[k]];

			//validate key
			if(!this.CheckKey(keyBytes))
				return false;

			// The low five bits of byte 7 give the type. Only 1 means Registered; every other
			// value means Demo.
			int registrationType = bytes[7] & 0x1f;
			if(registrationType == 0x01)
			{
				App.RegistrationType = RegistrationType.Registered;
			}
			else
			{
				App.RegistrationType = RegistrationType.Demo;
			}

			//extract serial number
			string serial = "";
			// Each byte that is not a key byte adds both of its nibbles as decimal text. For
			// example, 0x3A adds "3" then "10".
			for(int k=0;k<7;k++)
			{
				if(k != indexes[0] && k != indexes[1] && k != indexes[2])
				{
					serial += bytes[k] >> 4;
					serial += bytes[k] & 0x0F;
				}
			}
			App.SerialNumber = Convert.ToInt32(serial);

			return true;
		}


		/// <summary>
		/// Save registration key to registry
		/// </summary>
		private void SaveRegistryString(RegistrySetting setting, string val)
		{
			//get registry key name							
			string registryKeyName = this.GetRegistryKeyName(setting);

			RegistryKey key = Registry.ClassesRoot.CreateSubKey(registryKeyName);

			//calculate checksum and append to reg value
			val = val + "~" + CheckSum(val).ToString();

			//scramble
			val = Scramble(val, registryValuePassword);

			//set registry value
			key.SetValue("Default", val);
			key.Close();
		}


		/// <summary>
		/// Read string from registry
		/// </summary>
		private string GetRegistryString(RegistrySetting setting)
		{
			//get registry key name
			string registryKeyName = GetRegistryKeyName(setting);

			// CreateSubKey also creates the key when it is missing, so reading a missing setting
			// leaves an empty key behind and returns "".
			RegistryKey key = Registry.ClassesRoot.CreateSubKey(registryKeyName);

			if(key.ValueCount == 0)
			{
				key.Close();
				return "";
			}

			string val = (string)key.GetValue("Default");
			val = this.Scramble(val, registryValuePassword);

			//verify checksum
			if(val.IndexOf("~") < 0)
			{
				key.Close();
				throw(new Exception());
			}
			string[] parts = val.Split("~".ToCharArray());
			// A non-numeric checksum makes Convert throw, and the callers treat that like a
			// mismatch.
			if(Convert.ToInt32(parts[1]) != this.CheckSum(parts[0]))
			{
				key.Close();
				throw(new Exception());
			}
			key.Close();
			return parts[0];
		}


		/// <summary>
		/// Get registry key name
		/// </summary>
		private string GetRegistryKeyName(RegistrySetting setting)
		{
			byte[] bytes;
			// Any setting other than the first two maps to the LastRunDate name.
			switch(setting)
			{
				case RegistrySetting.RegistrationCode:
					bytes = this.Scramble(this.registrationCodeKeyNameBytes, registryKeyNamePasswordBytes);
					break;
				case RegistrySetting.InstallDate:
					bytes = this.Scramble(this.installDateKeyNameBytes, registryKeyNamePasswordBytes);
					break;
				default:
					bytes = this.Scramble(this.lastRunDateKeyNameBytes, registryKeyNamePasswordBytes);
					break;
			}
			return System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);
		}

		/// <summary>
		/// Encodes provided registration data into a registration code
		/// </summary>
		/// <param name="bytes">Reg code as array of bytes</param>
		/// <returns>Encoded reg code</returns>
		private byte[] EncodeExpandedBytes(byte[] bytes)
		{
			byte[] expandedBytes = new byte[16];
			// Packs 10 bytes into 16 five-bit values (0..31). It must stay the exact inverse of
			// DecodeExpandedBytes.
			expandedBytes[0] = (byte)(((bytes[5] & 0x07) << 2) | (bytes[6] >> 6));
			expandedBytes[1] = (byte)(((bytes[2] & 0x0F) << 1) | (bytes[3] >> 7));
			expandedBytes[2] = (byte)(((bytes[0] & 0x07) << 2) | (bytes[1] >> 6));
			expandedBytes[3] = (byte)((bytes[3] >> 2) & 0x1F);
			expandedBytes[4] = (byte)(((bytes[1] & 0x01) << 4) | (bytes[2] >> 4));
			expandedBytes[5] = (byte)(((bytes[8] & 0x03) << 3) | (bytes[9] >> 5));
			expandedBytes[6] = (byte)(bytes[5] >> 3);
			expandedBytes[7] = (byte)(((bytes[6] & 0x01) << 4) | (bytes[7] >> 4));
			expandedBytes[8] = (byte)(bytes[0] >> 3);
			expandedBytes[9] = (byte)((bytes[6] >> 1) & 0x1F);
			expandedBytes[10] = (byte)(((bytes[3] & 0x03) << 3) | (bytes[4] >> 5));
			expandedBytes[11] = (byte)(bytes[9] & 0x1F);
			expandedBytes[12] = (byte)(((bytes[7] & 0x0F) << 1) | (bytes[8] >> 7));
			expandedBytes[13] = (byte)((bytes[1] >> 1) & 0x1F);
			expandedBytes[14] = (byte)(bytes[4] & 0x1F);
			expandedBytes[15] = (byte)((bytes[8] >> 2) & 0x1F);
			return expandedBytes;
		}


		/// <summary>
		/// Decodes a registration code into orginal reg code data
		/// </summary>
		/// <param name="bytes">Reg code</param>
		/// <returns>original reg code data</returns>
		private byte[] DecodeExpandedBytes(byte[] bytes)
		{
			byte[] decodedBytes = new byte[10];
			// Shifted values can exceed 8 bits. Subtracting 256 until the value is at most 255
			// keeps the low byte, the same as masking with 0xFF.
			int val = (bytes[8] << 3) | (bytes[2] >> 2);
			while(val > 255) val -= 256;
			decodedBytes[0] = (byte)val;
			val = (bytes[2] << 6) | (bytes[13] << 1) | (bytes[4] >> 4);
			while(val > 255) val -= 256;
			decodedBytes[1] = (byte)val;
			val = (bytes[4] << 4) | (bytes[1] >> 1);
			while(val > 255) val -= 256;
			decodedBytes[2] = (byte)val;
			val = (bytes[1] << 7) | (bytes[3] << 2) | (bytes[10] >> 3);
			while(val > 255) val -= 256;
			decodedBytes[3] = (byte)val;
			val = (bytes[10] << 5) | bytes[14];
			while(val > 255) val -= 256;
			decodedBytes[4] = (byte)val;
			val = (bytes[6] << 3) | (bytes[0] >> 2);
			while(val > 255) val -= 256;
			decodedBytes[5] = (byte)val;
			val = (bytes[0] << 6) | (bytes[9] << 1) | (bytes[7] >> 4);
			while(val > 255) val -= 256;
			decodedBytes[6] = (byte)val;
			val = (bytes[7] << 4) | (bytes[12] >> 1);
			while(val > 255) val -= 256;
			decodedBytes[7] = (byte)val;
			val = (bytes[12] << 7) | (bytes[15] << 2) | (bytes[5] >> 3);
			while(val > 255) val -= 256;
			decodedBytes[8] = (byte)val;
			val = (bytes[5] << 5) | bytes[11];
			while(val > 255) val -= 256;
			decodedBytes[9] = (byte)val;
			return decodedBytes;
		}


		/// <summary>
		/// Determines if three byte key is valid
		/// </summary>
		/// <param name="keyBytes">Three byte key</param>
		/// <returns>Validity</returns>
		private bool CheckKey(byte[] keyBytes)
		{
			// Reseeds the shared generator from the CRC and sum of the key bytes. A product of
			// zero gives seed 0, which does not reseed.
			return(Math.Floor(this.rand.UniformRandomNumber(0 - this.CRC(ref keyBytes, keyBytes.Length) * CheckSum(keyBytes)) * int.MaxValue) == 186825637);
		}


		/// <summary>
		/// Encodes expanded bytes into readable reg code
		/// </summary>
		/// <param name="expandedBytes">Expanded bytes</param>
		/// <returns>Readable reg code (variable length)</returns>
		public string ExpandedBytesToRegistrationCode(byte [] expandedBytes)
		{
			// The map has 32 entries, so every input must be 0..31. The input array is overwritten
			// in place.
			byte[] map = {78,88,67,84,54,75,50,53,65,56,81,83,66,87,89,52,55,82,68,71,57,85,90,51,69,77,86,49,72,70,74,80};
			for(int i=0;i<expandedBytes.Length;i++)
				expandedBytes[i] = map[expandedBytes[i]];
			return System.Text.Encoding.ASCII.GetString(expandedBytes, 0, expandedBytes.Length);
		}
		
		
		/// <summary>
		/// Converts reg code to expanded bytes to prepare for actual decoding
		/// </summary>
		/// <param name="registrationCode">Readable reg code</param>
		/// <returns>Expanded bytes</returns>
		private byte[] RegistrationCodeToExpandedBytes(string registrationCode)
		{
			// The table is indexed by ASCII code. A character whose code is past the end of the
			// table throws.
			byte[] map = {26,3,32,83,14,104,67,45,110,41,64,3,93,3,11,32,41,73,79,50,43,86,107,61,47,
							23,80,69,118,25,36,65,94,47,128,100,76,116,73,16,106,93,106,102,90,113,39,29,79,
							27,6,23,15,7,4,16,9,20,36,38,125,27,116,96,2,8,12,2,18,24,29,19,28,86,30,5,80,25,0,58,31,10,17,11,3,21,26,13,1,14,22,112,72,114,28,27,50,16,90,2,117,10,53,72,122,79,
							98,80,66,110,59,46,19,118,103,114,70,58,0,93,21,30,26,40,87,102,44,22};
			byte[] expandedBytes = System.Text.Encoding.ASCII.GetBytes(registrationCode);
			for(int i=0;i<expandedBytes.Length;i++)
				expandedBytes[i] = map[expandedBytes[i]];
			return expandedBytes;
		}


		/// <summary>
		/// Calculates CRC 8 for an array of bytes
		/// </summary>
		private byte CRC(ref byte[] dataBytes, int length)
		{
			int crcValue = 0x00;
			for(int i=0;i<length;i++)
			{
				crcValue ^= dataBytes[i];	//xor with the byte
				// Masking to 7 bits before the shift keeps the value within 8 bits, so the result
				// is always 0..255.
				for(int j=1;j<=8;j++)	//for 8 bits
					if((crcValue & 0x80) != 0)	//if most significant bit is set (equivalent of checking if next bit in division will go in)
					{
						crcValue &= 0x7F;	//zero most significant bit (equivalent of subtracting)
						crcValue <<= 1;		//shift over one (equivalent of bringing down next bit)
						crcValue ^= 0x21;	//xor with g(x) - i.e the polynomial (256 * x) + 33
					}
					else
					{
						crcValue &= 0x7F;
						crcValue <<= 1;
					}
			}
			return (byte)crcValue;
		}


		/// <summary>
		/// Scramble/unscramble string with a supplied key
		/// </summary>
		/// <param name="str">Input string</param>
		/// <param name="key">Key string</param>
		/// <returns>Scrambled/unscrambled string</returns>
		private string Scramble(string str, string key)
		{
			byte[] dataBytes = System.Text.Encoding.ASCII.GetBytes(str);
			byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(key);
			byte[] scrambledBytes = this.Scramble(dataBytes, keyBytes);
			return System.Text.Encoding.ASCII.GetString(scrambledBytes, 0, scrambledBytes.Length);
		}
		

		/// <summary>
		/// Scramble/unscramble bytes with a supplied key
		/// </summary>
		/// <param name="dataBytes">Input bytes</param>
		/// <param name="key">Key bytes</param>
		/// <returns>Scrambled/unscrambled bytes</returns>
		private byte[] Scramble(byte[] dataBytes, byte[] key)
		{
			// Steps cycle through three kinds: key-scaled random, key byte + 1, and random * 128.
			// Only the first two advance the key index, and the key must not be empty.
			int keyCharIndex = 0;
			int scrambleType = 0;
			int scrambleValue;
			byte[] scrambledBytes = new byte[dataBytes.Length];
			dataBytes.CopyTo(scrambledBytes, 0);
			
			// Reseeding from the key sum on every call means the same key always produces the same
			// sequence, so one method serves both directions.
			this.rand.UniformRandomNumber(0 - this.CheckSum(key));

			for(int i=0;i<scrambledBytes.Length;i++)
			{
				switch(scrambleType)
				{
					case 0:		//scramble using a random number multiplied by a key value
						// A random number in [0, 1) times the key byte, plus 1, truncates to
						// 1..key byte.
						scrambleValue = (int)(this.rand.UniformRandomNumber() * key[keyCharIndex] + 1);
						keyCharIndex = (keyCharIndex == key.Length - 1) ? 0 : keyCharIndex + 1;
						break;
					case 1:		//scramble using key value + 1
						scrambleValue = (key[keyCharIndex] + 1);
						keyCharIndex = (keyCharIndex == key.Length - 1) ? 0 : keyCharIndex + 1;
						break;
					default:	//scramble using a random number
						scrambleValue = (int)(this.rand.UniformRandomNumber() * 128);
						break;
				}

				// A byte equal to the scramble value is left unchanged rather than XORed to zero.
				if(scrambledBytes[i] != scrambleValue)
					scrambledBytes[i] = (byte)(scrambledBytes[i] ^ scrambleValue);
				scrambleType = (scrambleType == 2) ? 0 : scrambleType + 1;
			}

			return scrambledBytes;
		}


		/// <summary>
		/// Determines a check sum for a string (sum of ascii values)
		/// </summary>
		/// <param name="str">String</param>
		/// <returns>Checksum</returns>
		private int CheckSum(string str)
		{
			int ret = 0;
			for(int i=0;i<str.Length;i++)
				ret += System.Text.Encoding.ASCII.GetBytes(str.Substring(i,1))[0];
			return ret;	
		}

		
		/// <summary>
		/// Determines a check sum for an array of bytes (sum of all the values)
		/// </summary>
		/// <param name="str">Array of bytes</param>
		/// <returns>Checksum</returns>
		private int CheckSum(byte[] str)
		{
			int ret = 0;
			for(int i=0;i<str.Length;i++)
				ret += str[i];
			return ret;	
		}

	}
}
