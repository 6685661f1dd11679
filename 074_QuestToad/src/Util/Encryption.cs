using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Quest.Toad.Util
{
	/// <summary>
	/// Encrypts the secrets kept in settings and connection files (DES, written as hex). Values
	/// are encrypted with the master password when one is set, else with the application key;
	/// "obfuscation" uses a fixed key, for values that must be readable without the master
	/// password. Signed packages (*.pck) are checked against a DSA public key.
	/// </summary>
	public static class Encryption
	{
		/// <summary>The key used when no master password is set.</summary>
		public const string Key = "ToadData";

		/// <summary>Public key of the signed packages (the one the facility files are checked with).</summary>
		public const string PublicKey = "<DSAKeyValue><P>/r6FTnGTbt8liKrdzNgDIV5amIBFEM8Yq41CXlMvz27A9sNmSgdn1k5gDe5z6CUM/ocaZs/B4a8DV11oYftV4lkxbDvpwYlMj0DeBPryN/smSJ+7Buh52+0/d5N3+0qQWETH2bI0XYRj9IkuED8SQULtTTTSr5HKkMWCxTWFVEU=</P><Q>4dEA1suHW0hXSiGCvFlFqQdypYs=</Q><G>Slymw0z7AwmJpE1Uxqtuaf1ZZruOV9o+BjIuDzrip87t4tI+zeUn+v4Up8AmmbZkKkVJlhyXrq0hpGc2FHZxxTmNQNt04/CL7mPprz/z5Gjeb6CVruPy+bBicwRFvQ7Edf6e+BnzqJ9CH+9+HK16ngOkNKZm6sE9gR4PcNL7v30=</G><Y>UuvzAnXGxzPSLznBRB/oEf6yjP2Pw2gUI5JOc820Fr7CxsvEDXrup9FXHKFScgaOQpSsRE6BjJal4s8NFUbXjFW9X96Dsc/MagveKo9Fhk41U7diP9FEzuiW05hhQ75Sm4RHsZE+ciS5Dun59/2WlLDavGxTCdPeL6j9v7TnOIg=</Y><J>AAAAASDLXs7FBPitl1go7CA6vfjfxT15613mH0lvN1swPpWA9jxDdiPoVFlk+T4q3x4dae4MC3NtMUE2aw0wX3oPYHKZcTARMo4ttQP/3KEw0f7pESJviXBCpL8HTSqumutjPac/BszG+ietbQBtTA==</J><Seed>BD8sHzlUhqmuexIa3MW3UXXb/VQ=</Seed><PgenCounter>ASo=</PgenCounter></DSAKeyValue>";

		private const string ObfuscationKey = "0bfU$c4t";

		/// <summary>
		/// The key in use: the master password if one is set, else Key.
		/// </summary>
		public static string t()
		{
			string master = Global.Settings != null ? Global.Settings.MasterPassword : null;
			return string.IsNullOrEmpty(master) ? Key : master;
		}

		private static byte[] KeyBytes(string key)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
				byte[] result = new byte[8];
				Array.Copy(hash, result, 8);
				return result;
			}
		}

		/// <summary>Sets the provider's key (and IV) from the key text.</summary>
		public static void SetupDesProvider(SymmetricAlgorithm provider, string key)
		{
			provider.Key = KeyBytes(key);
			provider.IV = KeyBytes((key ?? string.Empty) + "IV");
		}

		public static void SetupDesProvider(SymmetricAlgorithm provider, string key, byte[] iv)
		{
			provider.Key = KeyBytes(key);
			provider.IV = iv;
		}

		/// <summary>A provider with the fixed obfuscation key.</summary>
		public static SymmetricAlgorithm ObfuscationCryptoProvider()
		{
			DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
			SetupDesProvider(provider, ObfuscationKey);
			return provider;
		}

		private static SymmetricAlgorithm CurrentProvider()
		{
			DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
			if (Global.Settings != null && Global.Settings.EncryptionIV != null)
				SetupDesProvider(provider, t(), Global.Settings.EncryptionIV);
			else
				SetupDesProvider(provider, t());
			return provider;
		}

		public static string Encrypt(string valueToEncrypt)
		{
			return Encrypt(valueToEncrypt, CurrentProvider());
		}

		public static string Encrypt(string valueToEncrypt, string key)
		{
			DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
			SetupDesProvider(provider, key);
			return Encrypt(valueToEncrypt, provider);
		}

		public static string Encrypt(string valueToEncrypt, SymmetricAlgorithm provider)
		{
			if (valueToEncrypt == null)
				return null;
			byte[] data = Encoding.UTF8.GetBytes(valueToEncrypt);
			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(ms, provider.CreateEncryptor(), CryptoStreamMode.Write))
				{
					cs.Write(data, 0, data.Length);
					cs.FlushFinalBlock();
				}
				StringBuilder sb = new StringBuilder();
				foreach (byte b in ms.ToArray())
					sb.AppendFormat("{0:X2}", b);
				return sb.ToString();
			}
		}

		public static string Decrypt(string valueToDecrypt)
		{
			return Decrypt(valueToDecrypt, CurrentProvider());
		}

		public static string Decrypt(string valueToDecrypt, string key)
		{
			DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
			SetupDesProvider(provider, key);
			return Decrypt(valueToDecrypt, provider);
		}

		public static string Decrypt(string valueToDecrypt, SymmetricAlgorithm provider)
		{
			if (valueToDecrypt == null)
				return null;
			byte[] data = new byte[valueToDecrypt.Length / 2];
			for (int i = 0; i < data.Length; i++)
				data[i] = Convert.ToByte(valueToDecrypt.Substring(i * 2, 2), 16);
			using (MemoryStream ms = new MemoryStream())
			{
				using (CryptoStream cs = new CryptoStream(ms, provider.CreateDecryptor(), CryptoStreamMode.Write))
				{
					cs.Write(data, 0, data.Length);
					cs.FlushFinalBlock();
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		public static string Obfuscate(string value)
		{
			return Encrypt(value, ObfuscationCryptoProvider());
		}

		public static string DeObfuscate(string value)
		{
			return Decrypt(value, ObfuscationCryptoProvider());
		}

		/// <summary>
		/// Asks the user for the master password; null when the dialog is cancelled.
		/// </summary>
		public static string getMasterPassWord()
		{
			using (Form form = new Form())
			{
				form.Text = Global.GetString(typeof(Encryption), "Master Password");
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterScreen;
				form.ClientSize = new System.Drawing.Size(300, 90);
				form.MinimizeBox = form.MaximizeBox = false;
				TextBox box = new TextBox();
				box.UseSystemPasswordChar = true;
				box.SetBounds(12, 12, 276, 20);
				Button ok = new Button();
				ok.Text = Global.GetString(typeof(Encryption), "OK");
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(132, 52, 75, 25);
				Button cancel = new Button();
				cancel.Text = Global.GetString(typeof(Encryption), "Cancel");
				cancel.DialogResult = DialogResult.Cancel;
				cancel.SetBounds(213, 52, 75, 25);
				form.Controls.AddRange(new Control[] { box, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				return form.ShowDialog() == DialogResult.OK ? box.Text : null;
			}
		}

		/// <summary>
		/// The content of a signed package file: an Int32 signature length, the DSA (SHA-1)
		/// signature, then the content. Throws when the signature does not match the key.
		/// </summary>
		public static byte[] UnpackageFile(string fileName, string publicKeyXml)
		{
			return UnpackageFile(File.ReadAllBytes(fileName), publicKeyXml);
		}

		public static byte[] UnpackageFile(byte[] package, string publicKeyXml)
		{
			int sigLength = BitConverter.ToInt32(package, 0);
			byte[] signature = new byte[sigLength];
			Array.Copy(package, 4, signature, 0, sigLength);
			byte[] data = new byte[package.Length - 4 - sigLength];
			Array.Copy(package, 4 + sigLength, data, 0, data.Length);
			using (DSACryptoServiceProvider dsa = new DSACryptoServiceProvider())
			{
				dsa.FromXmlString(publicKeyXml);
				if (!dsa.VerifyData(data, signature))
					throw new CryptographicException("The package signature does not match");
			}
			return data;
		}
	}
}
