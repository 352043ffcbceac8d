/*
 * Wraps AES encryption and decryption of whole byte arrays with a key and IV given at
 * construction. The instance methods pass the stored key and IV to the static helpers. The helpers
 * reject null or empty data, key or IV with ArgumentNullException. Otherwise they run the data
 * through a CryptoStream using the provider's default CBC mode and PKCS7 padding.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Fenvelin.Network
{
	public class TSAES : SecurityBase
	{
		public TSAES(byte[] key, byte[] iv)
		{
			this.m_key = key;
			this.m_IV = iv;
		}

		public byte[] Encrypt(byte[] data)
		{
			return TSAES.EncryptBytesToBytes_Aes(data, this.m_key, this.m_IV);
		}

		public byte[] Decrypt(byte[] data)
		{
			return TSAES.DecryptBytesFromBytes_Aes(data, this.m_key, this.m_IV);
		}

		public static byte[] EncryptBytesToBytes_Aes(byte[] src, byte[] Key, byte[] IV)
		{
			if (src == null || src.Length <= 0)
			{
				throw new ArgumentNullException(ResourceStrings.DecodeString(1003463999));
			}
			if (Key == null || Key.Length <= 0)
			{
				throw new ArgumentNullException(ResourceStrings.DecodeString(1003463940));
			}
			if (IV == null || IV.Length <= 0)
			{
				throw new ArgumentNullException(ResourceStrings.DecodeString(1003463940));
			}
			byte[] result;
			using (AesCryptoServiceProvider aesCryptoServiceProvider = new AesCryptoServiceProvider())
			{
				// Key and IV must be lengths AES accepts (16, 24 or 32 bytes for the key, 16 for
				// the IV), or the setter throws CryptographicException.
				aesCryptoServiceProvider.Key = Key;
				aesCryptoServiceProvider.IV = IV;
				ICryptoTransform transform = aesCryptoServiceProvider.CreateEncryptor(aesCryptoServiceProvider.Key, aesCryptoServiceProvider.IV);
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
					{
						cryptoStream.Write(src, 0, src.Length);
						// Flushing the final block writes the padding before the buffer is copied.
						// The output is therefore the input length rounded up to the next multiple
						// of 16: 20 bytes give 32, and 16 bytes also give 32.
						cryptoStream.FlushFinalBlock();
						result = memoryStream.ToArray();
					}
				}
			}
			return result;
		}

		public static byte[] DecryptBytesFromBytes_Aes(byte[] cipherBytes, byte[] Key, byte[] IV)
		{
			if (cipherBytes == null || cipherBytes.Length <= 0)
			{
				throw new ArgumentNullException(ResourceStrings.DecodeString(1003463966));
			}
			if (Key == null || Key.Length <= 0)
			{
				throw new ArgumentNullException(ResourceStrings.DecodeString(1003463940));
			}
			if (IV == null || IV.Length <= 0)
			{
				throw new ArgumentNullException(ResourceStrings.DecodeString(1003464047));
			}
			// Decrypted data is never longer than the ciphertext, so a buffer of cipher length is
			// enough to hold it.
			byte[] plainBytes = new byte[cipherBytes.Length];
			AesCryptoServiceProvider aesCryptoServiceProvider = new AesCryptoServiceProvider();
			try
			{
				aesCryptoServiceProvider.Key = Key;
				aesCryptoServiceProvider.IV = IV;
				ICryptoTransform transform = aesCryptoServiceProvider.CreateDecryptor(aesCryptoServiceProvider.Key, aesCryptoServiceProvider.IV);
				using (MemoryStream memoryStream = new MemoryStream(cipherBytes))
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read))
					{
						int total = 0;
						int read;
						// Read may return fewer bytes than asked, so the loop continues until the
						// stream reports zero.
						while ((read = cryptoStream.Read(plainBytes, total, plainBytes.Length - total)) > 0)
						{
							total += read;
						}
						// Trims the buffer to the bytes actually produced once padding is
						// stripped: a 32-byte cipher of 20-byte data ends with total 20.
						Array.Resize(ref plainBytes, total);
					}
				}
			}
			finally
			{
				((IDisposable)aesCryptoServiceProvider).Dispose();
			}
			return plainBytes;
		}

		private byte[] m_key;

		private byte[] m_IV;
	}
}
