#pragma warning disable 1591

namespace garraRia.SrvClients {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", ConfigurationName="SrvClients.Clientes")]
    public interface Clientes {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/ServicioClientes/AvisosNuevos", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Clientes/AvisosNuevosResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AvisosNuevosFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AvisosNuevosFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaAvisosNuevos AvisosNuevos(garraRia.SolicitudAvisosNuevos request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/ServicioClientes/EstatusCuenta", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Clientes/EstatusCuentaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/EstatusCuentaFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/EstatusCuentaFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaEstatusCuenta EstatusCuenta(garraRia.SolicitudEstatusCuenta request);
        
        [System.ServiceModel.OperationContractAttribute(Action="Registrar", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Clientes/RegistrarResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/RegistrarFallaSesionFault", Name="FallaSesion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/RegistrarFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/RegistrarFallaServicioFault", Name="FallaServicio")]
        garraRia.RespuestaRegistro Registrar(garraRia.SolicitudRegistroCliente request);
        
        [System.ServiceModel.OperationContractAttribute(Action="AsignacionTimbres", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Clientes/AsignacionTimbresResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AsignacionTimbresFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaValidacion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AsignacionTimbresFallaValidacionFault", Name="FallaValidacion")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Clientes/AsignacionTimbresFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaAsignacionTimbres AsignacionTimbres(garraRia.SolicitudAsignacionTimbres request);
    }
}

#pragma warning restore 1591
