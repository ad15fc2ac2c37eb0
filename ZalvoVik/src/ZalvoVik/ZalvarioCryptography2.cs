using System;
using System.Collections.Generic;

namespace ZalvoVik
{
    internal class ZalvarioCryptography2 : ZalvarioCryptographyBase
    {
        private static char[] cryptoChars = 
            { 
                '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ' ', 
                'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z'  //Space inserted to get 6 bits per character
            };


        public static bool CreateRegKey(ref RegistrationRequestObject2 myRegRequestObject)
        {
            myRegRequestObject.Key = string.Empty;
            try
            {
                if (myRegRequestObject.UserCount < 0 || myRegRequestObject.UserCount > 500) myRegRequestObject.UserCount = RegistrationRequestObjectBase.UnlimitedUserCount;
                myRegRequestObject.Key = GenerateKey(myRegRequestObject);
            }
            catch
            {
                myRegRequestObject.Key = string.Empty;
                return false;
            }

            return (!string.IsNullOrEmpty(myRegRequestObject.Key));
        }


        internal static byte[] GetBytesFromString(string value)
        {
            List<int> charIndexes = new List<int>();
            byte[] result = new byte[4];

            foreach (char c in value)
            {
                int charIndex = FindIndex(c);
                if (charIndex != -1)
                {
                    charIndexes.Add(charIndex);
                }
                else
                {
                    throw new ArgumentException("Invalid character found: " + value);
                }
            }

            result[0] = (byte)((Convert.ToByte(charIndexes[0]) << 2) | (Convert.ToByte(charIndexes[1]) >> 4));
            result[1] = (byte)((Convert.ToByte(charIndexes[1]) << 4) | (Convert.ToByte(charIndexes[2]) >> 2));
            result[2] = (byte)((Convert.ToByte(charIndexes[2]) << 6) | (Convert.ToByte(charIndexes[3])));
            result[3] = (byte)(Convert.ToByte(charIndexes[4]) << 2);
            return result;
            
        }

        private static int FindIndex(char value)
        {
            for (int i = 0; i < cryptoChars.Length; i++)
            {
                if (cryptoChars[i] == value)
                {
                    return i;
                }
            }

            return -1;
        }

        internal static string GetStringFromBytes(byte[] value)
        {
            int[] charIndexes = new int[5];
            string result = string.Empty;
            charIndexes[0] = Convert.ToInt32(value[0] >> 2);
            charIndexes[1] = Convert.ToInt32(((value[0] << 4) & 0x030) | (value[1] >> 4));
            charIndexes[2] = Convert.ToInt32(((value[1] << 2) & 0x03C) | (value[2] >> 6));
            charIndexes[3] = Convert.ToInt32(value[2] & 0x3F);
            charIndexes[4] = Convert.ToInt32(value[3] >> 2);
                        
            foreach (int i in charIndexes)
            {
                try
                {
                    result += cryptoChars[i].ToString();
                }
                catch
                {
                    throw new ArgumentException("Invalid character found: " + value);
                }
            }
            return result;
        }

        internal static string GenerateKey(RegistrationRequestObject2 myRegObject)
        {

            //Data is assembled this way to enable easy decoding of fields
            // based on patterns established by 'UserCount' and 'ver' fields

            short CSiteID = (short)myRegObject.RegSiteNameChkDigit;
            string TCompName = myRegObject.RegisteredSiteName;
            char[] TCharCompName = TCompName.ToCharArray(0, TCompName.Length < 8 ? TCompName.Length : 8);
            string ResultString = string.Empty;
            byte[] TByteProdID = GetBytesFromString(myRegObject.ProductId);
            byte[] TByteChkSum = BitConverter.GetBytes(CSiteID);
            byte[] TByteUserCount = BitConverter.GetBytes(myRegObject.UserCount);
            byte[] TByteVersion = BitConverter.GetBytes(myRegObject.Version);
            byte[] TByteRelease = BitConverter.GetBytes(myRegObject.Release);
            byte[] TBytesCompName = new byte[8];
            int TOtherDate;
            byte[] TByteOtherDate;
            byte[] TConvert28To32 = new byte[4];
            try
            {
                for (int i = 0; i < TCharCompName.Length; i++)
                {
                    TBytesCompName[i] = Convert.ToByte(TCharCompName[i]);
                }
            }
            catch
            {
                throw new ArgumentException("Non-Unicode character found: " + TCharCompName[0].ToString());
            }
            TOtherDate = Convert.ToInt32(myRegObject.ExpirationDate.ToString("MMddyy", ZalvoVikoducts.appCulture), ZalvoVikoducts.appCulture);
            TByteOtherDate = BitConverter.GetBytes(TOtherDate);

            TConvert28To32[0] = Convert.ToByte((TByteVersion[1] & 0x20) >> 5);
            TConvert28To32[1] = TBytesCompName[0];
            TConvert28To32[2] = TByteProdID[1];
            TConvert28To32[3] = Convert.ToByte(TByteChkSum[1] << 1);
            ResultString = Base36.EncodeToBase36((TConvert28To32[0] << 24) | (TConvert28To32[1] << 16) | (TConvert28To32[2] << 8) | (TConvert28To32[3]));

            TConvert28To32[0] = Convert.ToByte((TByteVersion[1] & 0x10) >> 4);
            TConvert28To32[1] = TBytesCompName[7];
            TConvert28To32[2] = Convert.ToByte(TByteRelease[0]);
            TConvert28To32[3] = TBytesCompName[3];
            ResultString += Base36.EncodeToBase36((TConvert28To32[0] << 24) | (TConvert28To32[1] << 16) | (TConvert28To32[2] << 8) | (TConvert28To32[3]));

            TConvert28To32[0] = Convert.ToByte((TByteVersion[1] & 0x08) >> 3);
            TConvert28To32[1] = TBytesCompName[1];
            TConvert28To32[2] = TByteOtherDate[1];
            TConvert28To32[3] = Convert.ToByte((myRegObject.PlatformId << 1) + TByteUserCount[1]);
            ResultString += Base36.EncodeToBase36((TConvert28To32[0] << 24) | (TConvert28To32[1] << 16) | (TConvert28To32[2] << 8) | (TConvert28To32[3]));

            TConvert28To32[0] = Convert.ToByte((TByteVersion[1] & 0x04) >> 2);
            TConvert28To32[1] = TBytesCompName[6];
            TConvert28To32[2] = TByteUserCount[0];
            TConvert28To32[3] = TByteVersion[0];
            ResultString += Base36.EncodeToBase36((TConvert28To32[0] << 24) | (TConvert28To32[1] << 16) | (TConvert28To32[2] << 8) | (TConvert28To32[3]));

            TConvert28To32[0] = Convert.ToByte((TByteVersion[1] & 0x02) >> 1);
            TConvert28To32[1] = TBytesCompName[2];
            TConvert28To32[2] = TByteOtherDate[0];
            TConvert28To32[3] = TBytesCompName[4];
            ResultString += Base36.EncodeToBase36((TConvert28To32[0] << 24) | (TConvert28To32[1] << 16) | (TConvert28To32[2] << 8) | (TConvert28To32[3]));

            TConvert28To32[0] = Convert.ToByte((TByteVersion[1] & 0x01));
            TConvert28To32[1] = TBytesCompName[5];
            TConvert28To32[2] = TByteProdID[0];
            TConvert28To32[3] = TByteChkSum[0];
            ResultString += Base36.EncodeToBase36((TConvert28To32[0] << 24) | (TConvert28To32[1] << 16) | (TConvert28To32[2] << 8) | (TConvert28To32[3]));


            TConvert28To32[0] = (TByteRelease[2]);
            TConvert28To32[1] = (TByteProdID[2]);
            TConvert28To32[2] = (TByteRelease[1]);
            TConvert28To32[3] = Convert.ToByte(TByteProdID[3] | TByteOtherDate[2]);
            ResultString += Base36.EncodeToBase36((TConvert28To32[0] << 24) | (TConvert28To32[1] << 16) | (TConvert28To32[2] << 8) | (TConvert28To32[3]));

            return ScrambleWord(ResultString, GenerateScrambleKey(ResultString));
        }

        private static string GenerateScrambleKey(string word)
        {
            int temp = 0;
            string result = string.Empty;

            if (word != null && word.Length > 0)
            {
                char[] chars = word.Substring(0, word.Length > 7 ? 7 : word.Length).ToCharArray();

                for (int i = 0; i < chars.Length; i++)
                {
                    temp += Array.IndexOf<char>(Base36.base36Chars, chars[i]);
                }
                result += Base36.base36Chars[temp % 36].ToString();

                if (word.Length > 7)
                {
                    result += GenerateScrambleKey(word.Substring(7, word.Length - 7));
                }

            }
            return result;
        }


        public static bool ParseKey(ref RegistrationRequestObject2 myRegRequestObject, out int regSiteNameCheckDigit)
        {
            bool Success = false;
            regSiteNameCheckDigit = 0;

            #region Initialize byte arrays and strings used for temporary storage
            string TByteCompNameStr = string.Empty;
            #endregion
            string MyKeyWithoutScramble = DescrambleWord(myRegRequestObject.Key);

            try
            {
                //Confirm the key is alphanumeric and that the key has a valid length before proceeding
                if (!ZalvarioCryptographyBase.objAlphaNumericPattern.IsMatch(MyKeyWithoutScramble)
                   && MyKeyWithoutScramble.Length == 7 * 5)
                {
                    #region Initialize byte arrays and strings used for temporary storage
                    byte ChkSumByte = 0;
                    byte[] ProdIDByte = new byte[4];
                    byte[] ChkSumBytes = new byte[2];
                    byte[] TByteCompName = new byte[8];
                    byte[] ExpirationByte = new byte[4];
                    byte[] TempUserCountByte = new byte[2];
                    byte[] TempVersionByte = new byte[2];
                    byte[] TByteRelease = new byte[3];
                    #endregion

                    int[] regKeyInteger = new int[MyKeyWithoutScramble.Length / 5];
                    for (int i = 0; i < regKeyInteger.Length; i++)
                    {
                        regKeyInteger[i] = Base36.DecodeToBase36(MyKeyWithoutScramble.Substring(i * 5, 5));
                    }

                    #region Disassemble the Key into its component parts
                    int versionXOR = 0;
                    byte[] tempByte = new byte[4];
                    tempByte = BitConverter.GetBytes(regKeyInteger[0]);
                    Array.Reverse(tempByte);
                    versionXOR += tempByte[0] & 0x01;
                    TByteCompName[0] = tempByte[1];
                    ProdIDByte[1] = tempByte[2];
                    ProdIDByte[2] = Convert.ToByte(tempByte[3] & 0x01);
                    ChkSumBytes[1] = Convert.ToByte(tempByte[3] >> 1);

                    tempByte = BitConverter.GetBytes(regKeyInteger[1]);
                    Array.Reverse(tempByte);
                    versionXOR = (versionXOR << 1) + (tempByte[0] & 0x01);
                    TByteCompName[7] = tempByte[1];
                    TByteRelease[0] = tempByte[2];
                    TByteCompName[3] = tempByte[3];

                    tempByte = BitConverter.GetBytes(regKeyInteger[2]);
                    Array.Reverse(tempByte);
                    versionXOR = (versionXOR << 1) + (tempByte[0] & 0x01);
                    TByteCompName[1] = tempByte[1];
                    ExpirationByte[1] = tempByte[2];
                    TempUserCountByte[1] = Convert.ToByte(tempByte[3] & 0x01);
                    myRegRequestObject.PlatformId = tempByte[3] >> 1;

                    tempByte = BitConverter.GetBytes(regKeyInteger[3]);
                    Array.Reverse(tempByte);
                    versionXOR = (versionXOR << 1) + (tempByte[0] & 0x01);
                    TByteCompName[6] = tempByte[1];
                    TempUserCountByte[0] = tempByte[2];
                    TempVersionByte[0] = tempByte[3];

                    tempByte = BitConverter.GetBytes(regKeyInteger[4]);
                    Array.Reverse(tempByte);
                    versionXOR = (versionXOR << 1) + (tempByte[0] & 0x01);
                    TByteCompName[2] = tempByte[1];
                    ExpirationByte[0] = tempByte[2];
                    TByteCompName[4] = tempByte[3];

                    tempByte = BitConverter.GetBytes(regKeyInteger[5]);
                    Array.Reverse(tempByte);
                    versionXOR = (versionXOR << 1) + (tempByte[0] & 0x01);
                    TByteCompName[5] = tempByte[1];
                    ProdIDByte[0] = tempByte[2];
                    ChkSumBytes[0] = tempByte[3];


                    tempByte = BitConverter.GetBytes(regKeyInteger[6]);
                    Array.Reverse(tempByte);
                    TByteRelease[2] = tempByte[0];
                    ProdIDByte[2] = tempByte[1];
                    TByteRelease[1] = tempByte[2];
                    ProdIDByte[3] = Convert.ToByte(tempByte[3] ^ 0x01);
                    ExpirationByte[2] = Convert.ToByte(tempByte[3] & 0x01);

                    #endregion
                    foreach (byte TCompByte in TByteCompName)
                    {
                        char tempChar = Convert.ToChar(TCompByte);
                        if (!char.IsControl(tempChar)) TByteCompNameStr += tempChar.ToString();
                        else if (tempChar != '\0') return false;
                    }

                    TempVersionByte[1] = Convert.ToByte(versionXOR);

                    myRegRequestObject.RegisteredSiteName = TByteCompNameStr;
                    regSiteNameCheckDigit = (ChkSumByte << 24) | (ChkSumByte << 16) | (ChkSumBytes[1] << 8) | (ChkSumBytes[0]);
                    myRegRequestObject.ProductId = GetStringFromBytes(ProdIDByte);
                    myRegRequestObject.Version = (TempVersionByte[1] << 8) | (TempVersionByte[0]);
                    myRegRequestObject.UserCount = (TempUserCountByte[1] << 8) | (TempUserCountByte[0]);
                    myRegRequestObject.Release = (TByteRelease[2] << 16) | (TByteRelease[1] << 8) | (TByteRelease[0]);
                    int TOtherDate = ((ChkSumByte << 24) | ((ExpirationByte[2]) << 16) | ((ExpirationByte[1]) << 8) | (ExpirationByte[0]));
                    if (TOtherDate > 0)
                    {
                        int month = (TOtherDate / 10000);
                        int day = (((TOtherDate % 10000)) / 100);
                        int year = (((DateTime.Now.Year / 100) * 100) + (TOtherDate % 100));

                        try
                        {
                            myRegRequestObject.ExpirationDate = new DateTime(year, month, day);
                        }
                        catch
                        {
                            myRegRequestObject.ExpirationDate = new DateTime(1, 1, 1);
                        }
                    }
                    else
                    {
                        myRegRequestObject.ExpirationDate = new DateTime(1, 1, 1);
                    }
                    Success = true;
                }
            }
            catch
            {
                return false;
            }

            return Success;
        }

    }
}
