/*
 * Wraps the SOAP services used to stamp, cancel and query electronic invoices, and produces the
 * local signature and QR data for them. Every method reports failure by appending a message and a
 * CRLF to mycerror instead of throwing, so callers must check that field afterwards. Each service
 * call first gets a session token for _RFC, sends a random transaction number by reference, and
 * copies the number the service hands back into mytoken. The signing methods build the original
 * chain with a compiled XSLT loaded from disk, sign it with the PFX private key and write the seal
 * into the XML. Stamping and retrieval then rewrite the XML file and, when extraetimbre succeeds,
 * build the verification QR text.
 */
using System;
using System.Linq;
using System.Text;
using System.EnterpriseServices;
using System.Xml.Xsl;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.IO;
using System.Security.Cryptography;
using GarraRia.WS;
using garraRia.SrvTimbrado;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel;

namespace garraRia
{
    public partial class wcfdi : ServicedComponent
    {

        #region Metodos Privados

        /// <summary>
        /// Sends the XML file to the stamping service and overwrites it with the stamped result.
        /// The input is first renamed to a SEALLED_ backup and read from there, and the finally
        /// block moves that backup back whenever no stamped file exists at the original path.
        /// </summary>
        private void Timbra()
        {
            string cadenaqr;

            // Timbra documento XML
            if (!myxailer)
            {
                // Unless myxailer is set, a document that checkxmltimbrado reports as already
                // stamped is rejected before any file is renamed.
                if (checkxmltimbrado())
                {
                    mycerror+="El documento está timbrado, verifique...";
                    mycerror += "\r\n";
                    return;
                }
            }
           
            // A name with a backslash after its first character is used as a full path, and
            // anything else gets mypathxml prepended. For example, "C:\f\a.xml" stays as it is,
            // while "a.xml" becomes mypathxml + "a.xml".
            string documentoAValidar = (myxml.IndexOf("\\") > 0 ? "" : mypathxml) + myxml;
            string strerror = string.Empty;
            string Token = string.Empty;

            System.Random myrandom = new System.Random();
            // Random.Next yields a non-negative int, which is sent as the transaction number of
            // the token request.
            Int64 transaccion = myrandom.Next();
            // CrearToken returns an error text and gives the token back by reference. Any
            // non-empty text ends the method before any file is touched.
            strerror = CrearToken(_RFC, transaccion, ref Token);
            if (!string.IsNullOrEmpty(strerror)) {
                mycerror = mycerror + strerror + "\r\n";
                return;
            }
            // ServicePointManager settings are process-wide, so this forces TLS 1.2 for every
            // later connection in the process, not only this one.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            SrvTimbrado.ComprobanteXML xmlComprobante = new SrvTimbrado.ComprobanteXML();

            System.Text.StringBuilder FileName  = new System.Text.StringBuilder(System.IO.Path.GetFileName (documentoAValidar));
            System.Text.StringBuilder Path      = new System.Text.StringBuilder(System.IO.Path.GetDirectoryName(documentoAValidar));
            System.Text.StringBuilder xmlbak    = new System.Text.StringBuilder(String.Format("{0}\\{1}{2}", Path.ToString(),"SEALLED_",FileName.ToString()));
      
            try
            {
                // File.Move throws if the target exists, so a backup left over from an earlier run
                // is deleted first.
                if (System.IO.File.Exists(xmlbak.ToString()))
                    System.IO.File.Delete(xmlbak.ToString());

                System.IO.File.Move(documentoAValidar, xmlbak.ToString());

                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(xmlbak.ToString())) {
                    xmlComprobante.DatosXML = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }
            catch (Exception eTimbra)
            {
                // A failed rename or read is only logged, and execution goes on to the service
                // call with whatever DatosXML holds.
                mycerror += eTimbra.Message;
                mycerror += "\r\n";
            }
            
            // The stamping call gets a fresh transaction number, separate from the one used for
            // the token.
            transaccion = myrandom.Next();

            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            TimbradoClient proxy = new TimbradoClient();
            try
            {
                // Realizar la llamada al método de timbrado
                SrvTimbrado.AdvertenciasValidacion advertencias = proxy.TimbraXML(ref xmlComprobante, _RFC, Token, ref transaccion);

                // The service may change the transaction number through the ref argument, and the
                // returned value is kept in both fields.
                mytoken = (int)transaccion;
                mytokentimbrado = (int)transaccion;

                // guarda el archivo
                using (System.IO.StreamWriter sw = new System.IO.StreamWriter(documentoAValidar, false, System.Text.Encoding.UTF8))
                {
                    sw.Write(xmlComprobante.DatosXML);
                    sw.Flush();
                    sw.Close();

                    // The backup is kept only when myrespaldo is true. Otherwise it is removed
                    // once the stamped content has been written.
                    if (myrespaldo==false)
                        System.IO.File.Delete(xmlbak.ToString ());

                    if (extraetimbre(myxml))
                    {
                        nombreqrcode();

                        cadenaqr = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?";
                        cadenaqr = cadenaqr + "&id=" + myuuid;
                        cadenaqr = cadenaqr + "&re=" + checkconfigitem("rfc", true);
                        cadenaqr = cadenaqr + "&rr=" + receptorrfc;
                        cadenaqr = cadenaqr + "&tt=" + totalroot;
                        // The fe parameter is the last eight characters of the seal, so a seal
                        // ending in "...ABCDEFGH" gives fe=ABCDEFGH. A seal shorter than eight
                        // characters throws, and the general catch below handles it.
                        cadenaqr = cadenaqr + "&fe=" + mysealed.Substring(mysealed.Length - 8, 8);

                        myqrcode = cadenaqr;
                        FastQRCode(cadenaqr, cfilebidimensional);
                        convertjpeg();
                    }
                }
            }
            catch (FaultException<SrvTimbrado.FallaServicio> y)
            {mycerror += y.Detail.Descripcion; mycerror += "\r\n";}
            catch (FaultException<FallaSesion> eToken)
            {
                // When the session fault says the token expired, a new token is generated into the
                // local Token, and the fault description is still appended.
                if (eToken.Detail.Descripcion.Contains("El Token no es válido o ya expiró"))
                {
                    Token = GarraRia.WS.Seguridad.Generador.Token(_RFC, INTEGRATOR_ID);
                }
                mycerror += eToken.Detail.Descripcion; mycerror += "\r\n";
            }
            catch (FaultException<FallaValidacion> y)
            {mycerror += y.Detail.Descripcion; mycerror += "\r\n";}
            catch (Exception e)
            {mycerror += e.Message; mycerror += "\r\n";}
            finally 
            {
                // si no se guardó el timbrado, el respaldo vuelve a su nombre
                if (!System.IO.File.Exists(documentoAValidar))
                    System.IO.File.Move(xmlbak.ToString(), documentoAValidar);
                ((IDisposable)proxy).Dispose();
            }
        }

        /// <summary>
        /// Asks the stamping service to cancel the document identified by myuuid. With passuuid
        /// true, checkxml is skipped and the current myuuid is sent as it is.
        /// </summary>
        private void CancelarTimbrado(bool passuuid=false)
        {
            if (!passuuid)
            {
                if (!checkxml())
                {return;}
            }

            System.Random myrandom = new System.Random();
            Int64 transaccion = myrandom.Next();

            string Sec_Token = string.Empty;
            Sec_Token = GarraRia.WS.Seguridad.Generador.Token(_RFC, INTEGRATOR_ID);
            // Cancelar (por WCF)
            using (TimbradoClient proxy = new TimbradoClient())
            {
                try
                {
                    // Realizar la llamada al método de timbrado
                    bool cancelacion = proxy.CancelaTimbrado(_RFC, Sec_Token, ref transaccion, myuuid);
                    // A false result carries no fault, so the UUID is written into the message to
                    // show which one failed.
                    if (cancelacion) {mytoken = (int)transaccion;}
                    else {mycerror = mycerror + "No se pudo cancelar el UUID: [" + myuuid + "]"; mycerror += "\r\n";
                        mycerror += "Puede estar cancelado o Folio Fiscal incorrecto"; mycerror += "\r\n";}
                }
                catch (FaultException<SrvSecurity.FallaServicio> y){mycerror += y.Detail.Descripcion; mycerror += "\r\n";}
                catch (FaultException<SrvSecurity.FallaSesion> z){mycerror += z.Detail.Descripcion; mycerror += "\r\n";}
                catch (Exception e){mycerror += e.Message;mycerror += "\r\n";}
            }
        }

        /// <summary>
        /// Cancels myuuid through the repository service instead of the stamping service, with the
        /// same token, transaction and error handling as CancelarTimbrado.
        /// </summary>
        private void CancelarSelloTimbrado()
        {
            if (!checkxml())
            {return;}

            System.Random myrandom = new System.Random();
            Int64 transaccion = myrandom.Next();
            string Sec_Token = string.Empty;
            Sec_Token = GarraRia.WS.Seguridad.Generador.Token(_RFC, INTEGRATOR_ID);
            // Cancelar (por WCF)
            
            using (SrvRepository.RepositorioClient proxy = new SrvRepository.RepositorioClient())
            {
                try
                {
                    // Realizar la llamada al método de la cancelación de sello
                    bool cancelacion = proxy.CancelaComprobante(_RFC, Sec_Token, ref transaccion, myuuid);
                    if (cancelacion) { mytoken = (int)transaccion; }
                    else { 
                        mycerror = mycerror + "No se pudo cancelar el UUID: [" + myuuid + "]"; mycerror += "\r\n";
                        mycerror += "Puede estar cancelado o Folio Fiscal incorrecto"; mycerror += "\r\n";
                    }
                }
                catch (FaultException<SrvRepository.FallaServicio> y)
                {
                    mycerror += y.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (FaultException<SrvRepository.FallaSesion> z)
                {
                    mycerror += z.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (Exception e)
                {
                    mycerror += e.Message; mycerror += "\r\n";
                }
            }
        }
        
        /// <summary>
        /// Signs an original chain that is already in mycadenaoriginal, without touching the XML
        /// file. On success it fills mysealed with the Base64 signature and mycodesha with the
        /// digest.
        /// </summary>
        private void selladoFirma()
        {
        	try {
	            if (!string.IsNullOrEmpty(mycadenaoriginal)) {
                    // Exportable is required because the next lines export the private key
                    // parameters, and ExportParameters(true) fails on a key marked non-exportable.
                    X509Certificate2 cert = new X509Certificate2(mypathbin + mypfx, mypsw, X509KeyStorageFlags.Exportable);
                    RSACryptoServiceProvider SigningProvider = (RSACryptoServiceProvider)cert.PrivateKey;
                    RSACryptoServiceProvider SigningProvider2 = new RSACryptoServiceProvider();
                    // The key is copied into a new provider, which then does the signing instead
                    // of the certificate's own provider object.
                    SigningProvider2.ImportParameters(SigningProvider.ExportParameters(true));
                    // SignData hashes the UTF-8 bytes with SHA-256 and signs the digest with
                    // PKCS#1 v1.5 padding.
                    byte[] Firma = SigningProvider2.SignData(Encoding.UTF8.GetBytes(mycadenaoriginal), "SHA256");
                    mycodesha = GarraRia.WS.Seguridad.Generador.GetSHA256(mycadenaoriginal);
                    mysealed = Convert.ToBase64String(Firma);
	            } else {
	                mycerror += "La cadena original está vacía, verifique...";
	                mycerror += "\r\n";
	            }
	        }
	        catch (Exception gSello)
	        {mycerror += gSello.Message; mycerror += "\r\n";}
        }
        
        /// <summary>
        /// Produces the original chain by running the current XML file through a compiled XSLT
        /// stylesheet kept as a type in norvovo33.dll in the application base directory.
        /// </summary>
        private string ConvertXML()
        {
            XmlDocument fXml = new XmlDocument();
            
            fXml.Load((myxml.IndexOf("\\") > 0 ? "" : mypathxml) + myxml);
            using (StringWriter sw = new StringWriter())
            {
                XslCompiledTransform xt = new XslCompiledTransform();
                string assemblyLocation = AppDomain.CurrentDomain.BaseDirectory + "norvovo33.dll";
                // Dynamically laod XSLT Stylesheet
                var asm = System.Reflection.Assembly.Load(System.IO.File.ReadAllBytes(assemblyLocation));
                var type = GetXSLTType(asm, "norvovo33");
                // XslCompiledTransform.Load(Type) accepts a stylesheet compiled to a type. If
                // GetXSLTType found none, the null argument throws here.
                xt.Load(type);
                xt.Transform(fXml.CreateNavigator(), new XsltArgumentList(), sw);
                // Leading and trailing whitespace from the transform output is removed before the
                // chain is signed.
                return sw.ToString().Trim();
            }
        }

        /// <summary>
        /// Does a linear search for the type whose full name exactly equals xsltName, so a
        /// namespaced type would not match a bare name. It returns null when nothing matches.
        /// </summary>
        private Type GetXSLTType(System.Reflection.Assembly asm, string xsltName)
        {
            foreach (var type in asm.GetTypes())
            {
                if (type.FullName == xsltName)
                    return type;
            }
            return null;
        }

        /// <summary>
        /// Copies the certificate number and the certificate from configuration into the
        /// Comprobante root attributes and saves the file in place.
        /// </summary>
        private void agregaserial()
        {
            string namef = "";
            try
            {
                XmlDocument dXml = new XmlDocument();
                
                dXml.Load((myxml.IndexOf("\\") > 0 ? "" : mypathxml) + myxml);
                XmlNamespaceManager ns = new XmlNamespaceManager(dXml.NameTable);
                // The cfdi prefix is bound to namespaceURI, so the root is found only if the
                // document uses that same namespace.
                ns.AddNamespace("cfdi",  namespaceURI);

                XmlNode nxml = dXml.SelectSingleNode("cfdi:Comprobante", ns);

                // Each attribute is overwritten only when its configuration value is non-empty.
                // Otherwise the existing attribute is left as it is.
                if (!string.IsNullOrEmpty(namef = checkconfigitem("nocertificado", true)))
                    nxml.Attributes["NoCertificado"].Value = namef;

                if (!string.IsNullOrEmpty(namef = checkconfigitem("certificado", true)))
                    nxml.Attributes["Certificado"].Value = namef;
                
                dXml.Save((myxml.IndexOf("\\") > 0 ? "" : mypathxml) + myxml);
            }
            catch (Exception aSerial)
            {mycerror += aSerial.Message; mycerror += "\r\n";}
        }
        
        /// <summary>
        /// Builds the original chain from the XML file, signs it the same way as selladoFirma, and
        /// writes the seal into the Sello attribute of the same file. The file is loaded twice:
        /// once by ConvertXML for the chain, and again here for editing.
        /// </summary>
        private  void autoselladoFirma()
        {
         
            try
            {
                // Generate our original string
                mycadenaoriginal = ConvertXML();
                
                // An empty transform result is logged, and neither the seal nor the file is
                // changed.
                if (!string.IsNullOrEmpty(mycadenaoriginal))
                {
                    X509Certificate2 cert = new X509Certificate2(mypathbin + mypfx, mypsw, X509KeyStorageFlags.Exportable);
                    RSACryptoServiceProvider SigningProvider = (RSACryptoServiceProvider)cert.PrivateKey;
                    RSACryptoServiceProvider SigningProvider2 = new RSACryptoServiceProvider();
                    SigningProvider2.ImportParameters(SigningProvider.ExportParameters(true));
                    byte[] Firma = SigningProvider2.SignData(Encoding.UTF8.GetBytes(mycadenaoriginal), "SHA256");
                    mycodesha = GarraRia.WS.Seguridad.Generador.GetSHA256(mycadenaoriginal);
                    mysealed = Convert.ToBase64String(Firma);

                    // Load our XML data
                    XmlDocument dXml = new XmlDocument();
                    dXml.Load((myxml.IndexOf("\\") > 0?"":mypathxml) + myxml);


                    XmlNamespaceManager ns = new XmlNamespaceManager(dXml.NameTable);
                    ns.AddNamespace("cfdi",  namespaceURI);

                    XmlNode nxml = dXml.SelectSingleNode("cfdi:Comprobante", ns);
                    // Sello must already exist as an attribute of the root, because only its value
                    // is replaced.
                    nxml.Attributes["Sello"].Value = mysealed;

                    dXml.Save((myxml.IndexOf("\\")>0?"":mypathxml) + myxml);
                }
                else
                {
                    mycerror += "La cadena original está vacía, verifique...";
                    mycerror += "\r\n";
                }
            }
            catch (Exception autoSello)
            {
                mycerror += autoSello.Message; mycerror += "\r\n";
            }
        }
        
        /// <summary>
        /// Queries the stamp account of _RFC and flattens the answer into eight strings in
        /// myestatusclientes. The outer try also catches failures from token generation.
        /// </summary>
        private void estatusClientes()
        {
            try
            {
                string Sec_Token = string.Empty;
                System.Random myrandom = new System.Random();
                Int64 transaccion = myrandom.Next();
                Sec_Token = GarraRia.WS.Seguridad.Generador.Token(_RFC, INTEGRATOR_ID);
                try
                {
                    using (SrvClients.ClientesClient proxy = new SrvClients.ClientesClient())
                    {
                        SrvClients.CuentaEstatus cuentaestatus = proxy.EstatusCuenta(_RFC, Sec_Token, ref transaccion);

                        mytoken = (int)transaccion;

                        // Slots 0 to 7 hold assigned, available, used, start date, end date,
                        // description, certificates and code, so the array needs at least eight
                        // elements.
                        myestatusclientes[0] = cuentaestatus.TimbresAsignados.ToString();
                        myestatusclientes[1] = cuentaestatus.TimbresDisponibles.ToString();
                        // Used stamps are assigned minus available. For example, 100 assigned and
                        // 30 available give "70".
                        myestatusclientes[2] = (cuentaestatus.TimbresAsignados - cuentaestatus.TimbresDisponibles).ToString();
                        myestatusclientes[3] = cuentaestatus.FechaInicio.ToString();
                        myestatusclientes[4] = cuentaestatus.FechaFin.ToString();
                        myestatusclientes[5] = cuentaestatus.Descripcion;

                        string certificados = "";
                        // Certificates are joined with no separator between them.
                        foreach (string s in cuentaestatus.Certificados) certificados += s;
                        myestatusclientes[6] = certificados;
                        myestatusclientes[7] = cuentaestatus.Codigo;
                    }
                }
                catch (FaultException<SrvClients.FallaServicio> y)
                {mycerror += y.Detail.Descripcion; mycerror += "\r\n";}
                catch (FaultException<SrvClients.FallaSesion> z)
                {mycerror += z.Detail.Descripcion; mycerror += "\r\n";}
                catch (Exception e)
                {mycerror += e.Message; mycerror += "\r\n";}
            }
            catch (Exception eStatus)
            {
                mycerror += eStatus.Message; mycerror += "\r\n";
            }
        }

        /// <summary>
        /// Queries the service for the status of one stamped document, by mytransactionid and
        /// myuuid, and fills four slots of myestatustimbrado.
        /// </summary>
        private void EstatusTimbrado()
        {
            string Sec_Token = string.Empty;
            
            System.Random myrandom = new System.Random();
            Int64 transaccion = myrandom.Next();
            Sec_Token = GarraRia.WS.Seguridad.Generador.Token(_RFC, INTEGRATOR_ID);

            // Consultar el estatus del comprobante (por WCF)
            using (TimbradoClient proxy = new TimbradoClient())
            {
                try
                {
                    // Realizar la llamada al método de consulta de estatus
                    ComprobanteEstatus estatusTimbrado = proxy.EstatusTimbrado(_RFC, Sec_Token, ref transaccion, mytransactionid, myuuid);
                    mytoken = (int)transaccion;

                    myestatustimbrado[0] = estatusTimbrado.Codigo;
                    myestatustimbrado[1] = estatusTimbrado.Descripcion;
                    // Slot 2 always receives this fixed text and not a value from the response.
                    myestatustimbrado[2] = "fecha.inaccesible";
                    myestatustimbrado[3]= estatusTimbrado.UUID;
                }
                catch (FaultException<SrvSecurity.FallaServicio> y)
                {
                    mycerror += y.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (FaultException<SrvSecurity.FallaSesion> z)
                {
                    mycerror += z.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (FaultException<FallaServicio> y)
                {
                    mycerror += y.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (FaultException<FallaSesion> z)
                {
                    mycerror += z.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (Exception e)
                {
                    mycerror += e.Message; mycerror += "\r\n";
                }
            }
        }

        /// <summary>
        /// Downloads a stamped document by transaction id and UUID, saves it as a local XML file,
        /// and unless lOnly is true, extracts the stamp and builds the QR image as Timbra does.
        /// </summary>
        private void ObtenerTimbrado(bool lOnly=false)
        {
            string cadenaqr="";
            string Sec_Token = string.Empty;

            System.Random myrandom = new System.Random();
            Int64 transaccion = myrandom.Next();

            // The default name uses the random number sent with the request, not the one the
            // service returns. For example, 12345 and UUID ABC give NORVOVO_12345ABC.xml. A
            // non-empty cfilexml replaces that name.
            myxml = "NORVOVO_" + transaccion.ToString() + myuuid + ".xml";
            if (!string.IsNullOrEmpty(cfilexml))
                myxml = cfilexml;

            Sec_Token = GarraRia.WS.Seguridad.Generador.Token(_RFC, INTEGRATOR_ID);
            using (TimbradoClient proxy = new TimbradoClient())
            {
                try
                {
                    // Realizar la llamada al método de timbrado
                    ComprobanteXML comprobanterecuperado = proxy.ObtenerTimbrado(_RFC, Sec_Token, ref transaccion, mytransactionid, myuuid);
                    mytoken = (int)transaccion;

                    // The raw XML is also kept in myobtenertimbrado, so callers have it even if
                    // writing the file fails.
                    myobtenertimbrado = comprobanterecuperado.DatosXML;
                    // guarda el archivo
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter((myxml.IndexOf("\\") > 0 ? "" : mypathxml) + myxml, false, System.Text.Encoding.UTF8))
                    {
                        sw.Write(comprobanterecuperado.DatosXML);
                        sw.Close();

                        // With lOnly true, only the file is written, and the timbre, QR text and
                        // image are left unchanged.
                        if (lOnly==false)
                        {
                            if (extraetimbre(myxml))
                            {
                                nombreqrcode();

                                cadenaqr = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?";
                                cadenaqr = cadenaqr + "&id=" + myuuid;
                                cadenaqr = cadenaqr + "&re=" + checkconfigitem("rfc", true);
                                cadenaqr = cadenaqr + "&rr=" + receptorrfc;
                                cadenaqr = cadenaqr + "&tt=" + totalroot;
                                // As in Timbra, a seal shorter than eight characters makes
                                // Substring throw, and the general catch records it.
                                cadenaqr = cadenaqr + "&fe=" + mysealed.Substring(mysealed.Length - 8, 8);

                                myqrcode = cadenaqr;
                                FastQRCode(cadenaqr, cfilebidimensional);
                                convertjpeg();
                            }
                        }
                    }
                }
                catch (FaultException<SrvSecurity.FallaServicio> y)
                {
                    mycerror += y.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (FaultException<SrvSecurity.FallaSesion> z)
                {
                    mycerror += z.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (FaultException<FallaServicio> y)
                {
                    mycerror += y.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (FaultException<FallaSesion> z)
                {
                    mycerror += z.Detail.Descripcion; mycerror += "\r\n";
                }
                catch (Exception e)
                {
                    mycerror += e.Message; mycerror += "\r\n";
                }
            }
        }
        #endregion
    }
}
