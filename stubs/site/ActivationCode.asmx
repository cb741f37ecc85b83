<%@ WebService Language="C#" Class="ActivationCode" %>
// Stand-in for the maker's licence service (the ActivationCode web service): it always refuses.
using System.Web.Services;

[WebService(Namespace = "http://tempuri.org/")]
public class ActivationCode : WebService
{
    [WebMethod]
    public string GetActivationCode(string SerialNumber, string DomainName)
    {
        return "INVALID_SN";
    }
}
