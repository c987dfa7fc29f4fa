namespace S3ToolKit.Utils
{
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// FNV-1 hashes of resource names, as the game computes instance ids
    /// </summary>
    public static class FNV
    {
        private const ulong Basis64 = 0xCBF29CE484222325;
        private const ulong Prime64 = 0x00000100000001B3;

        /// <summary>
        /// 64-bit FNV-1 of the lower-cased name
        /// </summary>
        public static ulong FNV64(string Name)
        {
            ulong Hash = Basis64;
            foreach (byte Value in Encoding.ASCII.GetBytes(Name.ToLower(CultureInfo.InvariantCulture)))
            {
                Hash *= Prime64;
                Hash ^= Value;
            }
            return Hash;
        }
    }
}
