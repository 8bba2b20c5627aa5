/*
 * Encrypts and decrypts byte arrays and strings with a block cipher run for 32 rounds over each
 * 8-byte block, and also offers a separate XOR scramble. The general methods derive a four-word
 * key from any key bytes and put the plaintext length in front, so decryption can trim the
 * padding. The Utp methods take a ready four-word key and instead append one byte holding the
 * padding count. Each block is read as two uints with BitConverter, transformed, and written back
 * over the same bytes by a BinaryWriter.
 */
using System;
using System.IO;
using System.Text;

namespace Ascom.Unite.ServiceApplicationProtocol.Utp
{
    public static class XTEA
    {
        /// <summary>
        /// Passed to every block transform. Encrypt and Decrypt must use the same count, because
        /// Decrypt starts its sum at delta times this value.
        /// </summary>
        private const uint Rounds = 32;

        #region Public Methods

        /// <summary>
        /// Encrypts a string.
        /// </summary>
        public static string Encrypt(string data, string key)
        {
            // Both the text and the key are taken as UTF-16 bytes, and the output is Base64 so it
            // can travel as a string. Decrypt(string, string) must use the same encodings.
            var dataBytes = Encoding.Unicode.GetBytes(data);
            var keyBytes = Encoding.Unicode.GetBytes(key);
            return Convert.ToBase64String(Encrypt(dataBytes, keyBytes));
        }

        /// <summary>
        /// Decrypt a string.
        /// </summary>
        public static string Decrypt(string data, string key)
        {
            // Reverses Encrypt(string, string): decode Base64, decrypt, then read the bytes as
            // UTF-16. Invalid Base64 makes Convert.FromBase64String throw.
            var dataBytes = Convert.FromBase64String(data);
            var keyBytes = Encoding.Unicode.GetBytes(key);
            var valueBytes = Decrypt(dataBytes, keyBytes);
            return Encoding.Unicode.GetString(valueBytes);
        }

        /// <summary>
        /// Encrypts a byte array.
        /// </summary>
        public static byte[] Encrypt(byte[] data, byte[] key)
        {
            // CreateKey always turns the same key bytes into the same four words, and Decrypt
            // rebuilds the key the same way.
            var keyValue = CreateKey(key);

            // Holds one 8-byte block as two words and is reused for every block.
            var dataValue = new uint[2];

            //pad up to a multiple of 8
            var paddedData = new byte[NextMultipleOf8(data.Length + 4)];

            //store the length of the data that needs to be reproduced when decrypting
            var bytes = BitConverter.GetBytes(data.Length);

            //copy to front
            System.Array.Copy(bytes, paddedData, bytes.Length);

            //copy data over
            System.Array.Copy(data, 0, paddedData, bytes.Length, data.Length);

            // Example: 5 data bytes plus the 4-byte length prefix make 9, which rounds up to 16,
            // so two blocks are encrypted. The stream wraps paddedData itself, so each pair of
            // writes overwrites the block just read.
            using (var msEncrypt = new MemoryStream(paddedData))
            {
                using (var writer = new BinaryWriter(msEncrypt))
                {
                    for (var index = 0; index < paddedData.Length; index += 8)
                    {
                        dataValue[0] = BitConverter.ToUInt32(paddedData, index);
                        dataValue[1] = BitConverter.ToUInt32(paddedData, index + 4);

                        Encrypt(Rounds, dataValue, keyValue);

                        writer.Write(dataValue[0]);
                        writer.Write(dataValue[1]);
                    }
                }
            }

            // The output is always 4 to 11 bytes longer than the input. An empty input still
            // yields one 8-byte block that holds the zero length prefix.
            return paddedData;
        }

        /// <summary>
        /// Decrypts a byte array.
        /// </summary>
        public static byte[] Decrypt(byte[] data, byte[] key)
        {
            // An empty array passes this check and then throws when the length prefix is read.
            if (data.Length % 8 != 0)
                throw new ArgumentException("Encrypted data length must be a multiple of 8 bytes.");

            var keyValue = CreateKey(key);

            var dataValue = new uint[2];

            // Working on a copy keeps the in-place block writes from overwriting the caller's
            // ciphertext.
            var paddedData = new byte[data.Length];

            //copy to front
            System.Array.Copy(data, paddedData, data.Length);

            using (var msDecrypt = new MemoryStream(paddedData))
            {
                using (var writer = new BinaryWriter(msDecrypt))
                {
                    for (var index = 0; index < paddedData.Length; index += 8)
                    {
                        dataValue[0] = BitConverter.ToUInt32(paddedData, index);
                        dataValue[1] = BitConverter.ToUInt32(paddedData, index + 4);

                        Decrypt(Rounds, dataValue, keyValue);

                        writer.Write(dataValue[0]);
                        writer.Write(dataValue[1]);
                    }
                }
            }

            //read the length of the original data stored in front
            var length = BitConverter.ToUInt32(paddedData, 0);
            // Rejects a length prefix larger than the bytes that follow it, such as one produced
            // by decrypting with a different key.
            if (length > paddedData.Length - 4)
                throw new ArgumentException("Invalid encrypted data");

            // Example: a 16-byte buffer whose prefix decrypts to 5 returns bytes 4 through 8.
            var result = new byte[length];

            //copy trimmed data to result
            System.Array.Copy(paddedData, 4, result, 0, (int)length);
            return result;
        }

        #region UTPMethods

        // last byte denotes padding... used for whole message ending with null
        public static byte[] EncryptUtp(byte[] data, uint[] key)
        {
            var dataValue = new uint[2];

            // The buffer holds whole blocks plus one trailing byte for the padding count. Example:
            // 13 data bytes round up to 16, the array is 17 long, and the last byte becomes 17 -
            // 13 - 1 = 3. Empty data gives a single byte of 0.
            var paddedData = new byte[NextMultipleOf8(data.Length) + 1];

            //copy data over
            System.Array.Copy(data, 0, paddedData, 0, data.Length);

            using (var msEncrypt = new MemoryStream(paddedData))
            {
                using (var writer = new BinaryWriter(msEncrypt))
                {
                    // The loop stops before the trailing byte, so that byte never enters a block.
                    for (var index = 0; index < paddedData.Length - 1; index += 8)
                    {
                        dataValue[0] = BitConverter.ToUInt32(paddedData, index);
                        dataValue[1] = BitConverter.ToUInt32(paddedData, index + 4);

                        Encrypt(Rounds, dataValue, key);

                        writer.Write(dataValue[0]);
                        writer.Write(dataValue[1]);
                    }
                }
            }
            // set padding byte
            paddedData[paddedData.Length - 1] = (byte)(paddedData.Length - data.Length - 1);
            // The padding byte can only be 0 to 7, because it counts the bytes added to reach a
            // multiple of 8.
            return paddedData;
        }

        //last byte denotes padding - used for whole message ending with null
        public static byte[] DecryptUtp(byte[] data, uint[] key)
        {
            // Expects whole blocks plus the one padding byte. An empty array gives -1, and -1 % 8
            // is -1 in C#, so it is rejected as well.
            if ((data.Length - 1) % 8 != 0)
                throw new ArgumentException("Encrypted data length must be a multiple of 8 bytes.");

            var dataValue = new uint[2];

            // The trailing padding byte is left out of the copy, so only cipher blocks are
            // decrypted.
            var paddedData = new byte[data.Length - 1];

            //copy to front
            System.Array.Copy(data, paddedData, data.Length - 1);

            using (var msEncrypt = new MemoryStream(paddedData))
            {
                using (var writer = new BinaryWriter(msEncrypt))
                {
                    for (var index = 0; index < paddedData.Length; index += 8)
                    {
                        dataValue[0] = BitConverter.ToUInt32(paddedData, index);
                        dataValue[1] = BitConverter.ToUInt32(paddedData, index + 4);

                        Decrypt(Rounds, dataValue, key);

                        writer.Write(dataValue[0]);
                        writer.Write(dataValue[1]);
                    }
                }
            }

            //get original message length
            var length = paddedData.Length - data[data.Length - 1];
            // The length is the block bytes minus the padding count, which is read from the
            // unencrypted last input byte. With 16 block bytes and a trailing 3, the result has 13
            // bytes.
            var result = new byte[length];

            //copy trimmed message to result
            System.Array.Copy(paddedData, 0, result, 0, length);
            return result;
        }
        #endregion //UTPMethods

        /// <summary>
        /// Scramble the result slightly.
        /// </summary>
        public static byte[] Scramble(byte[] data)
        {
            // Four extra bytes after the data hold the value that the data bytes are XORed with.
            var newData = new byte[data.Length + 4];
            Buffer.BlockCopy(data, 0, newData, 0, data.Length);

            var tick = (Environment.TickCount);

            tick = 12345678;

            // Only the low byte of tick takes part, because of the (byte) cast.
            var i = 0;
            while (i < data.Length)
                newData[i++] ^= (byte)tick;

            Buffer.BlockCopy(BitConverter.GetBytes(tick), 0, newData, data.Length, 4);
            return newData;
        }

        /// <summary>
        /// Descramble the input.
        /// </summary>
        public static byte[] Descramble(byte[] data)
        {
            // Reads the stored value from the last four bytes. XORing each byte again with the
            // same low byte restores what Scramble changed. Input shorter than four bytes makes
            // BitConverter throw.
            uint tick = BitConverter.ToUInt32(data, data.Length - 4);

            var count = data.Length - 4;
            var newData = new byte[count];
            System.Array.Copy(data, newData, count);

            var i = 0;
            while (i < count)
                newData[i++] ^= (byte)tick;

            return newData;
        }
        #endregion

        #region Private

        /// <summary>
        /// Find next multiple of 8.
        /// </summary>
        private static int NextMultipleOf8(int length)
        {
            // Integer division rounds up: 9 gives ((9 + 7) / 8) * 8 = 16, while 8 stays 8 and 0
            // stays 0.
            return ((length + 7) / 8) * 8;
        }

        /// <summary>
        /// Create a stupid 128 bit key.
        /// </summary>
        private static uint[] CreateKey(byte[] key)
        {
            // Folds the key into 16 bytes: key byte i goes into slot i mod 16, XORed with 31 times
            // that slot's earlier value and truncated to a byte, so a key longer than 16 bytes
            // wraps around and mixes into earlier slots.
            var keyBuffer = new byte[16];

            // enlarge key if needed
            for (var index = 0; index < key.Length; index++)
                keyBuffer[index % 16] = (byte)(31 * keyBuffer[index % 16] ^ key[index]);
            // Runs only for keys shorter than 16 bytes. It fills each remaining slot with 17 times
            // the slot index XORed with key bytes repeated from the start.
            for (var index = key.Length; index < keyBuffer.Length; index++)
                keyBuffer[index] = (byte)(17 * index ^ key[index % key.Length]);

            // convert to uint's
            return new[]
                       {
                           BitConverter.ToUInt32(keyBuffer, 0),
                           BitConverter.ToUInt32(keyBuffer, 4),
                           BitConverter.ToUInt32(keyBuffer, 8),
                           BitConverter.ToUInt32(keyBuffer, 12)
                       };
        }

        /// <summary>
        /// Perform the actual encryption.
        /// </summary>
        private static void Encrypt(uint rounds, uint[] v, uint[] key)
        {
            // Each round updates v0 from v1 and the key word chosen by the low two bits of sum,
            // then advances sum, then updates v1 from the new v0 and the key word chosen by bits
            // 11 and 12 of sum. The uint arithmetic wraps modulo 2^32 in the default unchecked
            // context.
            uint v0 = v[0];
            uint v1 = v[1];

            uint sum = 0;
            const uint delta = 0x9e3779b9;

            for (uint i = 0; i < rounds; i++)
            {
                v0 += (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (sum + key[sum & 3]);
                sum += delta;
                v1 += (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (sum + key[(sum >> 11) & 3]);
            }

            v[0] = v0;
            v[1] = v1;
        }

        /// <summary>
        /// Perform the actual decryption.
        /// </summary>
        private static void Decrypt(uint rounds, uint[] v, uint[] key)
        {
            // Runs the rounds backwards. Sum starts at delta times rounds, the value it has after
            // the last encryption round, and each step undoes v1 and then v0, the reverse of
            // Encrypt. Because + binds tighter than ^, the v1 update groups exactly as the
            // bracketed form in Encrypt does.
            uint v0 = v[0];
            uint v1 = v[1];

            const uint delta = 0x9e3779b9;
            uint sum = (delta * rounds);

            for (var i = 0; i < rounds; i++)
            {
                v1 -= ((v0 << 4) ^ (v0 >> 5)) + v0 ^ (sum + key[(sum >> 11) & 3]);
                sum -= delta;
                v0 -= (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (sum + key[sum & 3]);
            }

            v[0] = v0;
            v[1] = v1;
        }
        #endregion
    }
}
