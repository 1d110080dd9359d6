// Replacement for the SecurePlayerPrefs plug-in: keeps each value in PlayerPrefs, encrypted with
// AES under a key made from the password, and reads it back decrypted.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs whose stored values are encrypted with a password.
/// </summary>
public static class SecurePlayerPrefs
{
    public static int GetInt(string key, string defaultValue, string password)
    {
        return int.Parse(GetString(key, defaultValue, password));
    }

    public static string GetString(string key, string defaultValue, string password)
    {
        string stored = PlayerPrefs.GetString(key, null);
        if (stored == null)
        {
            return defaultValue;
        }
        byte[] data = Convert.FromBase64String(stored);
        return Encoding.UTF8.GetString(Cipher(password).DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
    }

    public static void SetString(string key, string value, string password)
    {
        byte[] iv = RandomNumberGenerator.GetBytes(16);
        PlayerPrefs.SetString(key, Convert.ToBase64String(iv.Concat(Cipher(password).EncryptCbc(Encoding.UTF8.GetBytes(value), iv)).ToArray()));
    }

    static Aes Cipher(string password)
    {
        Aes aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
        return aes;
    }
}
