// Stand-in for the Anti-Cheat Toolkit's obscured types (not served by any registry): ObscuredPrefs
// keeps its values in PlayerPrefs under their own keys, and ObscuredInt holds an int.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        /// <summary>
        /// Plain int here; the toolkit keeps it encrypted in memory.
        /// </summary>
        private readonly int value;

        private ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }

        public static implicit operator int(ObscuredInt value) { return value.value; }

        public override string ToString() { return value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        /// <summary>
        /// Never read; the toolkit encrypts stored keys and values, while this stub writes them
        /// plainly to PlayerPrefs.
        /// </summary>
        public static string CryptoKey;

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }

        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(key, defaultValue); }

        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

        public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(key, defaultValue); }

        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(key, defaultValue); }

        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1; }

        public static void Save() { PlayerPrefs.Save(); }
    }
}
