/*
 * Holds the state that the class's other members share: file paths, credentials, XML namespace
 * URIs, flags and the string results of sealing and stamping, plus two helpers. convertjpeg
 * rewrites the image named by cfilebidimensional as a JPEG next to it and repoints that field at
 * the new file. historialdecambios fills myhistorial with a dated change log and sets myversion.
 */
using System;
using System.IO;
using System.Text;
using System.Security;
using System.Drawing;
using System.Drawing.Imaging;
using System.ServiceModel;
using System.Net.Security;
using System.EnterpriseServices;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace garraRia
{
    public partial class wcfdi : ServicedComponent
	{        
        /// <summary>
        /// Does nothing while mybmp is true. Otherwise the image is decoded from bytes already read
        /// into memory, so the source file is not held open by the decoder. That lets the output
        /// overwrite it when both have the same path, and lets it be deleted afterwards.
        /// </summary>
        private void convertjpeg()
        {
            if (mybmp)
                return;

            // Example: a source of C:\x\qr.bmp yields directory C:\x, name qr and extension .BMP,
            // so the output path is C:\x\qr.jpg.
            StringBuilder myfilename = new StringBuilder(Path.GetFileNameWithoutExtension(cfilebidimensional));
            StringBuilder mydirectory = new StringBuilder(Path.GetDirectoryName(cfilebidimensional));
            // The extension is upper-cased so that the later comparison matches .jpg in any letter
            // case.
            StringBuilder myextension = new StringBuilder(Path.GetExtension(cfilebidimensional).ToUpper());
            StringBuilder mynewjpg = new StringBuilder( String.Format("{0}\\{1}.{2}", mydirectory,myfilename, "jpg"));

            using (System.Drawing.Image myimage = Image.FromStream(new MemoryStream(File.ReadAllBytes(cfilebidimensional))))
            using (FileStream myjpg = File.Create(mynewjpg.ToString())) myimage.Save(myjpg, System.Drawing.Imaging.ImageFormat.Jpeg);
            // A source that is already .jpg has the same path as the output and has just been
            // overwritten, so it is kept. Any other extension, .jpeg included, names a different
            // file, and that file is removed.
            if (myextension.ToString() != ".JPG")
                File.Delete(cfilebidimensional);
            // From here on, the other members see the JPEG path instead of the original image.
            cfilebidimensional = mynewjpg.ToString();
        }

        /// <summary>
        /// Replaces any earlier text in myhistorial rather than adding to it. Each entry is a
        /// bracketed date line followed by lines marked + for added, * for changed and - for
        /// removed, and a blank line separates the entries.
        /// </summary>
        private void historialdecambios()
        {
            // Iniciar Historial de Actualizaciones Disponibles
            myhistorial = "NORVOVO © 2017" + CRLF;
            myhistorial += "SERVICIOS TECNICOS DEMO" + CRLF + CRLF;
            myhistorial += "[2017.10.23]" + CRLF;
            myhistorial += "  Inicio de Historial de Actualizaciones" + CRLF;
            myhistorial += "  + myhistorial" + CRLF + CRLF;
            myhistorial += "[2017.10.24]" + CRLF;
            myhistorial += "  * Revisión de creación XML - Relacionados" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2018.01.05]" + CRLF;
            myhistorial += "  * Comercio Exterior" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2018.01.07]" + CRLF;
            myhistorial += "  * Revisión de creación XML - Comercio Exterior" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2018.01.13]" + CRLF;
            myhistorial += "  * Revisión de creación XML - Token - Ecodex" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2018.01.26]" + CRLF;
            myhistorial += "  + Adicion variable lógica - myv32" + CRLF;
            myhistorial += "  * Se incrementa a 4000 nodos Relacionados" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2018.04.18]" + CRLF;
            myhistorial += "  * Se modifica libreria para uso con MSVC 2015" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2018.04.25]" + CRLF;
            myhistorial += "  * Se adiciona addenda MABE" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2019.03.26]" + CRLF;
            myhistorial += "  * Se adiciona función para TRUMPF" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2021.10.10]" + CRLF;
            myhistorial += "  * Se adiciona complemento CartaPorte" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2021.11.03]" + CRLF;
            myhistorial += "  * Se Generan pruebas CartaPorte con datos de Traslado" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2022.02.12]" + CRLF;
            myhistorial += "  * Se crea modulo para addenda Chedraui" + CRLF;
            myhistorial += "  " + CRLF;
            myhistorial += "[2023.02.15]" + CRLF;
            myhistorial += "  - Se elimina variable lógica - myv32" + CRLF;
            myhistorial += "  " + CRLF;

            // The version string is set separately from the change log text and is not derived
            // from it.
            myversion = "NORVOVO © 2022 v5.0";
        }

        private bool initproy = false;

        private string _RFC = "";
        private string __rfc = "";

        private string receptorrfc = "";
        private string totalroot = "";

        /// <summary>
        /// Keeps this literal until another member assigns a real value.
        /// </summary>
        private string INTEGRATOR_ID = "YOUR_INTEGRATOR_ID";
        /// <summary>
        /// The certificate file name is relative and its password starts empty, so both must be set
        /// before a certificate can be loaded from them.
        /// </summary>
        private string mypfx = "norvovo.pfx";
        private string mypsw = "";
        private string myconfig = "efactura.xml";
        private string myxml = "";

        private string prefijo = "";
        /// <summary>
        /// Namespace URIs for the main document and its complements, with prefijo holding the
        /// element prefix.
        /// </summary>
        private string namespaceURI = "http://www.sat.gob.mx/cfd/3";
        private string namespaceURIlocal = "http://www.sat.gob.mx/implocal";
        private string namespaceURIine = "http://www.sat.gob.mx/ine";
        private string namespaceURIcomexterior = "http://www.sat.gob.mx/ComercioExterior11";
        private string namespaceURIpagos = "http://www.sat.gob.mx/Pagos";
        private string namespaceURInomina = "http://www.sat.gob.mx/nomina12";
        private string namespaceURIdetallista = "http://www.sat.gob.mx/detallista";
        private string namespaceURIcartaporte = "http://www.sat.gob.mx/CartaPorte20";
        private string namespaceURIparcialconstruccion = "http://www.sat.gob.mx/servicioparcialconstruccion";

        private bool myrespaldo = false;
        private long mytransactionid = 0;
        /// <summary>
        /// Platform line break that historialdecambios uses to join its lines.
        /// </summary>
        private string CRLF = System.Environment.NewLine;

        public bool mynomina = false;
        public bool mytimbrado = false;
        /// <summary>
        /// Starts true, which makes convertjpeg return at once until a caller clears it.
        /// </summary>
        public bool mybmp = true;

        public int mytoken = 0;
        public int mytokentimbrado = 0;
        public int myerror = 0;

        public bool myxailer = false;
        public bool myv32 = false;

        public string myqrcode = "";
        public string mycerror = "";
        public string mysealed = "";
        public string mycadenaoriginal = "";
        public string myuuid = "";
        public string mycadenaoriginalcomplemento = "";
        public string myversiontimbre = "";
        public string myfechatimbrado = "";
        public string mysellocfd = "";
        public string mysellosat = "";
        public string mycertificadosat = "";
        public string mycertificadocsd = "";
        public string mylugarexpedicion = "";
        public string myrfcprovcertif = "";
        public string myxmltext = "";
        public string mydll = "";
        public string mycodesha = "";
        public string myhistorial = "";

        /// <summary>
        /// Relative paths, so they resolve against the process working directory.
        /// </summary>
        public string mypathbin = ".\\bin\\";
        public string mypathxml = ".\\xml\\";
        
        /// <summary>
        /// Input path for convertjpeg, which replaces it with the path of the JPEG it writes.
        /// </summary>
        public string cfilebidimensional = "";
        public string cfilexml = "";

        /// <summary>
        /// The fixed sizes of 15 and 4 slots are filled with empty strings, so reading any slot in
        /// range gives "" and not null.
        /// </summary>
        public string[] myestatusclientes = { "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
        public string[] myestatustimbrado = { "", "", "", "" };

        public string myregimen = "";
        public string myobtenertimbrado = "";

        public string myauthor = "";
        public string mycompany = "";
        public string myversion = "";
        public string mymail = "";
        public string mydebug = "";
    }
}
