/*
 * Crypt builds a 64-bit key from the password, gets sixteen 48-bit round keys from MakeSubKeys,
 * changes the expansion table according to the salt, then calls Encrypt 25 times on one all-false
 * block. Every bit is held as a bool, and each permutation table holds 1-based source positions,
 * hence the "- 1" on every lookup. The result is the two salt characters followed by eleven
 * characters, each taken six bits at a time from the block through Alphabet.
 */
using System.Text;

namespace Ascom.Unite.UtilityLibrary.Encryption
{
    /// <summary>
    /// Traditional Unix crypt(3): the password (first 8 characters, 7 bits each) is the DES key, the two salt
    /// characters perturb the expansion table, a zero block is encrypted 25 times and written as 13 characters.
    /// </summary>
    public static class UnixCrypt
    {
        /// <summary>
        /// Maps the six-bit values 0 to 63 to output characters, and gives each salt character its
        /// six-bit value through IndexOf.
        /// </summary>
        private const string Alphabet = "./0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        private static readonly byte[] IP =
        {
            58, 50, 42, 34, 26, 18, 10, 2, 60, 52, 44, 36, 28, 20, 12, 4,
            62, 54, 46, 38, 30, 22, 14, 6, 64, 56, 48, 40, 32, 24, 16, 8,
            57, 49, 41, 33, 25, 17, 9, 1, 59, 51, 43, 35, 27, 19, 11, 3,
            61, 53, 45, 37, 29, 21, 13, 5, 63, 55, 47, 39, 31, 23, 15, 7
        };

        private static readonly byte[] P =
        {
            16, 7, 20, 21, 29, 12, 28, 17, 1, 15, 23, 26, 5, 18, 31, 10,
            2, 8, 24, 14, 32, 27, 3, 9, 19, 13, 30, 6, 22, 11, 4, 25
        };

        private static readonly byte[] PC1 =
        {
            57, 49, 41, 33, 25, 17, 9, 1, 58, 50, 42, 34, 26, 18,
            10, 2, 59, 51, 43, 35, 27, 19, 11, 3, 60, 52, 44, 36,
            63, 55, 47, 39, 31, 23, 15, 7, 62, 54, 46, 38, 30, 22,
            14, 6, 61, 53, 45, 37, 29, 21, 13, 5, 28, 20, 12, 4
        };

        private static readonly byte[] PC2 =
        {
            14, 17, 11, 24, 1, 5, 3, 28, 15, 6, 21, 10,
            23, 19, 12, 4, 26, 8, 16, 7, 27, 20, 13, 2,
            41, 52, 31, 37, 47, 55, 30, 40, 51, 45, 33, 48,
            44, 49, 39, 56, 34, 53, 46, 42, 50, 36, 29, 32
        };

        /// <summary>
        /// Left rotation counts per round; they add up to 28, the length of each half, so C and D
        /// end the sixteen rounds back where they started.
        /// </summary>
        private static readonly byte[] Shifts = { 1, 1, 2, 2, 2, 2, 2, 2, 1, 2, 2, 2, 2, 2, 2, 1 };

        private static readonly byte[,] S =
        {
            {
                14, 4, 13, 1, 2, 15, 11, 8, 3, 10, 6, 12, 5, 9, 0, 7, 0, 15, 7, 4, 14, 2, 13, 1, 10, 6, 12, 11, 9, 5, 3, 8,
                4, 1, 14, 8, 13, 6, 2, 11, 15, 12, 9, 7, 3, 10, 5, 0, 15, 12, 8, 2, 4, 9, 1, 7, 5, 11, 3, 14, 10, 0, 6, 13
            },
            {
                15, 1, 8, 14, 6, 11, 3, 4, 9, 7, 2, 13, 12, 0, 5, 10, 3, 13, 4, 7, 15, 2, 8, 14, 12, 0, 1, 10, 6, 9, 11, 5,
                0, 14, 7, 11, 10, 4, 13, 1, 5, 8, 12, 6, 9, 3, 2, 15, 13, 8, 10, 1, 3, 15, 4, 2, 11, 6, 7, 12, 0, 5, 14, 9
            },
            {
                10, 0, 9, 14, 6, 3, 15, 5, 1, 13, 12, 7, 11, 4, 2, 8, 13, 7, 0, 9, 3, 4, 6, 10, 2, 8, 5, 14, 12, 11, 15, 1,
                13, 6, 4, 9, 8, 15, 3, 0, 11, 1, 2, 12, 5, 10, 14, 7, 1, 10, 13, 0, 6, 9, 8, 7, 4, 15, 14, 3, 11, 5, 2, 12
            },
            {
                7, 13, 14, 3, 0, 6, 9, 10, 1, 2, 8, 5, 11, 12, 4, 15, 13, 8, 11, 5, 6, 15, 0, 3, 4, 7, 2, 12, 1, 10, 14, 9,
                10, 6, 9, 0, 12, 11, 7, 13, 15, 1, 3, 14, 5, 2, 8, 4, 3, 15, 0, 6, 10, 1, 13, 8, 9, 4, 5, 11, 12, 7, 2, 14
            },
            {
                2, 12, 4, 1, 7, 10, 11, 6, 8, 5, 3, 15, 13, 0, 14, 9, 14, 11, 2, 12, 4, 7, 13, 1, 5, 0, 15, 10, 3, 9, 8, 6,
                4, 2, 1, 11, 10, 13, 7, 8, 15, 9, 12, 5, 6, 3, 0, 14, 11, 8, 12, 7, 1, 14, 2, 13, 6, 15, 0, 9, 10, 4, 5, 3
            },
            {
                12, 1, 10, 15, 9, 2, 6, 8, 0, 13, 3, 4, 14, 7, 5, 11, 10, 15, 4, 2, 7, 12, 9, 5, 6, 1, 13, 14, 0, 11, 3, 8,
                9, 14, 15, 5, 2, 8, 12, 3, 7, 0, 4, 10, 1, 13, 11, 6, 4, 3, 2, 12, 9, 5, 15, 10, 11, 14, 1, 7, 6, 0, 8, 13
            },
            {
                4, 11, 2, 14, 15, 0, 8, 13, 3, 12, 9, 7, 5, 10, 6, 1, 13, 0, 11, 7, 4, 9, 1, 10, 14, 3, 5, 12, 2, 15, 8, 6,
                1, 4, 11, 13, 12, 3, 7, 14, 10, 15, 6, 8, 0, 5, 9, 2, 6, 11, 13, 8, 1, 4, 10, 7, 9, 5, 0, 15, 14, 2, 3, 12
            },
            {
                13, 2, 8, 4, 6, 15, 11, 1, 10, 9, 3, 14, 5, 0, 12, 7, 1, 15, 13, 8, 10, 3, 7, 4, 12, 5, 6, 11, 0, 14, 9, 2,
                7, 11, 4, 1, 9, 12, 14, 2, 0, 6, 10, 13, 15, 3, 5, 8, 2, 1, 14, 7, 4, 10, 8, 13, 15, 12, 9, 0, 3, 5, 6, 11
            }
        };

        public static string Crypt(string salt, string password)
        {
            // Key: seven bits of each of the first eight characters, the eighth (parity) bit left zero.
            var key = new bool[64];
            // Only the first eight characters count; a shorter password leaves the remaining key
            // bits false.
            for (var i = 0; i < 8 && i < password.Length; i++)
            {
                for (var j = 0; j < 7; j++)
                {
                    // Takes bits 6 down to 0 of the character, most significant first, so key
                    // position i*8+7 is never set; for 'A' (65, binary 1000001), positions 0 and 6
                    // become true.
                    key[i * 8 + j] = ((password[i] >> (6 - j)) & 1) == 1;
                }
            }

            var subKeys = MakeSubKeys(key);

            // Expansion table (E), with entries i and i + 24 swapped for every set bit i of the 12-bit salt.
            var expansion = new int[48];
            for (var i = 0; i < 48; i++)
            {
                // i = 0 gives 31 and i = 1 gives 0, so each group of six reads R bits wrapping
                // around the 32-bit half: group 0 reads 31, 0, 1, 2, 3, 4 and group 1 starts at 3.
                expansion[i] = (4 * (i / 6) + i % 6 + 31) % 32;
            }

            var result = new StringBuilder();
            for (var i = 0; i < 2; i++)
            {
                var c = salt[i];
                result.Append(c);
                // A character missing from Alphabet gives -1, whose bits are all set, so all six
                // swaps for that position happen.
                var value = Alphabet.IndexOf(c);
                for (var j = 0; j < 6; j++)
                {
                    if (((value >> j) & 1) == 1)
                    {
                        // Bit j of the first salt character swaps entry j with entry j + 24, and
                        // the second character covers entries 6 to 11; '.' (value 0) swaps
                        // nothing.
                        var swap = expansion[6 * i + j];
                        expansion[6 * i + j] = expansion[6 * i + j + 24];
                        expansion[6 * i + j + 24] = swap;
                    }
                }
            }

            // Sixty-six entries let the eleventh output character read six bits; Encrypt writes
            // only indices 0 to 63, so bits 64 and 65 stay false and that character's two low bits
            // are always zero.
            var block = new bool[66];
            for (var round = 0; round < 25; round++)
            {
                // Encrypt overwrites block with its output, so each pass encrypts the previous
                // result rather than the zero block.
                Encrypt(block, subKeys, expansion);
            }

            for (var i = 0; i < 11; i++)
            {
                var c = 0;
                for (var j = 0; j < 6; j++)
                {
                    // Reads six bits most significant first, so bits 6i to 6i+5 form one index
                    // into Alphabet, in the range 0 to 63.
                    c = (c << 1) | (block[6 * i + j] ? 1 : 0);
                }

                result.Append(Alphabet[c]);
            }

            return result.ToString();
        }

        private static bool[][] MakeSubKeys(bool[] key)
        {
            // cd holds C and D one after the other and is kept across rounds, so each round's
            // rotation adds to the earlier ones.
            var cd = new bool[56];
            for (var i = 0; i < 56; i++)
            {
                cd[i] = key[PC1[i] - 1];
            }

            var subKeys = new bool[16][];
            for (var round = 0; round < 16; round++)
            {
                for (var s = 0; s < Shifts[round]; s++)
                {
                    // C (bits 0-27) and D (bits 28-55) each rotate left by one.
                    var c0 = cd[0];
                    var d0 = cd[28];
                    for (var i = 0; i < 27; i++)
                    {
                        cd[i] = cd[i + 1];
                        cd[i + 28] = cd[i + 29];
                    }

                    cd[27] = c0;
                    cd[55] = d0;
                }

                subKeys[round] = new bool[48];
                for (var i = 0; i < 48; i++)
                {
                    // PC2 copies 48 of the 56 rotated bits into this round's key, so later
                    // rotations do not change keys already made.
                    subKeys[round][i] = cd[PC2[i] - 1];
                }
            }

            return subKeys;
        }

        private static void Encrypt(bool[] block, bool[][] subKeys, int[] expansion)
        {
            var lr = new bool[64];
            for (var i = 0; i < 64; i++)
            {
                lr[i] = block[IP[i] - 1];
            }

            var f = new bool[32];
            var sOut = new bool[32];
            for (var round = 0; round < 16; round++)
            {
                // f(R, K): expand R, add the round key, pass six-bit groups through the S-boxes, permute with P.
                for (var box = 0; box < 8; box++)
                {
                    var six = 0;
                    for (var j = 0; j < 6; j++)
                    {
                        // Expansion entries are R positions 0 to 31, offset by 32 into lr, and
                        // each expanded bit is xored with the matching round-key bit.
                        var bit = lr[32 + expansion[6 * box + j]] ^ subKeys[round][6 * box + j];
                        six = (six << 1) | (bit ? 1 : 0);
                    }

                    // The outer two bits pick the row and the middle four pick the column: six =
                    // 33 (100001) gives row 3, column 0, so S[box, 48].
                    var row = ((six >> 4) & 2) | (six & 1);
                    var column = (six >> 1) & 15;
                    var value = S[box, row * 16 + column];
                    for (var j = 0; j < 4; j++)
                    {
                        sOut[4 * box + j] = ((value >> (3 - j)) & 1) == 1;
                    }
                }

                for (var i = 0; i < 32; i++)
                {
                    f[i] = sOut[P[i] - 1];
                }

                // L becomes R, R becomes L xor f.
                for (var i = 0; i < 32; i++)
                {
                    var left = lr[i];
                    lr[i] = lr[32 + i];
                    // left is saved first because lr[i] is overwritten before the xor needs the
                    // old L.
                    lr[32 + i] = left ^ f[i];
                }
            }

            // The halves are swapped after the last round, then the inverse of IP is applied.
            var preOutput = new bool[64];
            for (var i = 0; i < 32; i++)
            {
                preOutput[i] = lr[32 + i];
                preOutput[32 + i] = lr[i];
            }

            for (var i = 0; i < 64; i++)
            {
                // Scattering to IP[i] - 1 undoes the gather done with the same table at the start,
                // so the inverse permutation needs no second table.
                block[IP[i] - 1] = preOutput[i];
            }
        }
    }
}
