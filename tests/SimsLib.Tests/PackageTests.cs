namespace SimsLib.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using S3ToolKit.GameFiles.Library;
    using S3ToolKit.GameFiles.Package;
    using S3ToolKit.GameFiles.ResourceCFG;
    using Xunit;

    public class PackageTests : IDisposable
    {
        private readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PackageTests()
        {
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        internal static byte[] Bytes(Stream Data)
        {
            MemoryStream Copy = new MemoryStream();
            Data.CopyTo(Copy);
            return Copy.ToArray();
        }

        private static readonly TGI_Key SharedKey = new TGI_Key(0x034AEECB, 0, 0x8000000000000001, true);

        private string WritePackage(string Name, params ResourceEntry[] Entries)
        {
            string FileName = Path.Combine(Folder, Name);
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            DBPFPackageBuilder Builder = new DBPFPackageBuilder(FileName, false);
            foreach (ResourceEntry Entry in Entries)
            {
                Builder.AddResource(Entry);
            }
            Builder.Close();
            return FileName;
        }

        private static ResourceEntry Entry(TGI_Key Key, byte[] Data, ushort Compression)
        {
            ResourceEntry Result = new ResourceEntry(new MemoryStream(Data), Key);
            Result.Compress(Compression);
            return Result;
        }

        [Fact]
        public void BuiltPackageReadsBackRawAndZlibEntries()
        {
            byte[] Small = { 1, 2, 3, 4 };
            byte[] Large = Enumerable.Range(0, 4000).Select(i => (byte)(i % 7)).ToArray();
            TGI_Key OtherKey = new TGI_Key(0x3453CF95, 0x80000000, 0x1234567890ABCDEF, true);
            string FileName = WritePackage("out.package", Entry(SharedKey, Small, 0x5A42), Entry(OtherKey, Large, 0x5A42));

            DBPFPackage Package = new DBPFPackage(FileName);

            Assert.Equal(new[] { SharedKey, OtherKey }, Package.Entries.Select(i => i.Key));
            // Zlib that does not make the data smaller is stored raw
            Assert.Equal(0x0000, Package.Entries[0].CompressionValue);
            Assert.Equal(Small, Bytes(Package.Entries[0].GetStream(false)));
            Assert.Equal(0x5A42, Package.Entries[1].CompressionValue);
            Assert.Equal(Large, Bytes(Package.Entries[1].GetStream(false)));
            Assert.Equal(0x78, Bytes(Package.Entries[1].GetStream(true))[0]);
        }

        [Fact]
        public void DeletedRecordsAreSkipped()
        {
            string FileName = WritePackage("out.package", Entry(SharedKey, new byte[] { 1 }, 0), Entry(TGI_Key.Invalid, new byte[] { 2 }, 0));
            byte[] File = System.IO.File.ReadAllBytes(FileName);
            int SecondEntry = BitConverter.ToInt32(File, 64) + 4 + 32;
            BitConverter.GetBytes((ushort)0xFFE0).CopyTo(File, SecondEntry + 28);
            System.IO.File.WriteAllBytes(FileName, File);

            Assert.Equal(new[] { SharedKey }, new DBPFPackage(FileName).Entries.Select(i => i.Key));
        }

        [Fact]
        public void ResourceCfgSelectsPackagesAndHigherPriorityWins()
        {
            WritePackage("top.package", Entry(SharedKey, new byte[] { 1 }, 0));
            string Sub = WritePackage("sub/one.package", Entry(SharedKey, new byte[] { 2 }, 0));
            WritePackage("sub/deeper/two.package", Entry(SharedKey, new byte[] { 3 }, 0));
            File.WriteAllText(Path.Combine(Folder, "sub", "notes.txt"), "");
            File.WriteAllLines(Path.Combine(Folder, "resource.cfg"), new[] { "Priority 500", "PackedFile *.package", "Priority 100", "PackedFile */*.package" });

            ResourceGroup Group = new ResourceGroup();
            Group.AddResourceCFG(Path.Combine(Folder, "resource.cfg"));

            Assert.Equal(new[] { "top.package 500", "one.package 100" }, Group.Entries.Select(i => Path.GetFileName(i.FileName) + " " + i.Priority));

            GameLibrary Library = new GameLibrary();
            foreach (ResourceCFGEntry Entry in Group.Entries)
            {
                Library.Add(Entry);
            }
            Assert.Equal(new byte[] { 1 }, Bytes(Library.Index.Entries.Single().GetStream(false)));

            // At equal priority the package added later wins
            Library.Add(new DBPFPackage(Sub), 500);
            Assert.Equal(new byte[] { 2 }, Bytes(Library.Index.Entries.Single().GetStream(false)));
        }
    }
}
