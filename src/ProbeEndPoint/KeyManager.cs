using System;
using System.Numerics;
using System.Security.Cryptography;

namespace ProbeEndPoint
{
    /// <summary>
    /// Provides methods to encrypt and decrypt string using in-box cryptographic methods
    /// </summary>
    public class KeyManager
    {
        /// <summary>Specifies the scope of data protection that is applied by the Protect and Unprotect methods.</summary>
        const DataProtectionScope scope = DataProtectionScope.CurrentUser;

        /// <summary>
        /// Building a KeyManager re-initializes the shared logger, which re-reads the log level
        /// from configuration.
        /// </summary>
        public KeyManager()
        {
            // Log implementation class to use
            LogFactory.Initialize(new Log());
        }
        /// <summary>
        /// Encrypts byte data using the specified data protection scope.
        /// </summary>
        /// <param name="toEncrypt">Data to encrypt</param>
        /// <returns>Encrypted byte data</returns>
        public byte[] Encrypt(byte[] toEncrypt)
        {
            // Protection is tied to the current Windows user, so only the same account can
            // unprotect the bytes.
            byte[] encrypted;
            // The entropy must be byte-for-byte the same for Encrypt and Decrypt, or Unprotect
            // fails.
            byte[] entropy = CreateFixedEntropy();

            try
            {
                encrypted = ProtectedData.Protect(toEncrypt, entropy, DataProtectionScope.CurrentUser);
            }
            catch (Exception e)
            {
                // Every failure, including a null argument, is logged and rethrown as a
                // CryptographicException with the original as inner exception.
                LogFactory.Instance.Fatal(e.ToString());
                throw new System.Security.Cryptography.CryptographicException(e.Message, e);
            }

            return encrypted;
        }

        /// <summary>
        /// Decrypts byte data using the specified data protection scope.
        /// </summary>
        /// <param name="toDecrypt">Data to decrypt</param>
        /// <returns>Decrypted byte data</returns>
        public byte[] Decrypt(byte[] toDecrypt)
        {
            // Must match the entropy used in Encrypt; it is the same fixed value on every call.
            byte[] entropy = CreateFixedEntropy();
            // This buffer is overwritten by Unprotect's result and only matters if the call
            // throws.
            byte[] decrypted = new byte[toDecrypt.Length];
            try
            {
                decrypted = ProtectedData.Unprotect(toDecrypt, entropy, DataProtectionScope.CurrentUser);
            }
            catch (System.Security.Cryptography.CryptographicException ce)
            {
                throw new System.Security.Cryptography.CryptographicException(ce.Message, ce);
            }
            catch (Exception e)
            {
                // Non-cryptographic failures are logged at Info level, then wrapped like the
                // others.
                LogFactory.Instance.Info(e.ToString());
                throw new System.Security.Cryptography.CryptographicException(e.Message, e);
            }

            return decrypted;
        }

        /// <summary>
        /// Returns the fixed entropy used for data protection
        /// </summary>
        /// <returns>entropy</returns>
        public static byte[] CreateFixedEntropy()
        {
            // Parsing the same constant always gives the same bytes, so the entropy is
            // deterministic.
            return BigInteger.Parse("1234567890987654321012345678909876543210").ToByteArray();
        }
    }
}
