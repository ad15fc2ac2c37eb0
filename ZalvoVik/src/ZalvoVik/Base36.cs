using System;

namespace ZalvoVik
{
    internal static class Base36
    {

        public static char[] base36Chars = 
            {
                '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 
                'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z'
            };
        public static string EncodeToBase36(int value)
        {
            if (value < 0 || value > 60466175)
            {
                throw new ArgumentOutOfRangeException("value", "value is less than 0 or greater than 60466175");
            }
            string result = "";

            while (result.Length < 5)  // five Base36 digits is 36^5
            {
                result = base36Chars[value % base36Chars.Length].ToString() + result;
                value /= base36Chars.Length;
            }

            return result;
        }

        public static int DecodeToBase36(string input)
        {
            int result = 0;

            if (input == null)
            {
                throw new ArgumentNullException("input", "input string is a null reference");
            }
            if (input.Length != 5)
            {
                throw new ArgumentOutOfRangeException("input", "string length must be 5");
            };

            char[] reversedInput = input.ToCharArray();
            Array.Reverse(reversedInput);
            for (int i = 0; i < reversedInput.Length; i++)
            {
                int digitIndex = Array.IndexOf<char>(base36Chars, reversedInput[i]);
                if (digitIndex == -1)
                {
                    throw new ArgumentOutOfRangeException("input", "input doesn't consist of an upper alpha or numeric character");
                }

                result += (int)(digitIndex * Math.Pow((double)base36Chars.Length, (double)i));
            }
            return result;
        }


    }
}
