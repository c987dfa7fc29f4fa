namespace S3ToolKit.GameFiles.Package
{
    using System;
    using System.IO;
    using System.IO.Compression;

    /// <summary>
    /// One resource: its key and its bytes, stored raw (0x0000) or zlib-compressed (0x5A42)
    /// </summary>
    public class ResourceEntry
    {
        public const ushort Uncompressed = 0x0000;
        public const ushort ZLib = 0x5A42;

        private byte[] Stored;
        private readonly string PackagePath;
        private readonly long Position;
        private readonly int StoredSize;

        public TGI_Key Key { get; private set; }

        /// <summary>
        /// The compression of the bytes as stored
        /// </summary>
        public ushort CompressionValue { get; private set; }

        /// <summary>
        /// The byte count after decompression
        /// </summary>
        public uint DecompressedSize { get; private set; }

        /// <summary>
        /// A new resource from uncompressed data
        /// </summary>
        public ResourceEntry(Stream Data, TGI_Key Key)
        {
            this.Key = Key;
            ChangeStream(Data);
        }

        /// <summary>
        /// A resource of a package file, read from it when first needed
        /// </summary>
        internal ResourceEntry(string PackagePath, TGI_Key Key, long Position, int StoredSize, uint DecompressedSize, ushort CompressionValue)
        {
            this.PackagePath = PackagePath;
            this.Key = Key;
            this.Position = Position;
            this.StoredSize = StoredSize;
            this.DecompressedSize = DecompressedSize;
            this.CompressionValue = CompressionValue;
        }

        private byte[] GetStored()
        {
            if (Stored == null)
            {
                Stored = new byte[StoredSize];
                using (FileStream File = new FileStream(PackagePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    File.Position = Position;
                    ReadAll(File, Stored);
                }
            }
            return Stored;
        }

        /// <summary>
        /// The uncompressed bytes, shared: callers only read them
        /// </summary>
        internal byte[] GetData()
        {
            byte[] Data = GetStored();
            if (CompressionValue == Uncompressed)
            {
                return Data;
            }
            if (CompressionValue != ZLib)
            {
                throw new NotSupportedException(string.Format("Compression 0x{0:X4} is not supported", CompressionValue));
            }

            byte[] Output = new byte[DecompressedSize];
            using (DeflateStream Inflater = new DeflateStream(new MemoryStream(Data, 2, Data.Length - 2), CompressionMode.Decompress))
            {
                ReadAll(Inflater, Output);
            }
            return Output;
        }

        private static void ReadAll(Stream Source, byte[] Buffer)
        {
            int Count = 0;
            while (Count < Buffer.Length)
            {
                int Read = Source.Read(Buffer, Count, Buffer.Length - Count);
                if (Read == 0)
                {
                    throw new EndOfStreamException("Resource data ends early");
                }
                Count += Read;
            }
        }

        /// <summary>
        /// The bytes as stored (Compressed) or uncompressed, as a new stream at position 0
        /// </summary>
        public Stream GetStream(bool Compressed)
        {
            return new MemoryStream(Compressed ? GetStored() : GetData(), false);
        }

        /// <summary>
        /// Stores the data zlib-compressed (0x5A42) where that makes it smaller, else uncompressed
        /// </summary>
        public void Compress(ushort CompressionValue)
        {
            byte[] Data = GetData();
            Stored = Data;
            this.CompressionValue = Uncompressed;

            if (CompressionValue == ZLib)
            {
                MemoryStream Output = new MemoryStream();
                Output.WriteByte(0x78);
                Output.WriteByte(0x9C);
                using (DeflateStream Deflater = new DeflateStream(Output, CompressionMode.Compress, true))
                {
                    Deflater.Write(Data, 0, Data.Length);
                }
                uint Adler = Adler32(Data);
                Output.WriteByte((byte)(Adler >> 24));
                Output.WriteByte((byte)(Adler >> 16));
                Output.WriteByte((byte)(Adler >> 8));
                Output.WriteByte((byte)Adler);

                if (Output.Length < Data.Length)
                {
                    Stored = Output.ToArray();
                    this.CompressionValue = ZLib;
                }
            }
        }

        private static uint Adler32(byte[] Data)
        {
            uint A = 1, B = 0;
            foreach (byte Value in Data)
            {
                A = (A + Value) % 65521;
                B = (B + A) % 65521;
            }
            return (B << 16) | A;
        }

        /// <summary>
        /// Replaces the data with the stream's (uncompressed) bytes
        /// </summary>
        public void ChangeStream(Stream Data)
        {
            MemoryStream Copy = new MemoryStream();
            Data.CopyTo(Copy);
            Stored = Copy.ToArray();
            DecompressedSize = (uint)Stored.Length;
            CompressionValue = Uncompressed;
        }
    }
}
