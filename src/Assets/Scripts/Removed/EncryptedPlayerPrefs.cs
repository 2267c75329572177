/*
 * Stores ints, floats and strings in Unity PlayerPrefs under hashed entry names, with each value
 * held as DES-encrypted, Base64 text. Every setter turns the caller's key into a 32-character hex
 * name with HashKey or HashKeyAlt, and turns the value into text with one of the Encrypt variants.
 * Every getter first checks that the hashed name exists, then decrypts and parses the value, and
 * returns a caller-given default on any failure. The hash variants compute identical results, as
 * do the cipher variants, so any setter pairs with any getter for the matching value type. Writes
 * stay in memory until one of the Save wrappers runs or Unity saves on quit.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Globalization;
using UnityEngine;

public class EncryptedPlayerPrefs
{
    /// <summary>
    /// Appended to every key before hashing, so changing it makes every previously stored name
    /// unreachable.
    /// </summary>
    private static string Salt = "YOUR_SALT_HERE";
    /// <summary>
    /// Shared by every encryptor and decryptor below; changing it leaves earlier saved values
    /// undecryptable, and the getters then return their fallback.
    /// </summary>
    private static byte[] DesKey = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };    // Assumes length of the key is 8. 
    /// <summary>
    /// DES in its default CBC mode starts from this IV; like the key, it must match between write
    /// and read.
    /// </summary>
    private static byte[] DesIv = new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 };     // Assumes length of the Iv key is 8. 

    /// <summary>
    /// Converts the text to UTF-16 bytes (UTF8Encoding.Unicode resolves to Encoding.Unicode),
    /// DES-encrypts them with the default PKCS7 padding to whole 8-byte blocks, and Base64-encodes
    /// the result. For "42", the 4 bytes pad to one 8-byte block, giving 12 Base64 characters.
    /// </summary>
    private static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.Unicode.GetBytes(toEncrypt);
        ICryptoTransform cTransform = DES.Create().CreateEncryptor(DesKey, DesIv);
        byte[] resultArray = cTransform.TransformFinalBlock(keyArray, 0, keyArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// Writes all pending PlayerPrefs changes to storage; FlushPrefs and CommitPrefs have the same
    /// effect.
    /// </summary>
    public static void FlushPlayerPrefs()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the empty string both when the name is absent and when its value cannot be
    /// decrypted, so a caller cannot tell either case from a stored empty string.
    /// </summary>
    public static string GetEncryptedString(string key)
    {
        return GetEncryptedStringOrDefault(key, string.Empty);
    }

    /// <summary>
    /// Same steps and key as Encrypt, so its output decrypts with Decrypt or DecryptAlt.
    /// </summary>
    private static string EncryptOffset1(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.Unicode.GetBytes(toEncrypt);
        ICryptoTransform cTransform = DES.Create().CreateEncryptor(DesKey, DesIv);
        byte[] resultArray = cTransform.TransformFinalBlock(keyArray, 0, keyArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// Overwrites any value already stored under the same hashed name, whichever setter wrote it.
    /// </summary>
    public static void SetEncryptedStringOffset1(string key, string value)
    {
        PlayerPrefs.SetString(HashKey(key), EncryptOffset1(value));
    }

    /// <summary>
    /// Stores the int as its decimal text, which GetEncryptedIntWithDefault reads back through
    /// int.Parse.
    /// </summary>
    public static void SetEncryptedIntValue(string key, int value)
    {
        PlayerPrefs.SetString(HashKey(key), Encrypt(value.ToString()));
    }

    public static void SetEncryptedStringValue(string key, string value)
    {
        PlayerPrefs.SetString(HashKey(key), Encrypt(value));
    }

    /// <summary>
    /// Returns fallback when the hashed name is absent, or when Base64 decoding, decryption or
    /// parsing throws; the bare catch covers all three. A value saved by SetEncryptedFloat as "3.5"
    /// fails int.Parse and yields fallback.
    /// </summary>
    public static int GetEncryptedIntWithDefault(string key, int fallback)
    {
        if (!HasEncryptedKey(key))
            return fallback;
        try
        {
            var decrypted = Decrypt(PlayerPrefs.GetString(HashKey(key)));
            return int.Parse(decrypted);
        }
        catch
        {
            return fallback;
        }
    }

    /// <summary>
    /// Missing or unreadable values read as 1.
    /// </summary>
    public static int GetEncryptedIntDefaultOne(string key)
    {
        return GetEncryptedIntWithDefault(key, 1);
    }

    /// <summary>
    /// Removes only the one hashed entry; RemoveEncryptedKey does the same.
    /// </summary>
    public static void DeleteEncryptedKey(string key)
    {
        PlayerPrefs.DeleteKey(HashKey(key));
    }

    /// <summary>
    /// HashKeyAlt yields the same name as HashKey, so this returns the same answer as
    /// HasEncryptedKey.
    /// </summary>
    public static bool HasHashedKey(string key)
    {
        return PlayerPrefs.HasKey(HashKeyAlt(key));
    }

    /// <summary>
    /// Clears every PlayerPrefs entry, including ones this class did not write; ClearAllPrefs,
    /// ResetPrefs and DeleteAllStoredPrefsAlt do the same.
    /// </summary>
    public static void DeleteAllStoredPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    private static string EncryptOffset1Alt(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.Unicode.GetBytes(toEncrypt);
        ICryptoTransform cTransform = DES.Create().CreateEncryptor(DesKey, DesIv);
        byte[] resultArray = cTransform.TransformFinalBlock(keyArray, 0, keyArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// There is no parsing step, so only a missing name, bad Base64 or a failed decryption returns
    /// fallback.
    /// </summary>
    public static string GetDecryptedString(string key, string fallback)
    {
        if (!HasEncryptedKey(key))
            return fallback;
        try
        {
            var str = DecryptAlt(PlayerPrefs.GetString(HashKey(key)));
            return str;
        }
        catch
        {
            return fallback;
        }
    }

    /// <summary>
    /// Hashes key, Salt and the device identifier as UTF-8 with MD5, then writes the 16 bytes as
    /// lowercase hex. Because the device identifier is included, the same key maps to a different
    /// name on another device.
    /// </summary>
    private static string HashKeyAlt(string key)
    {
        byte[] hash = new MD5CryptoServiceProvider().ComputeHash(new UTF8Encoding().GetBytes(key + Salt + SystemInfo.deviceUniqueIdentifier));
        string hex = string.Empty;
        for (int i = 0; i < hash.Length; ++i)
            hex += Convert.ToString(hash[i], 16).PadLeft(2, '0');
        return hex.PadLeft(32, '0');
    }

    /// <summary>
    /// Parses with the invariant culture, matching SetEncryptedFloat, so "3.5" reads as 3.5
    /// whatever the device's decimal separator.
    /// </summary>
    public static float GetEncryptedFloatWithDefault(string key, float fallback)
    {
        if (!HasEncryptedKey(key))
            return fallback;
        try
        {
            var decrypted = Decrypt(PlayerPrefs.GetString(HashKey(key)));
            return float.Parse(decrypted, CultureInfo.InvariantCulture.NumberFormat);
        }
        catch
        {
            return fallback;
        }
    }

    /// <summary>
    /// The existence check goes through HashKeyAlt and the read through HashKey; both produce the
    /// same name, so the check and the read refer to one entry.
    /// </summary>
    public static float GetHashedEncryptedFloat(string key, float fallback)
    {
        if (!HasHashedKey(key))
            return fallback;
        try
        {
            var decrypted = DecryptAlt(PlayerPrefs.GetString(HashKey(key)));
            return float.Parse(decrypted, CultureInfo.InvariantCulture.NumberFormat);
        }
        catch
        {
            return fallback;
        }
    }

    public static void ClearAllPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public static string GetHashedDecryptedString(string key, string fallback)
    {
        if (!HasHashedKey(key))
            return fallback;
        try
        {
            var str = DecryptAlt(PlayerPrefs.GetString(HashKeyAlt(key)));
            return str;
        }
        catch
        {
            return fallback;
        }
    }

    /// <summary>
    /// Backs GetEncryptedString and GetEncryptedStringOrEmpty, which both pass the empty string as
    /// fallback.
    /// </summary>
    public static string GetEncryptedStringOrDefault(string key, string fallback)
    {
        if (!HasEncryptedKey(key))
            return fallback;
        try
        {
            var str = Decrypt(PlayerPrefs.GetString(HashKey(key)));
            return str;
        }
        catch
        {
            return fallback;
        }
    }

    /// <summary>
    /// True whenever the hashed name exists, even if its value would fail to decrypt.
    /// </summary>
    public static bool HasEncryptedKey(string key)
    {
        return PlayerPrefs.HasKey(HashKey(key));
    }

    public static string GetEncryptedStringOrEmpty(string key)
    {
        return GetEncryptedStringOrDefault(key, string.Empty);
    }

    /// <summary>
    /// Reverses Encrypt: Base64 to bytes, DES decryption that strips the padding, then UTF-16
    /// decoding. Malformed Base64 or bad padding throws, and the callers' catch blocks turn that
    /// into their fallback.
    /// </summary>
    private static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = Convert.FromBase64String(toDecrypt);
        ICryptoTransform cTransform = DES.Create().CreateDecryptor(DesKey, DesIv);
        byte[] resultArray = cTransform.TransformFinalBlock(keyArray, 0, keyArray.Length);
        return UTF8Encoding.Unicode.GetString(resultArray);
    }

    public static int GetEncryptedIntZero(string key)
    {
        return GetEncryptedIntWithDefault(key, 0);
    }

    private static string EncryptOffset1Hashed(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.Unicode.GetBytes(toEncrypt);
        ICryptoTransform cTransform = DES.Create().CreateEncryptor(DesKey, DesIv);
        byte[] resultArray = cTransform.TransformFinalBlock(keyArray, 0, keyArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static float GetEncryptedFloatPlain(string key, float fallback)
    {
        if (!HasEncryptedKey(key))
            return fallback;
        try
        {
            var decrypted = Decrypt(PlayerPrefs.GetString(HashKey(key)));
            return float.Parse(decrypted, CultureInfo.InvariantCulture.NumberFormat);
        }
        catch
        {
            return fallback;
        }
    }

    /// <summary>
    /// Missing or unreadable values read as 1654.
    /// </summary>
    public static float GetEncryptedFloatDefault(string key)
    {
        return GetEncryptedFloatWithDefault(key, 1654f);
    }

    private static string DecryptAlt(string toDecrypt)
    {
        byte[] keyArray = Convert.FromBase64String(toDecrypt);
        ICryptoTransform cTransform = DES.Create().CreateDecryptor(DesKey, DesIv);
        byte[] resultArray = cTransform.TransformFinalBlock(keyArray, 0, keyArray.Length);
        return UTF8Encoding.Unicode.GetString(resultArray);
    }

    /// <summary>
    /// Goes through GetEncryptedFloatPlain, which behaves the same as GetEncryptedFloatWithDefault.
    /// </summary>
    public static float GetEncryptedFloatZero(string key)
    {
        return GetEncryptedFloatPlain(key, 0.0f);
    }

    public static float GetHashedFloatValue(string key, float fallback)
    {
        if (!HasHashedKey(key))
            return fallback;
        try
        {
            var decrypted = DecryptAlt(PlayerPrefs.GetString(HashKeyAlt(key)));
            return float.Parse(decrypted, CultureInfo.InvariantCulture.NumberFormat);
        }
        catch
        {
            return fallback;
        }
    }

    /// <summary>
    /// Same storage as SetEncryptedStringOffset1, so any of the string getters reads it back.
    /// </summary>
    public static void SetHashedString(string key, string value)
    {
        PlayerPrefs.SetString(HashKey(key), EncryptOffset1(value));
    }

    public static void ResetPrefs()
    {
        PlayerPrefs.DeleteAll();
    }

    public static string GetHashedString(string key)
    {
        return GetHashedDecryptedString(key, string.Empty);
    }

    public static void FlushPrefs()
    {
        PlayerPrefs.Save();
    }

    private static string EncryptAlt(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.Unicode.GetBytes(toEncrypt);
        ICryptoTransform cTransform = DES.Create().CreateEncryptor(DesKey, DesIv);
        byte[] resultArray = cTransform.TransformFinalBlock(keyArray, 0, keyArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static void SetEncryptedIntAlt(string key, int value)
    {
        PlayerPrefs.SetString(HashKey(key), EncryptOffset1Second(value.ToString()));
    }

    /// <summary>
    /// Missing or unreadable values read as 1347.
    /// </summary>
    public static float GetFloatWithDefault1347(string key)
    {
        return GetEncryptedFloatPlain(key, 1347f);
    }

    public static void RemoveEncryptedKey(string key)
    {
        PlayerPrefs.DeleteKey(HashKey(key));
    }

    public static void SetEncryptedIntValueAlt(string key, int value)
    {
        PlayerPrefs.SetString(HashKey(key), Encrypt(value.ToString()));
    }

    public static void CommitPrefs()
    {
        PlayerPrefs.Save();
    }

    private static string EncryptOffset1Second(string toEncrypt)
    {
        byte[] keyArray = UTF8Encoding.Unicode.GetBytes(toEncrypt);
        ICryptoTransform cTransform = DES.Create().CreateEncryptor(DesKey, DesIv);
        byte[] resultArray = cTransform.TransformFinalBlock(keyArray, 0, keyArray.Length);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary>
    /// Writes under HashKeyAlt, which gives the same name as HashKey, so GetEncryptedIntWithDefault
    /// reads this value.
    /// </summary>
    public static void SetHashedEncryptedInt(string key, int value)
    {
        PlayerPrefs.SetString(HashKeyAlt(key), EncryptOffset1Hashed(value.ToString()));
    }

    public static void SetEncryptedIntOffset1(string key, int value)
    {
        PlayerPrefs.SetString(HashKey(key), EncryptOffset1Alt(value.ToString()));
    }

    public static void SetEncryptedIntOffset1Alt(string key, int value)
    {
        PlayerPrefs.SetString(HashKey(key), EncryptOffset1Alt(value.ToString()));
    }

    /// <summary>
    /// Identical to HashKeyAlt; the name depends on Salt and SystemInfo.deviceUniqueIdentifier, so
    /// both must stay fixed for stored entries to be found.
    /// </summary>
    private static string HashKey(string key)
    {
        byte[] hash = new MD5CryptoServiceProvider().ComputeHash(new UTF8Encoding().GetBytes(key + Salt + SystemInfo.deviceUniqueIdentifier));
        string hex = string.Empty;
        for (int i = 0; i < hash.Length; ++i)
            hex += Convert.ToString(hash[i], 16).PadLeft(2, '0');
        return hex.PadLeft(32, '0');
    }

    public static void DeleteAllStoredPrefsAlt()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void SetHashedEncryptedIntOffset0(string key, int value)
    {
        PlayerPrefs.SetString(HashKeyAlt(key), EncryptAlt(value.ToString()));
    }

    /// <summary>
    /// Formats with the invariant culture, so 3.5f is stored as "3.5"; the float getters parse with
    /// the same culture.
    /// </summary>
    public static void SetEncryptedFloat(string key, float value)
    {
        PlayerPrefs.SetString(HashKey(key), Encrypt(value.ToString(CultureInfo.InvariantCulture)));
    }
}
