using System;
using System.Xml.Serialization;

namespace wr_DBPSRU1.WS_JALVORO1 {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
    public partial class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback Port00OperationCompleted;
        
        private System.Threading.SendOrPostCallback Port10OperationCompleted;
        
        private System.Threading.SendOrPostCallback Port20OperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public Service1() {
            this.Url = "http://service.example/Service/Service1.asmx";
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event Port00CompletedEventHandler Port00Completed;
        
        public event Port10CompletedEventHandler Port10Completed;
        
        public event Port20CompletedEventHandler Port20Completed;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Port00", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Port00([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] bBlock) {
            object[] results = this.Invoke("Port00", new object[] {
                        bBlock});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginPort00(byte[] bBlock, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Port00", new object[] {
                        bBlock}, callback, asyncState);
        }
        
        public byte[] EndPort00(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void Port00Async(byte[] bBlock) {
            this.Port00Async(bBlock, null);
        }
        
        public void Port00Async(byte[] bBlock, object userState) {
            if ((this.Port00OperationCompleted == null)) {
                this.Port00OperationCompleted = new System.Threading.SendOrPostCallback(this.OnPort00OperationCompleted);
            }
            this.InvokeAsync("Port00", new object[] {
                        bBlock}, this.Port00OperationCompleted, userState);
        }
        
        private void OnPort00OperationCompleted(object arg) {
            if ((this.Port00Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Port00Completed(this, new Port00CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Port10", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Port10([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] bBlock) {
            object[] results = this.Invoke("Port10", new object[] {
                        bBlock});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginPort10(byte[] bBlock, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Port10", new object[] {
                        bBlock}, callback, asyncState);
        }
        
        public byte[] EndPort10(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void Port10Async(byte[] bBlock) {
            this.Port10Async(bBlock, null);
        }
        
        public void Port10Async(byte[] bBlock, object userState) {
            if ((this.Port10OperationCompleted == null)) {
                this.Port10OperationCompleted = new System.Threading.SendOrPostCallback(this.OnPort10OperationCompleted);
            }
            this.InvokeAsync("Port10", new object[] {
                        bBlock}, this.Port10OperationCompleted, userState);
        }
        
        private void OnPort10OperationCompleted(object arg) {
            if ((this.Port10Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Port10Completed(this, new Port10CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Port20", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] Port20([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] bBlock) {
            object[] results = this.Invoke("Port20", new object[] {
                        bBlock});
            return ((byte[])(results[0]));
        }
        
        public System.IAsyncResult BeginPort20(byte[] bBlock, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Port20", new object[] {
                        bBlock}, callback, asyncState);
        }
        
        public byte[] EndPort20(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((byte[])(results[0]));
        }
        
        public void Port20Async(byte[] bBlock) {
            this.Port20Async(bBlock, null);
        }
        
        public void Port20Async(byte[] bBlock, object userState) {
            if ((this.Port20OperationCompleted == null)) {
                this.Port20OperationCompleted = new System.Threading.SendOrPostCallback(this.OnPort20OperationCompleted);
            }
            this.InvokeAsync("Port20", new object[] {
                        bBlock}, this.Port20OperationCompleted, userState);
        }
        
        private void OnPort20OperationCompleted(object arg) {
            if ((this.Port20Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Port20Completed(this, new Port20CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void Port00CompletedEventHandler(object sender, Port00CompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Port00CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal Port00CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void Port10CompletedEventHandler(object sender, Port10CompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Port10CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal Port10CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    public delegate void Port20CompletedEventHandler(object sender, Port20CompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Port20CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal Port20CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public byte[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((byte[])(this.results[0]));
            }
        }
    }
}
