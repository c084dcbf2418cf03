/*
 * Wraps PlayerPrefs so that keys and most values are stored as encrypted strings. Every accessor
 * first runs the key through Encrypt, and numbers and bools are turned into text before
 * encrypting. Getters decrypt by applying Encrypt again to the stored text. Time values are the
 * exception: they are kept as plain binary-encoded numbers under an encrypted key. Writes stay
 * pending until Save is called.
 */
using System;

using UnityEngine;
using Velvomex.Utils;

public class DatabaseManager
{
    /// <summary>
    /// Getters reuse this same call to read values back, so the scheme depends on Utility.Encrypt
    /// with this key undoing itself when applied twice.
    /// </summary>
    private static string Encrypt(string text)
    {
        return Velvomex.Utils.Utility.Encrypt(text, GameConstants.kEncyptionStringKey);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void RemoveKey(string key)
    {
        string encryptedKey = Encrypt(key);
        PlayerPrefs.DeleteKey(encryptedKey);
    }

    #region Set Basic Data

    public static void SetInt(string key, int value)
    {
        string encryptedKey = Encrypt(key);
        string encryptedValue = Encrypt(value.ToString());
        PlayerPrefs.SetString(encryptedKey, encryptedValue);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        string encryptedKey = Encrypt(key);
        string value = PlayerPrefs.GetString(encryptedKey, string.Empty);
        // A missing key or stored empty text gives the default; stored text that does not parse as
        // an int throws FormatException.
        return string.IsNullOrEmpty(value) ? defaultValue : int.Parse(Encrypt(value));
    }

    public static void SetFloat(string key, float value)
    {
        string encryptedKey = Encrypt(key);
        string encryptedValue = Encrypt(value.ToString());
        PlayerPrefs.SetString(encryptedKey, encryptedValue);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        string encryptedKey = Encrypt(key);
        string value = PlayerPrefs.GetString(encryptedKey, string.Empty);
        return string.IsNullOrEmpty(value) ? defaultValue : float.Parse(Encrypt(value));
    }

    public static void SetDouble(string key, double value)
    {
        string encryptedKey = Encrypt(key);
        string encryptedValue = Encrypt(value.ToString());
        PlayerPrefs.SetString(encryptedKey, encryptedValue);
    }

    public static double GetDouble(string key, double defaultValue = 0)
    {
        string encryptedKey = Encrypt(key);
        string value = PlayerPrefs.GetString(encryptedKey, string.Empty);
        return string.IsNullOrEmpty(value) ? defaultValue : double.Parse(Encrypt(value));
    }

    public static void SetString(string key, string value)
    {
        string encryptedKey = Encrypt(key);
        string encryptedValue = Encrypt(value);
        PlayerPrefs.SetString(encryptedKey, encryptedValue);
    }

    public static void SetTime(string key, DateTime value)
    {
        string encryptedKey = Encrypt(key);
        // Only the key is encrypted here; the value is DateTime.ToBinary written as a plain
        // decimal long, which GetTime reads without decrypting.
        PlayerPrefs.SetString(encryptedKey, value.ToBinary().ToString());
    }

    public static DateTime GetTime(string key, DateTime defaultValue)
    {
        string encryptedKey = Encrypt(key);
        string value = PlayerPrefs.GetString(encryptedKey, string.Empty);

        // A missing key yields an empty string, and Convert.ToInt64 throwing on it, or on any
        // non-numeric text, returns the default.
        try
        {
            return DateTime.FromBinary(Convert.ToInt64(value));

        }
        catch
        {
            return defaultValue;
        }
    }

    public static string GetString(string key, string defaultValue = "")
    {
        string encryptedKey = Encrypt(key);
        // Unlike the numeric getters, a present key with an empty stored value is still decrypted
        // rather than replaced by the default.
        if (PlayerPrefs.HasKey(encryptedKey))
        {
            string value = PlayerPrefs.GetString(encryptedKey, defaultValue);
            return Encrypt(value);
        }

        return defaultValue;
    }
    #endregion

    #region Generic Setters/Getter

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        // Any stored int other than 1 reads as false, for example 2.
        return GetInt(key, (defaultValue == true) ? 1 : 0) == 1;
    }

    public static bool HasKey(string key)
    {
        string encryptedKey = Encrypt(key);
        return PlayerPrefs.HasKey(encryptedKey);
    }

    #endregion

}
