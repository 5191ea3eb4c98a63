namespace BrickManager.Configuration
{
    public static class SettingConstants
    {
        /// <summary>
        /// The full set number as the catalogue knows it, e.g. "10220" and "1" give "10220-1".
        /// </summary>
        public static string GetSetNumber(string number, string version)
        {
            return $"{number}-{version}";
        }
    }
}
