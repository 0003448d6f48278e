/*
 * Reads CFDI 3.x invoice XML files and an encrypted configuration XML into fields of this partial
 * class, and sends unsealed invoices to a remote service that returns them sealed and stamped.
 * SellaTimbra drives the main flow. It refuses files that already carry a seal, renames the file
 * as a backup, sends its text with a token, and writes the returned XML back under the original
 * name. It then extracts the stamp and builds the bidimensional code. The other readers share the
 * same path rule (myxml, optionally prefixed by mypathxml) and report problems by appending text
 * to mycerror instead of throwing. clearValues resets that shared state and reloads values through
 * checkconfigitem, so callers that need tokens must save them before calling it. Configuration
 * values pass through Desencriptar, which uses fixed key-derivation parameters that must match
 * Encriptar's for a round trip.
 */
using System;
using System.Linq;
using System.EnterpriseServices;
using System.Text;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.ServiceModel;
using garraRia.SrvInvoices;
using garraRia.SrvSecurity;
using System.IO.Compression;
using System.Drawing.Imaging;


namespace garraRia
{
    public partial class wcfdi : ServicedComponent
    {

        //funtions with return
        private bool extraetimbre32(string xml = "")    //Extraer Timbre Fiscal Digital del XML
        {

            //Para que inicialice correctamente
            checkconfigitem("regimen");
            
            bool val = false;
            string mypath = "";

            // A name with a backslash after its first character is taken as a full path; otherwise
            // mypathxml is prepended. For example, "f.xml" becomes mypathxml + "f.xml", and
            // "C:\d\f.xml" is used as is.
            if(string.IsNullOrEmpty(xml) )
                mypath = (this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml;
            else
                mypath = (xml.IndexOf("\\") > 0 ? "" : mypathxml) + xml;


            XmlDocument mydoc = new XmlDocument();
            // Load sits outside any try block, so a missing or malformed file throws to the caller
            // instead of being recorded in mycerror.
            if (string.IsNullOrEmpty(xml))
                mydoc.Load((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml);
            else
                mydoc.Load((xml.IndexOf("\\") > 0 ? "" : mypathxml) + xml);



            // XPath queries through this manager match elements by namespace URI, so they work
            // whatever prefix the file itself uses.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(mydoc.NameTable);
            nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
            nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
            // clearValues zeroes both tokens, so their current values are saved here and restored
            // right after it. Negative values are stored back as 0.
            int temtoken = mytoken > 0 ? mytoken : 0;
            int temtokentimbrado = mytokentimbrado > 0 ? mytokentimbrado : 0;
            this.clearValues();
            this.mytoken = temtoken;
            this.mytokentimbrado = temtokentimbrado;

            try
            {
                // Keeps the raw file text for later use. If reading fails, the exception message
                // is stored in its place, so myxmltext is not guaranteed to be XML.
                this.myxmltext = File.ReadAllText(mypath);
            }
            catch (Exception e)
            {
                this.myxmltext = e.Message;
            }

            try
            {

                // A missing node or attribute anywhere in this block throws a
                // NullReferenceException. The catch below then blanks every extracted field and
                // returns false.
                XmlNode nComprobante = mydoc.SelectSingleNode("cfdi:Comprobante", nsmgr);
                this.totalroot = nComprobante.Attributes["total"].InnerText;
                if (this.totalroot.Contains("."))
                {
                    string[] mysplit = this.totalroot.Split('.');
                    string myfirstpart = mysplit[0];
                    string mysecondpart = mysplit[1];
                    // Pads to six digits and keeps the first two, which truncates instead of
                    // rounding. For example, "1234.5" becomes "50", giving "1234.50", and
                    // "1234.567" becomes "56", giving "1234.56". A total without a dot is kept
                    // unchanged.
                    mysecondpart = mysecondpart.PadRight(6, '0');
                    mysecondpart = mysecondpart.Substring(0, 2);
                    this.totalroot = myfirstpart + "." + mysecondpart;
                }

                XmlNode nReceptor = mydoc.SelectSingleNode("cfdi:Comprobante/cfdi:Receptor", nsmgr);
                // Attribute names are case-sensitive, and this method reads the lower-case forms
                // ("total", "rfc", "version", "noCertificadoSAT").
                this.receptorrfc = nReceptor.Attributes["rfc"].InnerText;

                XmlNode nComplemento;
                nComplemento = mydoc.SelectSingleNode("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", nsmgr);
                // mysealed and mysellocfd both receive selloCFD. SellaTimbra later takes the last
                // eight characters of mysealed.
                this.mysealed = nComplemento.Attributes["selloCFD"].InnerText;
                this.myuuid = nComplemento.Attributes["UUID"].InnerText;
                this.myversiontimbre = nComplemento.Attributes["version"].InnerText;
                this.myfechatimbrado = nComplemento.Attributes["FechaTimbrado"].InnerText;
                this.mysellocfd = nComplemento.Attributes["selloCFD"].InnerText;
                this.mysellosat = nComplemento.Attributes["selloSAT"].InnerText;
                this.myrfcprovcertif = nComplemento.Attributes["RfcProvCertif"].InnerText;
                this.mycertificadosat = nComplemento.Attributes["noCertificadoSAT"].InnerText;

                // Reads the certificate number from the configuration file and decrypts it,
                // because checkconfigitem defaults to decrypting.
                this.mycertificadocsd = this.checkconfigitem("nocertificado");

                // The chain has the form
                // "||version|UUID|FechaTimbrado|selloCFD|noCertificadoSAT||", with the fields in
                // exactly the order appended below.
                this.mycadenaoriginalcomplemento = "||";
                this.mycadenaoriginalcomplemento = this.mycadenaoriginalcomplemento + this.myversiontimbre + "|";
                this.mycadenaoriginalcomplemento = this.mycadenaoriginalcomplemento + this.myuuid + "|";
                this.mycadenaoriginalcomplemento = this.mycadenaoriginalcomplemento + this.myfechatimbrado + "|";
                this.mycadenaoriginalcomplemento = this.mycadenaoriginalcomplemento + this.mysellocfd + "|";
                this.mycadenaoriginalcomplemento = this.mycadenaoriginalcomplemento + this.mycertificadosat;
                this.mycadenaoriginalcomplemento = this.mycadenaoriginalcomplemento + "||";


                //Confirmación de Extracción
                this.mytimbrado = true;
                val = true;

            }
            catch (Exception e)
            {
                // mysealed, mycertificadocsd and mytimbrado are not reset here, so they may keep
                // values set before the failure.
                this.receptorrfc = "";
                this.totalroot = "";
                this.myuuid = "";
                this.mycadenaoriginalcomplemento = "";
                this.myversiontimbre = "";
                this.myfechatimbrado = "";
                this.mysellocfd = "";
                this.mysellosat = "";
                this.myrfcprovcertif = "";
                this.mycertificadosat = "";
                this.mycerror = this.mycerror + "UUID: " + e.Message;
                this.mycerror += System.Environment.NewLine;


            }

            mydoc = null;
            return val;
        }
        /// <summary>
        /// Reads one value from an invoice XML, selected by a short item name. It returns "" when
        /// the item is empty, matches no list, or cannot be read; read errors are also appended to
        /// mycerror.
        /// </summary>
        private string extraexml(string xml = "", string cItem = "")       //Funcion que extrae informacion del xml de acuerdo a un item dado    
        {

            // Each list starts with a comma, so a match always has an index above 0. The checks
            // below use a plain substring search against these lists.
            string comprobante = ",serie,folio,fecha,formadepago,condicionesdepago,subtotal,tipocambio,moneda,total,metododepago,tipodecomprobante,lugarexpedicion,sello,version,nocertificado,certificado";
            string emisorydomicilio = ",rfc,nombre,regimen,e.calle,e.noexterior,e.colonia,e.localidad,e.municipio,e.estado,e.pais,e.codigopostal,ex.calle,ex.noexterior,ex.colonia,ex.localidad,ex.municipio,ex.estado,ex.pais,ex.codigopostal";
            string receptorydomicilio = ",rfc,nombre,regimen,r.calle,r.noexterior,r.colonia,r.localidad,r.municipio,r.estado,r.pais,r.codigopostal";
            string timbre = ",uuid,fechatimbrado,sellocfd,nocertificadosat,sellosat,rfcprovcertif";
            string impuestos = ",totalimpuestostrasladados,totalimpuestosretenidos";
            string datoextraido = "";

            // An empty item returns at once, before any file is read.
            if (string.IsNullOrEmpty(cItem))
                return datoextraido;
            else
            {

                try
                {
                    
                    XmlDocument doc = new XmlDocument();
                    doc.Load((xml.IndexOf("\\") > 0 ? "" : mypathxml) + xml);
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
                    nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");

                    // List membership is tested case-insensitively, but GetAttribute uses cItem as
                    // given. The caller's casing must therefore match the attribute name in the
                    // file, for example "total" versus "Total".
                    if (comprobante.IndexOf(cItem.ToLower()) > 0)
                    {
                        // GetElementsByTagName matches the qualified name, so the file must
                        // literally use the cfdi prefix here, unlike the namespace-based XPath
                        // lookups.
                        XmlNodeList datos = doc.GetElementsByTagName("cfdi:Comprobante");
                        datoextraido = ((XmlElement)datos[0]).GetAttribute(cItem);
                    }
                    else if (emisorydomicilio.IndexOf(cItem.ToLower()) > 0)
                    {
                        XmlNodeList datos = doc.GetElementsByTagName("cfdi:Comprobante");
                        XmlNodeList Emisor = ((XmlElement)datos[0]).GetElementsByTagName("cfdi:Emisor");
                        XmlNodeList EDomicilio = ((XmlElement)Emisor[0]).GetElementsByTagName("cfdi:DomicilioFiscal");
                        XmlNodeList ExpedidoEn = ((XmlElement)Emisor[0]).GetElementsByTagName("cfdi:ExpedidoEn");

                        // "ex." selects ExpedidoEn, "e." selects DomicilioFiscal, and anything
                        // else selects Emisor itself. The attribute is the text after the first
                        // dot. For example, "e.calle" gives IndexOf 1, so the attribute is
                        // "calle". "rfc" has no dot, so -1 + 1 = 0 and the whole name is used.
                        datoextraido = ((XmlElement)(cItem.ToLower().StartsWith("ex.") ? ExpedidoEn[0] : cItem.ToLower().StartsWith("e.") ? EDomicilio[0] : Emisor[0])).GetAttribute(cItem.Substring(cItem.IndexOf(".") + 1));
                    }
                    else if (receptorydomicilio.IndexOf(cItem.ToLower()) > 0)
                    {
                        XmlNodeList datos = doc.GetElementsByTagName("cfdi:Comprobante");
                        XmlNodeList Receptor = ((XmlElement)datos[0]).GetElementsByTagName("cfdi:Receptor");
                        XmlNodeList RDomicilio = ((XmlElement)Receptor[0]).GetElementsByTagName("cfdi:Domicilio");
                        // Only "r."-prefixed items reach this branch, because the unprefixed ones
                        // were caught above. The value always comes from the Receptor's Domicilio
                        // element.
                        datoextraido = ((XmlElement)RDomicilio[0]).GetAttribute(cItem.Substring(cItem.IndexOf(".") + 1));
                    }
                    else if (timbre.IndexOf(cItem.ToLower()) > 0)
                    {
                        XmlNodeList datos = doc.GetElementsByTagName("cfdi:Comprobante");
                        // Searches every descendant of Comprobante, so the stamp is found inside
                        // Complemento without naming the path.
                        XmlNodeList Complemento = ((XmlElement)datos[0]).GetElementsByTagName("tfd:TimbreFiscalDigital");
                        datoextraido = ((XmlElement)Complemento[0]).GetAttribute(cItem);
                    }
                    else if (impuestos.IndexOf(cItem.ToLower()) > 0)
                    {
                        XmlNodeList datos = doc.GetElementsByTagName("cfdi:Comprobante");
                        // SelectNodes with the manager returns only Impuestos elements that are
                        // direct children of Comprobante, not the nested Impuestos inside concept
                        // lines.
                        XmlNodeList Impuestos = ((XmlElement)datos[0]).SelectNodes("cfdi:Impuestos", nsmgr);
                        datoextraido = ((XmlElement)Impuestos[0]).GetAttribute(cItem);
                    }

                }
                catch (Exception e)
                {
                    // Errors accumulate in mycerror, and the method still returns whatever
                    // datoextraido holds, normally "".
                    this.mycerror += e.Message;
                    this.mycerror += System.Environment.NewLine;
                    this.mycerror = this.mycerror + cItem + ": es un dato inválido, verifique....";
                    this.mycerror += System.Environment.NewLine;
                }

                return datoextraido;
            }
        }
        /// <summary>
        /// Stores the emitter RFC in _RFC from the capitalised "Rfc" attribute and returns true on
        /// success. Any load or lookup failure leaves _RFC empty and returns false.
        /// </summary>
        private bool checkxmlrfc()      //Extraer RFC del XML
        {
            bool val = false;
            // The outer try catches a failed Load, labelled "CheckXML". The inner try catches a
            // missing Emisor element or Rfc attribute, labelled "RFC".
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
                nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");

                try
                {
                    XmlNode Emisor = doc.SelectSingleNode("cfdi:Comprobante/cfdi:Emisor", nsmgr);
                    this._RFC = Emisor.Attributes["Rfc"].InnerText;
                    val = true;
                }
                catch (Exception e)
                {
                    this.mycerror = this.mycerror + "RFC: " + e.Message;
                    this.mycerror += System.Environment.NewLine;
                    this._RFC = "";
                }

            }
            catch (Exception e)
            {
                this.mycerror = this.mycerror + "CheckXML: " + e.Message;
                this.mycerror += System.Environment.NewLine;
                this._RFC = "";
            }



            return val;
        }
        /// <summary>
        /// Same as checkxmlrfc but reads the lower-case "rfc" attribute. Here Load is outside the
        /// try, so a bad path or malformed file throws to the caller.
        /// </summary>
        private bool checkxmlrfc32()      //Extraer RFC del Complemento Fiscal Digital de XML Versión 3.2
        {
            bool val = false;

            XmlDocument doc = new XmlDocument();
            doc.Load((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
            nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");

            try
            {
                XmlNode Emisor = doc.SelectSingleNode("cfdi:Comprobante/cfdi:Emisor", nsmgr);
                this._RFC = Emisor.Attributes["rfc"].InnerText;
                val = true;
            }
            catch (Exception e)
            {
                this.mycerror = this.mycerror + "RFC: " + e.Message;
                this.mycerror += System.Environment.NewLine;
                this._RFC = "";
            }
            
            

            return val;
        }
        /// <summary>
        /// Returns true only when the stamp node exists and has a non-empty UUID. A missing node or
        /// attribute makes the lookup throw, which the catch turns into false.
        /// </summary>
        private bool checkxmltimbrado()      //Extraer UUID del XML
        {
            string uuid = "";
            bool mycheck = true;
            XmlDocument doc = new XmlDocument();
            // Load failures are not caught here and reach the caller.
            doc.Load((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
            nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
            try
            {
                XmlNode _Timbre = doc.SelectSingleNode("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", nsmgr);
                uuid = _Timbre.Attributes["UUID"].InnerText;
                if (string.IsNullOrEmpty(uuid))
                    mycheck = false;

            }
            catch
            {
                mycheck = false;

            }

            return mycheck;
        }
        /// <summary>
        /// Works like checkxmltimbrado, but also stores the UUID in myuuid and resets
        /// mytransactionid to 0 once the attribute is found, even when its value is empty.
        /// </summary>
        private bool extraexmluuid()      //Extraer UUID del XML
        {
            string uuid = "";
            bool mycheck = true;
            XmlDocument doc = new XmlDocument();
            doc.Load((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
            nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
            try
            {
                XmlNode _Timbre = doc.SelectSingleNode("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", nsmgr);
                this.myuuid = _Timbre.Attributes["UUID"].InnerText;
                uuid = this.myuuid;
                this.mytransactionid = 0;
                if (string.IsNullOrEmpty(uuid))
                    mycheck = false;

            }
            catch
            {
                mycheck = false;

            }

            return mycheck;
        }
        /// <summary>
        /// Only the root's capitalised Sello attribute is inspected. The result is true when it is
        /// present and non-empty, and the stamp node is not examined.
        /// </summary>
        private bool checkxmlselladotimbrado()      //Funcion que checa que el xml ya este sellado y timbrado
        {
            string sello = "";
            bool mycheck = true;
            XmlDocument doc = new XmlDocument();
            doc.Load((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("cfdi", "http://www.sat.gob.mx/cfd/3");
            nsmgr.AddNamespace("tfd", "http://www.sat.gob.mx/TimbreFiscalDigital");
            try
            {
                XmlNode _Cfdi = doc.SelectSingleNode("cfdi:Comprobante", nsmgr);
                // A missing Sello attribute yields null, and InnerText on it throws, so the catch
                // returns false.
                sello = _Cfdi.Attributes["Sello"].InnerText;
                if (string.IsNullOrEmpty(sello))
                    mycheck = false;

            }
            catch
            {
                mycheck = false;

            }

            return mycheck;
        }

        /// <summary>
        /// Returns true only when rfc is non-empty and equals the decrypted rfc attribute of
        /// DatosGenerales/Emisor in the configuration file. If the configuration cannot be read,
        /// cConfiguracion stays "" and the comparison is false.
        /// </summary>
        private bool checkconfigrfc(string rfc)     //Funcion para ver si el rfc de la configuracion es correcta con el rfc del xml
        {
            string cConfiguracion = "";
            if (string.IsNullOrEmpty(rfc))
                return false;
            else
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(mypathbin + this.myconfig);

                    XmlNodeList datosgenerales = doc.GetElementsByTagName("DatosGenerales");
                    XmlNodeList emisorx = ((XmlElement)datosgenerales[0]).GetElementsByTagName("Emisor");
                    cConfiguracion = ((XmlElement)emisorx[0]).GetAttribute("rfc");
                    // The stored value is Base64 ciphertext. An empty attribute decrypts to ""
                    // without touching the cipher.
                    cConfiguracion = this.Desencriptar(cConfiguracion);
                }
                catch
                {
                    this.mycerror += "Validación del RFC: Es incorrecto el RFC, no es válido...";
                    this.mycerror += System.Environment.NewLine;
                }

                return (cConfiguracion == rfc);
            }
        }
        /// <summary>
        /// Reads one value from the configuration file, mypathbin + myconfig, and decrypts it
        /// unless lencripta is false. Unknown items return "", and failures are appended to
        /// mycerror.
        /// </summary>
        private string checkconfigitem(string cItem, bool lencripta = true)     //Funcion que extrae informacion del config y xml de acuerdo a un item dado    
        {

            // The lists are searched as substrings and case-sensitively, since there is no ToLower
            // here. Tests run in the order emisor, domicilio, certificado, expedicion, and the
            // first hit wins.
            string domicilio = ",calle,noexterior,nointerior,colonia,localidad,referencia,municipio,estado,pais,codigopostal";
            string emisor = ",rfc,nombre,regimen";
            string certificado = ",contrasenia,nocertificado,certificado,serial";
            string expedicion = ",lugarexpedicion,version";

            string datoextraido = "";
            if (string.IsNullOrEmpty(cItem))
                return datoextraido;
            else
            {

                try
                {
                    
                    XmlDocument doc = new XmlDocument();
                    doc.Load(mypathbin + this.myconfig);

                    // For example, "regimen" is found at index 10 of emisor and is read from
                    // DatosGenerales/Emisor.
                    if (emisor.IndexOf(cItem) > 0)
                    {
                        XmlNodeList datosgenerales = doc.GetElementsByTagName("DatosGenerales");
                        XmlNodeList emisorx = ((XmlElement)datosgenerales[0]).GetElementsByTagName("Emisor");
                        
                        if(lencripta)
                            datoextraido = this.Desencriptar(((XmlElement)emisorx[0]).GetAttribute(cItem));
                        else
                            datoextraido = ((XmlElement)emisorx[0]).GetAttribute(cItem);

                    }

                    else if (domicilio.IndexOf(cItem) > 0 )
                    {
                        XmlNodeList datosgenerales = doc.GetElementsByTagName("DatosGenerales");
                        XmlNodeList emisorx = ((XmlElement)datosgenerales[0]).GetElementsByTagName("Emisor");
                        // The domicile is read from DomicilioFiscal under the Emisor element, not
                        // from DatosGenerales directly.
                        XmlNodeList df = ((XmlElement)emisorx[0]).GetElementsByTagName("DomicilioFiscal");
                        
                        if(lencripta)
                            datoextraido = this.Desencriptar(((XmlElement)df[0]).GetAttribute(cItem));
                        else
                            datoextraido = ((XmlElement)df[0]).GetAttribute(cItem);
                    }
                    else if (certificado.IndexOf(cItem) > 0)
                    {
                        XmlNodeList datosgenerales = doc.GetElementsByTagName("DatosGenerales");
                        XmlNodeList cert = ((XmlElement)datosgenerales[0]).GetElementsByTagName("Certificado");

                        if(lencripta)
                            datoextraido = this.Desencriptar(((XmlElement)cert[0]).GetAttribute(cItem));
                        else
                            datoextraido = ((XmlElement)cert[0]).GetAttribute(cItem);
                    }
                    else if (expedicion.IndexOf(cItem) > 0)
                    {
                        // Items in the expedicion list are attributes of DatosGenerales itself.
                        XmlNodeList datosgenerales = doc.GetElementsByTagName("DatosGenerales");

                        if(lencripta)
                            datoextraido = this.Desencriptar(((XmlElement)datosgenerales[0]).GetAttribute(cItem));
                        else
                            datoextraido = ((XmlElement)datosgenerales[0]).GetAttribute(cItem);
                    }
                }
                catch (Exception e)
                {
                    this.mycerror += e.Message;
                    this.mycerror += System.Environment.NewLine;
                    this.mycerror = this.mycerror + cItem + ": es un dato inválido, verifique....";
                    this.mycerror += System.Environment.NewLine;
                }


                
                return datoextraido;
            }
        }

        /// <summary>
        /// Resets the per-document state, then reloads expedition place and regime from the
        /// configuration.
        /// </summary>
        private void clearValues()
        {
            this.historialdecambios();
            this.mytimbrado = false;
            this.mytoken = 0;
            this.mytokentimbrado = 0;
            this.mysealed = "";
            this.myerror = 0;
            // mycerror is cleared before the checkconfigitem calls below, so configuration errors
            // raised during the reset survive it.
            this.mycerror = "";
            this.mycadenaoriginal = "";
            this.myobtenertimbrado = "";
            this.myuuid = "";
            this.receptorrfc = "";
            this.totalroot = "";
            this.mycadenaoriginalcomplemento = "";
            this.myversiontimbre = "";
            this.myfechatimbrado = "";
            this.mysellocfd = "";
            this.mysellosat = "";
            this.myrfcprovcertif = "";
            this.mycertificadosat = "";
            this.myxmltext = "";
            this.mycodesha = "";
            this.INTEGRATOR_ID = "<INTEGRATOR_ID>";
            this.mydll = this.INTEGRATOR_ID.IndexOf("-82834443f219") > 0 ? "WCFDI.pruebas" : "WCFDI.producción";
            this.mydll = "WCFDI.producción";
            this.myauthor = "Ing. Pedro Ramírez Soto";
            this.mycompany = "Proveedora Ejemplo";
            this.mymail = "soporte@proveedor.example";

            // These reads run on every reset, so every clearValues call loads the configuration
            // file twice.
            this.mylugarexpedicion = this.checkconfigitem("lugarexpedicion", true);
            this.myregimen = this.checkconfigitem("regimen", true);

            

            // myestatusclientes must hold at least 15 entries and myestatustimbrado at least 4, or
            // these assignments throw IndexOutOfRangeException.
            this.myestatusclientes[0] = "";
            this.myestatusclientes[1] = "";
            this.myestatusclientes[2] = "";
            this.myestatusclientes[3] = "";
            this.myestatusclientes[4] = "";
            this.myestatusclientes[5] = "";
            this.myestatusclientes[6] = "";
            this.myestatusclientes[7] = "";
            this.myestatusclientes[8] = "";
            this.myestatusclientes[9] = "";
            this.myestatusclientes[10] = "";
            this.myestatusclientes[11] = "";
            this.myestatusclientes[12] = "";
            this.myestatusclientes[13] = "";
            this.myestatusclientes[14] = "";

            this.myestatustimbrado[0] = "";
            this.myestatustimbrado[1] = "";
            this.myestatustimbrado[2] = "";
            this.myestatustimbrado[3] = "";
        }
        /// <summary>
        /// Encrypts text with the fixed parameters that Desencriptar also uses, which a round trip
        /// requires. The result is Base64.
        /// </summary>
        private string Encriptar(string textoQueEncriptaremos)
        {
            return Encriptarori(textoQueEncriptaremos, "<PASSPHRASE>", "<SALT>", "MD5", 1, "@1B2c3D4e5F6g7H8", 128);
        }
        private string Encriptarori(string textoQueEncriptaremos, string passBase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            byte[] Bytes = Encoding.UTF8.GetBytes(textoQueEncriptaremos);

            // PasswordDeriveBytes with MD5 and one iteration gives keySize / 8 = 128 / 8 = 16 key
            // bytes. The 16-character ASCII vector gives 16 bytes, matching Rijndael's default
            // 128-bit block.
            PasswordDeriveBytes DerivaPass = new PasswordDeriveBytes(passBase, saltValueBytes, hashAlgorithm, passwordIterations);
            byte[] KeyBytes = DerivaPass.GetBytes(keySize / 8);

            RijndaelManaged algoritmo = new RijndaelManaged();
            algoritmo.Mode = CipherMode.CBC;
            ICryptoTransform DeCrypTransform = algoritmo.CreateEncryptor(KeyBytes, initVectorBytes);

            MemoryStream Memoria = new MemoryStream();
            CryptoStream DeCryptStream = new CryptoStream(Memoria, DeCrypTransform, CryptoStreamMode.Write);

            DeCryptStream.Write(Bytes, 0, Bytes.Length);
            // FlushFinalBlock writes the padded last block. Without it, the final partial block
            // would be missing from the ciphertext.
            DeCryptStream.FlushFinalBlock();

            byte[] CipherTextBytes = Memoria.ToArray();

            Memoria.Close();
            DeCryptStream.Close();

            string StringEncriptado = Convert.ToBase64String(CipherTextBytes);
            return StringEncriptado;
        }
        /// <summary>
        /// Empty or null input returns "" without decoding. Non-Base64 input makes
        /// Convert.FromBase64String throw to the caller.
        /// </summary>
        private string Desencriptar(string textoEncriptado)
        {
            if (string.IsNullOrEmpty(textoEncriptado))
                return "";
            else
                return Desencriptarori(textoEncriptado, "<PASSPHRASE>", "<SALT>", "MD5", 1, "@1B2c3D4e5F6g7H8", 128);
        }
        private string Desencriptarori(string textoEncriptado, string passBase, string saltValue, string hashAlgorithm, int passwordIterations, string initVector, int keySize)
        {
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(saltValue);
            byte[] CipherTextBytes = Convert.FromBase64String(textoEncriptado);

            PasswordDeriveBytes DerivaPass = new PasswordDeriveBytes(passBase, saltValueBytes, hashAlgorithm, passwordIterations);
            byte[] KeyBytes = DerivaPass.GetBytes(keySize / 8);


            RijndaelManaged algoritmo = new RijndaelManaged();
            algoritmo.Mode = CipherMode.CBC;
            ICryptoTransform DeCrypTransform = algoritmo.CreateDecryptor(KeyBytes, initVectorBytes);

            MemoryStream Memoria = new MemoryStream(CipherTextBytes);
            CryptoStream DeCryptStream = new CryptoStream(Memoria, DeCrypTransform, CryptoStreamMode.Read);

            // Plaintext is never longer than the padded ciphertext, so a buffer of the
            // ciphertext's length is enough, and ByteCount trims it to what was read.
            byte[] Bytes = new byte[CipherTextBytes.Length];
            int ByteCount = DeCryptStream.Read(Bytes, 0, Bytes.Length);

            Memoria.Close();
            DeCryptStream.Close();

            string StringEncriptado = Encoding.UTF8.GetString(Bytes, 0, ByteCount);
            return StringEncriptado;
        }

        /// <summary>
        /// Obtains a session token for RFC. It returns "" on success with Token set through ref, or
        /// the fault description or exception message on failure, leaving Token unchanged.
        /// </summary>
        private string CrearToken(string RFC, long Transaction, ref string Token)
        {
            string error = string.Empty;
            try
            {
                // Sets the protocols for the whole process, not just this client.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls |
                                                               SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                using (SrvSecurity.SeguridadClient sc = new SrvSecurity.SeguridadClient())
                {
                    // The service may update Transaction through ref. The session value is joined
                    // with INTEGRATOR_ID as "id|session" and passed to the external Hash.
                    string UUIDSesion = sc.ObtenerToken(RFC, ref Transaction);
                    string TokenUUIDIntegrador = String.Format("{0}|{1}", INTEGRATOR_ID, UUIDSesion);
                    Token = GarraRia.WS.Seguridad.Generador.Hash(TokenUUIDIntegrador);
                }
            }
            catch (FaultException<SrvSecurity.FallaServicio> fex)
            {                
                error = fex.Detail.Descripcion;
            }
            catch (FaultException<SrvSecurity.FallaSesion> fex)
            {
                error = fex.Detail.Descripcion;
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return error;
        }
        /// <summary>
        /// Returns the SHA-256 digest of the encoded text as 64 lower-case hex characters.
        /// BitConverter separates bytes with dashes, and those are removed.
        /// </summary>
        private string Hash(string ToHash)
        {
            System.Text.Encoder enc = Encoding.UTF8.GetEncoder();
            // The byte buffer has one byte per character.
            byte[] TokenBytes = new byte[ToHash.Length];
            enc.GetBytes(ToHash.ToCharArray(), 0, ToHash.Length, TokenBytes, 0, true);
            using(SHA256 sha256 = new SHA256CryptoServiceProvider())
            {
                byte[] TokenHasheado = sha256.ComputeHash(TokenBytes);
                return BitConverter.ToString(TokenHasheado).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Sends the current myxml file for sealing and stamping. A file that already has a Sello
        /// is rejected with a message in mycerror.
        /// </summary>
        private void SellaTimbra()
        {
            //Este tipo de comprobante no tiene timbre y/o no está sellado
            if (this.checkxmlselladotimbrado())
            {
                this.mycerror += "El documento está sellado, verifique...";
                this.mycerror += System.Environment.NewLine;
            }
            else
            {

                Random generador = new Random();
                long transaccion = generador.Next();
                string Token = GarraRia.WS.Seguridad.Generador.Token(this._RFC, this.INTEGRATOR_ID);
                SrvInvoices.ComprobanteXML cfdi = new SrvInvoices.ComprobanteXML();
                // The backup is named "ONLY_" + original name in the same folder. Moving rather
                // than copying means the original path is empty until the service result is
                // written back.
                StringBuilder sbFilename = new StringBuilder(Path.GetFileName((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml));
                StringBuilder sbPath = new StringBuilder(Path.GetDirectoryName((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml));
                StringBuilder sbNewFullName = new StringBuilder(string.Format("{0}\\{1}{2}", sbPath, "ONLY_", sbFilename));
                File.Move((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml, sbNewFullName.ToString());  // Antes de consumir el servicio se hace un Respaldo del XML a sellar y/o timbrar

                // The service receives the file text as UTF-8.
                using (StreamReader reader = new StreamReader(sbNewFullName.ToString(), Encoding.UTF8))
                {
                    cfdi.DatosXML = reader.ReadToEnd();
                    reader.Close();
                }

                transaccion = generador.Next();
                using (SrvInvoices.ComprobantesClient cfdiClient = new SrvInvoices.ComprobantesClient())
                {
                    try
                    {
                        // cfdi and transaccion are passed by ref. The service returns the stamped
                        // XML in cfdi.DatosXML and may change the transaction number, which is
                        // then narrowed to int for both token fields.
                        garraRia.SrvInvoices.AdvertenciasValidacion avisos = cfdiClient.SellaTimbraXML(ref cfdi, this._RFC, Token, ref transaccion);
                        this.mytoken = (int)transaccion;
                        this.mytokentimbrado = this.mytoken;

                        // The stamped XML overwrites the original path, with false meaning no
                        // append. Its existence is what the check after the service block uses.
                        using (StreamWriter writer = new StreamWriter((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml, false, Encoding.UTF8))
                        {
                            writer.Write(cfdi.DatosXML);
                            writer.Flush();
                            writer.Close();

                            // Se eliminan los XML que se consumieron para el timbre fiscal digital
                            if (!this.myrespaldo)
                                File.Delete(sbNewFullName.ToString());

                            // Complemento Timbre Fiscal Digital
                            if (this.extraetimbre(this.myxml))
                            {
                                nombreqrcode();

                                //se crea el código bidimencional
                                var cadenaqr = "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?";
                                cadenaqr = cadenaqr + "&id=" + this.myuuid;
                                cadenaqr = cadenaqr + "&re=" + this.checkconfigitem("rfc");
                                cadenaqr = cadenaqr + "&rr=" + this.receptorrfc;
                                cadenaqr = cadenaqr + "&tt=" + this.totalroot;
                                // Takes the last eight characters of the CFD seal. The seal must
                                // be at least eight characters long, or Substring throws into the
                                // generic catch below.
                                cadenaqr = cadenaqr + "&fe=" + this.mysealed.Substring(this.mysealed.Length - 8, 8);

                                this.myqrcode = cadenaqr;

                                // The query text is drawn into the file named by
                                // cfilebidimensional, which nombreqrcode is called just before to
                                // set, and then converted by convertjpeg.
                                FastQRCode(cadenaqr, this.cfilebidimensional);
                                convertjpeg();
                            }


                        }
                    }
                    catch (FaultException<SrvInvoices.FallaServicio> fex)
                    {
                        this.mycerror += fex.Detail.Descripcion;
                        this.mycerror += System.Environment.NewLine;
                    }
                    catch (FaultException<SrvInvoices.FallaSesion> fex)
                    {
                        // On this message a new token is generated into the local variable, and
                        // the error is still recorded.
                        if (fex.Detail.Descripcion.Contains("El Token no es válido o ya expiró"))
                        {
                            Token = GarraRia.WS.Seguridad.Generador.Token(this._RFC, this.INTEGRATOR_ID);
                        }
                        this.mycerror += fex.Detail.Descripcion;
                        this.mycerror += System.Environment.NewLine;
                    }
                    catch (FaultException<SrvInvoices.FallaValidacion> fex)
                    {
                        this.mycerror += fex.Detail.Descripcion;
                        this.mycerror += System.Environment.NewLine;
                    }
                    catch (Exception ex)
                    {
                        this.mycerror += ex.Message;
                        this.mycerror += System.Environment.NewLine;
                    }
                }

                // Si el servicio no devolvió el comprobante, el respaldo vuelve a su nombre
                if (!File.Exists((this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml))
                    File.Move(sbNewFullName.ToString(), (this.myxml.IndexOf("\\") > 0 ? "" : mypathxml) + this.myxml);

            }
        }

    }

}
