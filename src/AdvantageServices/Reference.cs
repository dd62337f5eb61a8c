/*
 * Client proxy for a SOAP web service with one operation, GetRates, which sends an application
 * code string and returns a string. Calls go through SoapHttpClientProtocol with document/literal
 * wrapped messages, either blocking through GetRates or split into BeginGetRates and EndGetRates,
 * where the IAsyncResult returned by the Begin call must be passed to the End call.
 */
#pragma warning disable 1591

namespace FenveVo.AdvantageServices {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServicesSoap", Namespace="http://vendor.example/")]
    public class Services : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public Services() {
            // Default endpoint; assign Url before calling to reach another server.
            this.Url = "http://www.vendor.example/Services.asmx";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/GetRates", RequestNamespace="http://vendor.example/", ResponseNamespace="http://vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetRates(string AppCode) {
            object[] results = this.Invoke("GetRates", new object[] {
                        AppCode});
            // Invoke returns the response parts in order, and the single part here is the string
            // result.
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetRates(string AppCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRates", new object[] {
                        AppCode}, callback, asyncState);
        }
        
        public string EndGetRates(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}

#pragma warning restore 1591
