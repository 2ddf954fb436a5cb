// Replacement for the anti-cheat library's obscured types (CodeStage.AntiCheat.ObscuredTypes):
// values kept under a random key in memory, and prefs saved to a file under
// Application.persistentDataPath. Written here from the game's calls; not the library's code.
using System;
using CodeStage.AntiCheat.Storage;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        static readonly Random keys = new Random();
        int key, hidden;

        ObscuredInt(int value)
        {
            key = keys.Next(1, int.MaxValue);
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt o) => o.hidden ^ o.key;
        public static ObscuredInt operator ++(ObscuredInt o) => (int)o + 1;
        public static ObscuredInt operator --(ObscuredInt o) => (int)o - 1;
        public override string ToString() => ((int)this).ToString();
    }

    [Serializable]
    public struct ObscuredFloat
    {
        static readonly Random keys = new Random();
        int key, hidden;

        ObscuredFloat(float value)
        {
            key = keys.Next(1, int.MaxValue);
            hidden = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat(value);
        public static implicit operator float(ObscuredFloat o) => BitConverter.Int32BitsToSingle(o.hidden ^ o.key);
        public static ObscuredFloat operator ++(ObscuredFloat o) => (float)o + 1;
        public static ObscuredFloat operator --(ObscuredFloat o) => (float)o - 1;
        public override string ToString() => ((float)this).ToString();
    }

    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) => PrefsFile.Get(key) != null;
        public static int GetInt(string key) => int.TryParse(PrefsFile.Get(key), out var v) ? v : 0;
        public static void SetInt(string key, int value) => PrefsFile.Set(key, value.ToString());
        public static float GetFloat(string key) => float.TryParse(PrefsFile.Get(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0;
        public static void SetFloat(string key, float value) => PrefsFile.Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static bool GetBool(string key) => PrefsFile.Get(key) == "True";
        public static void SetBool(string key, bool value) => PrefsFile.Set(key, value ? "True" : "False");
    }
}
