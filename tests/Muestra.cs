using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace garraRia.Tests
{
    // Each test runs as a host does: in its own copy of the sample working folder (bin\ settings, xml\ files),
    // with the stand-ins of stubs/ (norvovo33.dll, libqrcode.so, the Ecodex server that run.sh starts).
    public abstract class Muestra : IDisposable
    {
        /// <summary>
        /// These must match the issuer settings and certificate copied from sample/bin. The tests
        /// compare the job output against them.
        /// </summary>
        protected const string Rfc = "AAA010101AAA";
        protected const string NoCertificado = "30001000000500003416";
        /// <summary>
        /// Sello, NoCertificado and Certificado are present but empty, so the jobs have attributes
        /// to fill. There is no Complemento, so the file is not stamped. "Importe='0'/&gt;" and
        /// "&lt;cfdi:Impuestos T" each occur once, which the Replace calls in the tests rely on.
        /// </summary>
        protected const string Cfdi = "<?xml version='1.0' encoding='utf-8'?><cfdi:Comprobante xmlns:cfdi='http://www.sat.gob.mx/cfd/3' Version='3.3' Fecha='2026-12-01T10:00:00' Sello='' NoCertificado='' Certificado='' SubTotal='200.00' Moneda='MXN' TipoCambio='1' Total='232.00' TipoDeComprobante='I' LugarExpedicion='64000'><cfdi:Emisor Rfc='AAA010101AAA' Nombre='EMPRESA DE PRUEBA SA DE CV' RegimenFiscal='601'/><cfdi:Receptor Rfc='XAXX010101000' UsoCFDI='G03'/><cfdi:Conceptos><cfdi:Concepto Cantidad='2' Unidad='Pieza' Descripcion='Tornillo' ValorUnitario='100.00' Importe='200.00'/><cfdi:Concepto Cantidad='1' Unidad='Caja' Descripcion='Tuerca' ValorUnitario='0' Importe='0'/></cfdi:Conceptos><cfdi:Impuestos TotalImpuestosTrasladados='32.00'/></cfdi:Comprobante>";
        /// <summary>
        /// This string carries its own closing tag because it replaces the CFDI's
        /// "&lt;/cfdi:Comprobante&gt;". The last 8 characters of SelloCFD, ABCD1234, are the fe= of
        /// the verification URL.
        /// </summary>
        protected const string Timbre = "<cfdi:Complemento><tfd:TimbreFiscalDigital xmlns:tfd='http://www.sat.gob.mx/TimbreFiscalDigital' Version='1.1' UUID='6F3E2A10-4C5B-4D7E-9A8B-1C2D3E4F5A6B' FechaTimbrado='2026-12-01T10:05:00' RfcProvCertif='EPR070604AB8' SelloCFD='c2VsbG8gZGVsIGVtaXNvcg==ABCD1234' NoCertificadoSAT='20001000000300022323' SelloSAT='c2VsbG8gZGVsIFNBVA=='/></cfdi:Complemento></cfdi:Comprobante>";
        /// <summary>
        /// Top-level name|value pairs are split on '|', and a node's attributes are
        /// name&lt;::&gt;value inside one value. A name may repeat, as Concepto does. The numbers
        /// add up: 2 × 50.00 + 100.00 = 200.00, 200.00 × 0.16 = 32.00, and 200.00 + 32.00 = 232.00.
        /// </summary>
        protected const string Pares = "Serie|A|Folio|7|Fecha|2026-12-01T10:00:00|FormaPago|01|SubTotal|200.00|Moneda|MXN|Total|232.00|TipoDeComprobante|I|MetodoPago|PUE"
            + "|Receptor|Rfc<::>XAXX010101000<::>Nombre<::>Publico en general<::>UsoCFDI<::>G03"
            + "|Concepto|ClaveProdServ<::>31161500<::>Cantidad<::>2<::>ClaveUnidad<::>H87<::>Descripcion<::>Tornillo<::>ValorUnitario<::>50.00<::>Importe<::>100.00"
            + "|Concepto|ClaveProdServ<::>31161700<::>Cantidad<::>1<::>ClaveUnidad<::>H87<::>Descripcion<::>Tuerca<::>ValorUnitario<::>100.00<::>Importe<::>100.00"
            + "|TotalImpuestosTrasladados|32.00|Traslado|Impuesto<::>002<::>TipoFactor<::>Tasa<::>TasaOCuota<::>0.160000<::>Importe<::>32.00";

        /// <summary>
        /// xunit builds a new instance for each fact, so each test gets a fresh object on which
        /// initwcfdi has not run yet.
        /// </summary>
        protected readonly wcfdi w = new wcfdi();
        /// <summary>
        /// A unique folder per test keeps runs from seeing each other's files.
        /// </summary>
        readonly string carpeta = Path.Combine(Path.GetTempPath(), "wcfdi-" + Guid.NewGuid().ToString("N"));

        static Muestra()
        {
            // The code appends "norvovo33.dll" to the base folder, which .NET ends with a separator; the test domain
            // that xunit makes under Mono has none
            var setup = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance);
            ((AppDomainSetup)setup.GetValue(AppDomain.CurrentDomain)).ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        }

        protected Muestra()
        {
            Directory.CreateDirectory(Path.Combine(carpeta, "xml"));
            Directory.CreateDirectory(Path.Combine(carpeta, "bin"));
            // Only bin is filled. The xml folder starts empty, so each test writes its own inputs.
            foreach (string archivo in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample", "bin")))
                File.Copy(archivo, Path.Combine(carpeta, "bin", Path.GetFileName(archivo)));
            // The jobs resolve ".\bin" and ".\xml" from the current directory. That directory is
            // process-wide, which is why parallel tests are disabled for the assembly.
            Environment.CurrentDirectory = carpeta;
        }

        public void Dispose()
        {
            Directory.Delete(carpeta, true);
        }

        protected string Ruta(string relativa)
        {
            return Path.Combine(carpeta, relativa);
        }

        protected void Escribe(string nombre, string contenido)
        {
            File.WriteAllText(Ruta("xml/" + nombre), contenido);
        }

        protected XmlDocument Lee(string relativa)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Ruta(relativa));
            return doc;
        }

        // Value of an attribute of the first element of that name (prefix:Name) in a file
        protected string Atributo(string relativa, string elemento, string atributo)
        {
            // GetElementsByTagName matches the qualified name as written, prefix included. If no
            // element has that name, the cast gives null and GetAttribute throws.
            return ((XmlElement)Lee(relativa).GetElementsByTagName(elemento)[0]).GetAttribute(atributo);
        }

        // A CFDI 3.3 made by doxmlcfdi from Pares, as a host makes it
        protected void Factura(string nombre)
        {
            // Without initwcfdi, doxmlcfdi returns 1600. cfilexml names the file that it writes.
            w.initwcfdi();
            w.cfilexml = nombre;
            Assert.Equal(0, w.doxmlcfdi(Pares));
        }

        // Text of the QR code in an image, read by zbarimg
        protected string QR(string relativa)
        {
            // zbarimg must be on the PATH. --raw prints only the decoded text and -q drops the
            // summary.
            ProcessStartInfo zbar = new ProcessStartInfo("zbarimg", "--raw -q " + Ruta(relativa)) { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process p = Process.Start(zbar))
            {
                // The output is read to the end before waiting, so a full pipe cannot block the
                // child process.
                string texto = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return texto;
            }
        }
    }
}
