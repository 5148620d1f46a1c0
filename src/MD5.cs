/*
 * Returns the MD5 of a string's UTF-8 bytes as 32 lowercase hex characters.
 */
using System;
using System.Text;

public static class MD5
{
    public static string MD5Sum(string strToEncrypt)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(strToEncrypt);
        return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(bytes));
    }
}
