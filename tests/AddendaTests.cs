/*
 * Tests the customer addenda jobs. Each job reads xml/f.xml, written from Muestra.Cfdi before
 * every test, and writes xml/ADD-f.xml, which the assertions read back. Besides the values passed
 * in, some assertions check values that a job copies from the CFDI itself. Others check that
 * optional parts are left out when their data is missing.
 */
using System.IO;
using Xunit;

namespace garraRia.Tests
{
    // Customer addenda: each job writes ADD-<file> beside the CFDI, with its customer's nodes in cfdi:Addenda
    public class AddendaTests : Muestra
    {
        public AddendaTests()
        {
            // xunit builds a new instance for each test, so every test starts with this file in
            // its own folder.
            Escribe("f.xml", Cfdi);
        }

        [Fact]
        public void Chedraui()
        {
            w.dochedrahui("f.xml", "ORDEN;PROVEEDOR", "4500123;998877");
            Assert.Equal("", w.mycerror);
            // Names and values are split on ';' and paired by position. So ORDEN;PROVEEDOR with
            // 4500123;998877 gives two NEMONICO nodes, the second being PROVEEDOR with 998877.
            var nemonicos = Lee("xml/ADD-f.xml").GetElementsByTagName("mf:NEMONICO");
            Assert.Equal(2, nemonicos.Count);
            Assert.Equal("PROVEEDOR", nemonicos[1].Attributes["nombre"].Value);
            Assert.Equal("998877", nemonicos[1].InnerText);

            // The file is deleted first, so its absence below shows that a mismatch between the
            // count of names and values writes nothing.
            File.Delete(Ruta("xml/ADD-f.xml"));
            w.dochedrahui("f.xml", "ORDEN;PROVEEDOR", "4500123");
            Assert.Contains("TIPO y TEXTO no tienen el mismo tamaño", w.mycerror);
            Assert.False(File.Exists(Ruta("xml/ADD-f.xml")));
        }

        [Fact]
        public void Emerson()
        {
            w.doemerson("f.xml", "PRV1", "OC-77", "REC-9", "");
            Assert.Equal("", w.mycerror);
            // No currency is passed, so MXN comes from the CFDI's Moneda.
            Assert.Equal("MXN", Atributo("xml/ADD-f.xml", "General", "Moneda"));
            Assert.Equal("OC-77", Atributo("xml/ADD-f.xml", "General", "NumOrdenCompra"));
        }

        [Fact]
        public void Sanofi()
        {
            w.dosanofi("f.xml", "OC-1", "PRV2", "cuentas@cliente.example");
            // 232.00 is the CFDI's Total. The concepts are numbered with four digits, so the
            // second is 0002, and its unit is taken from that Concepto's Unidad.
            Assert.Equal("232.00", Atributo("xml/ADD-f.xml", "header", "IMP_TOTAL"));
            Assert.Equal("1", Atributo("xml/ADD-f.xml", "header", "FCTCONV"));
            var conceptos = Lee("xml/ADD-f.xml").GetElementsByTagName("concepto");
            Assert.Equal(2, conceptos.Count);
            Assert.Equal("0002", conceptos[1].Attributes["NUM_LINEA"].Value);
            Assert.Equal("Caja", conceptos[1].Attributes["UNIDAD_MEDIDA"].Value);

            // The CFDI 3.3 retenciones total, not a Concepto's Impuestos
            Escribe("r.xml", Cfdi.Replace("Importe='0'/>", "Importe='0'><cfdi:Impuestos/></cfdi:Concepto>").Replace("<cfdi:Impuestos T", "<cfdi:Impuestos TotalImpuestosRetenidos='20.00' T"));
            w.dosanofi("r.xml", "OC-1", "PRV2", "cuentas@cliente.example");
            // The first Replace nests an empty Impuestos in the second Concepto, which comes
            // before the Comprobante's own Impuestos. The second Replace adds
            // TotalImpuestosRetenidos only to the Comprobante's node, so 20.00 shows the job reads
            // the right node.
            Assert.Equal("20.00", Atributo("xml/ADD-r.xml", "header", "IMP_RETENCION"));
        }

        [Fact]
        public void Amazon()
        {
            w.doamazon("f.xml", "Pedido web", "ID-1", "Color", "Rojo");
            Assert.Equal("", w.mycerror);
            // The first argument becomes TextoLibre and the last becomes valorDelAtributo.
            Assert.Equal("Pedido web", Atributo("xml/ADD-f.xml", "amazon:ElementosAmazon", "TextoLibre"));
            Assert.Equal("Rojo", Atributo("xml/ADD-f.xml", "amazon:LosAtributos", "valorDelAtributo"));
        }

        [Fact]
        public void Mabe()
        {
            const string encabezado = "FACTURA<;>F100<;>2026-12-01<;>OC123<;>REF1<;><;>MXN<;><;><;>PROV9<;>PLANTA1<;><;><;><;>";
            const string detalle = "A1<::>Tornillo<::>PZA<::>2<::>100.00<::><::>200.00<::><.>A2<::>Tuerca<::>PZA<::>1<::>0<::><::>0<::>";
            // encabezado is split on <;>, with folio F100 as its second field. detalle lines are
            // split on <.> and their fields on <::>, so two lines give two Detalle nodes. Each tax
            // string holds a name, a rate and an amount, with the amount third.
            w.domabe("f.xml", encabezado, detalle, "<;><;><;>200.00<;>232.00", "IVA<::>0.16<::>32.00", "ISR<::>0.10<::>20.00");
            Assert.Equal("", w.mycerror);
            Assert.Equal("F100", Atributo("xml/ADD-f.xml", "mabe:Factura", "folio"));
            Assert.Equal(2, Lee("xml/ADD-f.xml").GetElementsByTagName("mabe:Detalle").Count);
            Assert.Equal("32.00", Atributo("xml/ADD-f.xml", "mabe:Traslado", "importe"));
            Assert.Equal("20.00", Atributo("xml/ADD-f.xml", "mabe:Retencion", "importe"));
            Assert.Equal("232.00", Atributo("xml/ADD-f.xml", "mabe:Total", "importe"));

            // Without retenciones (the parameter's default) the node is left out
            File.Delete(Ruta("xml/ADD-f.xml"));
            w.domabe("f.xml", encabezado, detalle, "<;><;><;>200.00<;>232.00", "IVA<::>0.16<::>32.00");
            Assert.Equal("32.00", Atributo("xml/ADD-f.xml", "mabe:Traslado", "importe"));
            Assert.Equal(0, Lee("xml/ADD-f.xml").GetElementsByTagName("mabe:Retenciones").Count);

            // Nor the Detalles without detalle
            File.Delete(Ruta("xml/ADD-f.xml"));
            w.domabe("f.xml", encabezado, "", "<;><;><;>200.00<;>232.00", "IVA<::>0.16<::>32.00");
            Assert.Equal("232.00", Atributo("xml/ADD-f.xml", "mabe:Total", "importe"));
            Assert.Equal(0, Lee("xml/ADD-f.xml").GetElementsByTagName("mabe:Detalles").Count);
        }
    }
}
