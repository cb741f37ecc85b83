/*
 * Tests the activation-code helpers of mainCS, the Encrypt and Decrypt round trip of licenseCS,
 * and one database write through DynaLinksTableAdapter. That last test needs a reachable database
 * under the SiteSqlServer connection string.
 */
using System.Text.RegularExpressions;
using DotNetNuke.Modules.ElvoDor;
using DotNetNuke.Modules.ElvoDor.mainDBTableAdapters;
using Xunit;

public class SharedClassesTests
{
    [Fact]
    public void GenerateActivationCode_GivesTwentyDigitsAndCapitals()
    {
        for (int i = 0; i < 50; i++)
        {
            // The code is checked on fifty calls, so any single result that is not twenty digits
            // or capital letters fails the test.
            Assert.Matches(new Regex("^[0-9A-Z]{20}$"), mainCS.GenerateActivationCode());
        }
    }

    /// <summary>
    /// The key is expected to split at a colon. A key with no colon gives empty strings for both
    /// halves.
    /// </summary>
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

    [Fact]
    public void SaveDynaLink_StoresNullTextsAsEmpty()
    {
        // The three null texts reach the procedure as SQL NULL, yet reading back module 90 must
        // give empty strings.
        new DynaLinksTableAdapter().TALSAVIK_SaveDynaLink(0, 90, 2, 0, 2, null, 0, null, 0, 0, null, false);
        mainCS.DynaLinkClass link = (mainCS.DynaLinkClass)mainCS.GetTabModuleDynaLinks(90)[0];
        Assert.Equal("", link.CustomTitle + link.CustomExtURL + link.CustomAlt);
    }
}
