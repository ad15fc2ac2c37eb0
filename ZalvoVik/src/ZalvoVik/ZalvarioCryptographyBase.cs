using System;
using System.Text.RegularExpressions;

namespace ZalvoVik
{
    internal class ZalvarioCryptographyBase
    {
        protected static Regex objAlphaNumericPattern = new Regex("[^A-Z0-9]");
        private static char[][] rotor =
            {
                "QIKYFCBZNALJG5T140SEPM6WV832X9RUH7DO".ToCharArray(),
                "1P3Q5HIL4XY98FV62EKMNDZ0OCJBAUG7WTSR".ToCharArray(),
                "AHQBLJR4EWUY0NV7FXZ12G9O83TID6MPSKC5".ToCharArray(),
                "8RPVQ0F6LTXM2C5SBO1W7ZDI3H4NKGJYEA9U".ToCharArray(),
                "ATO1FGHVBLC85N97RW4SZ6XJKQ3DME0IPUY2".ToCharArray(),
                "HD10JX96Y8734PAWTIEKLOCNMVBQRZG2F5SU".ToCharArray()
            };


        internal static string ScrambleWord(string word, string scrambleKey)
        {
            char[] TCharScrambleKey = scrambleKey.ToCharArray();
            string result = "";
            int[] TInt = new int[5];

            for (int i = 0; i < (TCharScrambleKey.Length > 5 ? 5 : TCharScrambleKey.Length); i++)
            {
                TInt[i] = Array.IndexOf<char>(rotor[i], TCharScrambleKey[i]);
            }

            for (int i = 0; i <= word.Length - 1; i++)
            {
                char temp = Convert.ToChar(word.Substring(i, 1), ZalvoVikoducts.appCulture);
                for (int j = 0; j < 5; j++)
                {
                    temp = FindRotorCharacter(temp, TInt[j], rotor[j]);
                }
                result += temp.ToString();
            }

            return (result + scrambleKey);
        }

        private static char FindRotorCharacter(char myChar, int offset, char[] myRotor)
        {
            int myCharPos = Array.IndexOf<char>(Base36.base36Chars, myChar);
            myCharPos = (myCharPos + offset) % 36;
            char result = myRotor[myCharPos];
            return result;
        }

        private static char ReverseFindRotorCharacter(char myChar, int offset, char[] myRotor)
        {
            int myCharPos = Array.IndexOf<char>(myRotor, myChar);
            myCharPos = (offset <= myCharPos ? myCharPos - offset : myCharPos + 36 - offset);
            char result = Base36.base36Chars[myCharPos];
            return result;
        }

        internal static string DescrambleWord(string word)
        {

            char[] TChar = word.Substring(word.Length - 5, 5).ToCharArray();
            int[] TInt = new int[5];

            for (int i = 0; i < (TChar.Length > 5 ? 5 : TChar.Length); i++)
            {
                TInt[i] = Array.IndexOf<char>(rotor[i], TChar[i]);
            }
            string result = "";


            for (int i = 0; i <= word.Length - 5 - 1; i++)
            {
                char temp = Convert.ToChar(word.Substring(i, 1), ZalvoVikoducts.appCulture);
                for (int j = 4; j > -1; j--)
                {
                    temp = ReverseFindRotorCharacter(temp, TInt[j], rotor[j]);
                }
                result += temp.ToString();
            }

            return result;

        }
    }
}
