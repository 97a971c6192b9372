// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs (Anti-Cheat Toolkit, outside code no
// registry serves): a plain stand-in with no hiding. Each value is kept in UnityEngine.PlayerPrefs under
// "obs:" + key, as the plain number, so it is saved and loaded with PlayerPrefs.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string KeyPrefix = "obs:";

        public static int GetInt(string key, int defaultValue)
        {
            return UnityEngine.PlayerPrefs.GetInt(KeyPrefix + key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            UnityEngine.PlayerPrefs.SetInt(KeyPrefix + key, value);
        }
    }
}
