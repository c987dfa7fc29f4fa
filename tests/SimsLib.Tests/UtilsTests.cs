namespace SimsLib.Tests
{
    using CASRecolor.ViewModel;
    using S3ToolKit.Utils;
    using Xunit;

    public class UtilsTests
    {
        [Fact]
        public void FNV64HashesTheLowerCasedName()
        {
            Assert.Equal(0x11ABFB4DC61FE20DUL, FNV.FNV64("MyName:MyRecolor_Diffuse"));
        }

        [Fact]
        public void FlagEntryShowsKnownAndUnknownTags()
        {
            Assert.Equal("[0x0041 0x0044] Color:Blue", new FlagEntry(0x0041, 0x0044).DisplayValue);
            Assert.Equal("[0x0041 0x9999] Color:[Unknown]", new FlagEntry(0x0041, 0x9999).DisplayValue);
            Assert.Equal("[0x9999 0x0001] [Unknown]:[Unknown]", new FlagEntry(0x9999, 0x0001).DisplayValue);
        }
    }
}
