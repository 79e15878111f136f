/*
 * Produces session codes by building a text from the current time, a fresh random nonce and any
 * supplied parameters, then hashing it with EncryptHashHelper.HashString; the private constructor
 * leaves the static Builder field as the one shared instance.
 */
using System;
using System.Security.Cryptography;
using PeldaRo.Encrypt;

namespace PeldaRo.Net.Builder
{
    public class BasicSessionBuilder : ISessionBuilder
    {
        /// <summary>
        /// Shared by every caller of the singleton and rewritten on each Build, so each Build holds
        /// the builder's lock until it has hashed its own string.
        /// </summary>
        protected string _baseSession = string.Empty;

        public static readonly BasicSessionBuilder Builder = new BasicSessionBuilder();

        private static readonly RandomNumberGenerator _random = new RNGCryptoServiceProvider();

        private static string NewNonce()
        {
            // 32 random bytes from the cryptographic generator become a 44-character Base64
            // string, so two builds in the same clock tick with the same parameters still hash
            // different texts.
            byte[] bytes = new byte[32];
            _random.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        private BasicSessionBuilder()
        {
        }

        public string Build(object[] param)
        {
            if (param == null || param.Length <= 0)
            {
                return Build();
            }
            else
            {
                lock (this)
                {
                    _baseSession = "BASE:SESSION:" + DateTime.Now + ":" + NewNonce() + ":";

                    foreach (object obj in param)
                    {
                        // Each parameter is added as its ToString text in braces, so parameters a
                        // and b give {a}{b} before :END, and a null element gives empty braces.
                        _baseSession += ("{" + obj + "}");
                    }

                    _baseSession += ":END";
                    return EncryptHashHelper.HashString(_baseSession);
                }
            }
        }

        public string Build()
        {
            lock (this)
            {
                _baseSession = "BASE:SESSION:" + DateTime.Now + ":" + NewNonce() + ":END";
                return EncryptHashHelper.HashString(_baseSession);
            }
        }
    }
}
