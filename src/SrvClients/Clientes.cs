#pragma warning disable 1591

namespace garraRia.SrvClients {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", ConfigurationName="SrvClients.Clientes")]
    public interface Clientes {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/ServicioClientes/AvisosNuevos", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Clientes/AvisosNuevosResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AvisosNuevosFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AvisosNuevosFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaAvisosNuevos AvisosNuevos(garraRia.SolicitudAvisosNuevos request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/ServicioClientes/EstatusCuenta", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Clientes/EstatusCuentaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/EstatusCuentaFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/EstatusCuentaFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaEstatusCuenta EstatusCuenta(garraRia.SolicitudEstatusCuenta request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Registrar", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Clientes/RegistrarResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/RegistrarFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/RegistrarFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/RegistrarFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaRegistro Registrar(garraRia.SolicitudRegistroCliente request);
        
        [System.ServiceModel.OperationContractAttribute(Action="AsignacionTimbres", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Clientes/AsignacionTimbresResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AsignacionTimbresFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AsignacionTimbresFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.SrvClients.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AsignacionTimbresFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaAsignacionTimbres AsignacionTimbres(garraRia.SolicitudAsignacionTimbres request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CuentaEstatus", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class CuentaEstatus : object {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Codigo { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public string Descripcion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public System.DateTime FechaInicio { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public System.DateTime FechaFin { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public int TimbresAsignados { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public int TimbresDisponibles { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public string[] Certificados { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FallaServicio", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class FallaServicio : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Descripcion { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FallaSesion", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class FallaSesion : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Descripcion { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FallaValidacion", Namespace="http://Ecodex.WS.Model/2011/CFDI")]
    public partial class FallaValidacion : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Descripcion { get; set; }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ClientesClient : System.ServiceModel.ClientBase<garraRia.SrvClients.Clientes> {
        
        public ClientesClient() {
        }
        
        public garraRia.SrvClients.CuentaEstatus EstatusCuenta(string RFC, string Token, ref long TransaccionID) {
            garraRia.SolicitudEstatusCuenta inValue = new garraRia.SolicitudEstatusCuenta();
            inValue.RFC = RFC;
            inValue.Token = Token;
            inValue.TransaccionID = TransaccionID;
            garraRia.RespuestaEstatusCuenta retVal = base.Channel.EstatusCuenta(inValue);
            TransaccionID = retVal.TransaccionID;
            return retVal.Estatus;
        }
    }
}

namespace garraRia {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudEstatusCuenta", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudEstatusCuenta {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public string RFC;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public string Token;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=2)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaEstatusCuenta", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaEstatusCuenta {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=0)]
        public garraRia.SrvClients.CuentaEstatus Estatus;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", Order=1)]
        public long TransaccionID;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudAvisosNuevos", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudAvisosNuevos {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaAvisosNuevos", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaAvisosNuevos {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudRegistroCliente", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudRegistroCliente {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaRegistro", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaRegistro {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SolicitudAsignacionTimbres", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class SolicitudAsignacionTimbres {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RespuestaAsignacionTimbres", WrapperNamespace="http://Ecodex.WS.Model/2011/CFDI", IsWrapped=true)]
    public partial class RespuestaAsignacionTimbres {
    }
}

#pragma warning restore 1591
