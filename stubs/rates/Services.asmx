<%-- Stand-in for the vendor's rates web service, http://www.calc-services.example/Services.asmx, that
     App.GetExchangeRatesFromWeb calls (client: src/AdvantageServices/Reference.cs).
     GetRates answers with the rates kept in Rates.txt beside it, one record a line, in the Rates format:
     records joined by ';', the first one skipped by the program, each "Name,Code,Value".
     stubs/rates-service.sh starts it. --%>
<%@ WebService Language="C#" Class="Services" %>
using System.IO;
using System.Web.Services;

[WebService(Namespace = "http://vendor.example/")]
public class Services : WebService
{
	[WebMethod]
	public string GetRates(string AppCode)
	{
		return string.Join(";", File.ReadAllLines(Server.MapPath("Rates.txt")));
	}
}
