using Fentetia.Pcee.Common;
using Microsoft.Win32;
using Xunit;

namespace Fentetia.Pcee.Demo.Tests
{
    public class RegistryAccessHelperTests
    {
        [Fact]
        public void GetAppKeyValueReadsTheProgramKeyElseGivesTheDefault()
        {
            const string name = "Fentetia.Pcee.Demo.Tests";
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Fentetia\PCEE"))
            {
                key.SetValue(name, "other.wmv");
                try
                {
                    Assert.Equal("other.wmv", RegistryAccessHelper.GetAppKeyValue(name, "PCEE4_POS_HT.wmv"));
                }
                finally
                {
                    key.DeleteValue(name);
                }
            }

            Assert.Equal("PCEE4_POS_HT.wmv", RegistryAccessHelper.GetAppKeyValue(name, "PCEE4_POS_HT.wmv"));
        }
    }
}
