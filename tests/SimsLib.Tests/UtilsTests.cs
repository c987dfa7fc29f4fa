namespace SimsLib.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using CASRecolor.ViewModel;
    using S3ToolKit.Utils;
    using S3ToolKit.Utils.Logging;
    using Xunit;

    public class UtilsTests
    {
        [Fact]
        public void FNV64HashesTheLowerCasedName()
        {
            Assert.Equal(0x11ABFB4DC61FE20DUL, FNV.FNV64("MyName:MyRecolor_Diffuse"));
        }

        [Fact]
        public void LoggerWritesToTraceWithItsNameOnceEnabled()
        {
            StringWriter Output = new StringWriter();
            TextWriterTraceListener Listener = new TextWriterTraceListener(Output);
            Trace.Listeners.Add(Listener);
            ILog Log = LogManager.GetLogger("Test");
            Log.Debug("before");
            LogManager.Enable();
            Log.Debug("after");
            Trace.Listeners.Remove(Listener);

            Assert.Equal("Test: after" + Environment.NewLine, Output.ToString());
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
