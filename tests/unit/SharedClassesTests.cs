using System.Text.RegularExpressions;
using DotNetNuke.Modules.ElvoDor;
using Xunit;

public class SharedClassesTests
{
    [Fact]
    public void GenerateActivationCode_GivesTwentyDigitsAndCapitals()
    {
        for (int i = 0; i < 50; i++)
        {
            Assert.Matches(new Regex("^[0-9A-Z]{20}$"), mainCS.GenerateActivationCode());
        }
    }

    [Theory]
    [InlineData("CODE:MACHINE", "CODE", "MACHINE")]
    [InlineData("NOCOLON", "", "")]
    public void ActivationCodeAndMachineName_AreTheTwoHalvesOfTheKey(string key, string code, string machine)
    {
        Assert.Equal(code, mainCS.GetActivationCode(key));
        Assert.Equal(machine, mainCS.GetMachineName(key));
    }

    [Fact]
    public void EncryptThenDecrypt_GivesTheTextBack()
    {
        string encrypted = licenseCS.Encrypt("CODE:MACHINE");
        Assert.NotEqual("CODE:MACHINE", encrypted);
        Assert.Equal("CODE:MACHINE", licenseCS.Decrypt(encrypted));
    }

    [Fact]
    public void EncryptAndDecrypt_LeaveEmptyTextEmpty()
    {
        Assert.Equal("", licenseCS.Encrypt(""));
        Assert.Equal("", licenseCS.Decrypt(""));
    }
}
