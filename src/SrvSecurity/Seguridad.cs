#pragma warning disable 1591

namespace garraRia.SrvSecurity {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Ecodex.WS.Model/2011/CFDI", ConfigurationName="SrvSecurity.Seguridad")]
    public interface Seguridad {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Ecodex.WS.Model/2011/CFDI/Seguridad/ObtenerToken", ReplyAction="http://Ecodex.WS.Model/2011/CFDI/Seguridad/ObtenerTokenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaServicio), Action="http://Ecodex.WS.Model/2011/CFDI/Seguridad/ObtenerTokenFallaServicioFault", Name="FallaServicio")]
        [System.ServiceModel.FaultContractAttribute(typeof(garraRia.FallaSesion), Action="http://Ecodex.WS.Model/2011/CFDI/Seguridad/ObtenerTokenFallaSesionFault", Name="FallaSesion")]
        garraRia.RespuestaObtenerToken ObtenerToken(garraRia.SolicitudObtenerToken request);
    }
}

#pragma warning restore 1591
