/*
 * Wraps a Rijndael instance set up with a fixed key and IV. It encrypts UTF-8 text to bytes and
 * decrypts those bytes back to text. Every call uses that same key and IV, so encrypting the same
 * string twice gives the same bytes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class RijndaelHelper : IDisposable
{

    #region Private Fields
    private readonly Rijndael rijndael;
    private readonly UTF8Encoding encoding;
    #endregion

    #region Constructors
    public RijndaelHelper(byte[] key, byte[] vector)
    {
        encoding = new UTF8Encoding();
        rijndael = Rijndael.Create();
        // The key must be 16, 24 or 32 bytes and the IV must be one block (16 bytes by default),
        // or these setters throw.
        rijndael.Key = key;
        rijndael.IV = vector;
    }
    #endregion
    #region Public Methods
    public byte[] Encrypt(string valueToEncrypt)
    {
        byte[] valueBytes = encoding.GetBytes(valueToEncrypt);

        byte[] encrypted;
        using (ICryptoTransform encryptor = rijndael.CreateEncryptor())
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (CryptoStream crypto = new CryptoStream(stream, encryptor, CryptoStreamMode.Write))
                {
                    crypto.Write(valueBytes, 0, valueBytes.Length);
                    // FlushFinalBlock writes the padded last block. The MemoryStream is read back
                    // before the CryptoStream is disposed, because disposing it closes the
                    // MemoryStream.
                    crypto.FlushFinalBlock();
                    stream.Position = 0;
                    encrypted = new byte[stream.Length];
                    stream.Read(encrypted, 0, encrypted.Length);
                    return encrypted;
                }
            }
        }
    }

    public string Decrypt(byte[] encryptedValue)
    {
        using (ICryptoTransform decryptor = rijndael.CreateDecryptor())
        {
            using (MemoryStream writer = new MemoryStream())
            {
                // Ciphertext is written through a decrypting stream, the reverse of Encrypt.
                // FlushFinalBlock removes the padding, and it throws a CryptographicException if
                // the key is wrong or the bytes are corrupt.
                using (CryptoStream crypto = new CryptoStream(writer, decryptor, CryptoStreamMode.Write))
                {
                    crypto.Write(encryptedValue, 0, encryptedValue.Length);
                    crypto.FlushFinalBlock();
                    writer.Position = 0;
                    var decryptedBytes = new Byte[writer.Length];
                    writer.Read(decryptedBytes, 0, decryptedBytes.Length);
                    return encoding.GetString(decryptedBytes, 0, decryptedBytes.Length);
                }
            }
        }
    }

    #endregion
    public void Dispose()
    {
        if (rijndael != null)
        {

        }
    }
}
