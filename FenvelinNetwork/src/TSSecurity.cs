/*
 * Picks a cipher once per instance and forwards Encrypt and Decrypt to it through SecurityBase.
 * The byte key and IV constructor uses TSAES, and the string key pair constructor uses
 * RsaSecurity. TSMessage builds one from TSConfig's key and salt for each packet.
 */
namespace Fenvelin.Network {
	/// <summary>
	/// Security base.
	/// </summary>
	public interface SecurityBase
	{
		byte[] Encrypt (byte[] data);
		byte[] Decrypt (byte[] data);
	}

	/// <summary>
	/// T security.
	/// </summary>
	public class TSSecurity 
	{
		public const int AES = 1;
		public const int DES = 2;
		public const int RSA = 3;
		public const int MD5 = 4;
		public const int BLOWFISH = 5;

		private SecurityBase securityAlgorithm;

		public TSSecurity (byte[] key, byte[] iv)
		{
			securityAlgorithm = new TSAES (key, iv);
		}

		public TSSecurity(string publicKey, string privateKey)
		{
			securityAlgorithm = new RsaSecurity(publicKey, privateKey);
		}
		
		public byte[] Encrypt (byte[] data)
		{
			return securityAlgorithm.Encrypt (data);
		}

		public byte[] Decrypt (byte[] data)
		{
			return securityAlgorithm.Decrypt (data);
		}
	}
}
