/*
 * A value type that names a resource by type, group and instance. Shareable is carried along but
 * ignored by equality and hashing, so keys that differ only in Shareable count as one key in
 * LibraryIndex's dictionary.
 */
namespace S3ToolKit.GameFiles.Package
{
    /// <summary>
    /// A resource key: type, group and instance
    /// </summary>
    public struct TGI_Key
    {
        public static readonly TGI_Key Invalid = new TGI_Key(0, 0, 0, false);

        public uint Type { get; private set; }
        public uint Group { get; private set; }
        public ulong Instance { get; private set; }
        public bool Shareable { get; private set; }

        public TGI_Key(uint Type, uint Group, ulong Instance, bool Shareable)
            : this()
        {
            this.Type = Type;
            this.Group = Group;
            this.Instance = Instance;
            this.Shareable = Shareable;
        }

        public static bool operator ==(TGI_Key Left, TGI_Key Right)
        {
            return Left.Type == Right.Type && Left.Group == Right.Group && Left.Instance == Right.Instance;
        }

        public static bool operator !=(TGI_Key Left, TGI_Key Right)
        {
            return !(Left == Right);
        }

        public override bool Equals(object obj)
        {
            return obj is TGI_Key && this == (TGI_Key)obj;
        }

        public override int GetHashCode()
        {
            // The multiplications bind before the XORs, so the Group and Instance hashes are
            // scaled by 31 and 17 before they are mixed.
            return Type.GetHashCode() ^ Group.GetHashCode() * 31 ^ Instance.GetHashCode() * 17;
        }
    }
}
