// A host of wcfdi, as a program that calls it through COM would be: makes one invoice, seals it, has it stamped,
// asks its status, cancels it and asks again. Runs in the sample working folder (bin\ settings, xml\ files).
using System;
using garraRia;

class Program
{
    static void Muestra(wcfdi w, string paso, string resultado)
    {
        Console.WriteLine("{0}: myerror {1}  {2}", paso, w.myerror, resultado);
        if (!string.IsNullOrEmpty(w.mycerror)) Console.WriteLine("  mycerror: " + w.mycerror.Trim());
    }

    static void Main()
    {
        wcfdi w = new wcfdi();
        w.initwcfdi();
        w.cfilexml = "factura-" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";

        w.doxmlcfdi("Serie|A|Folio|1|Fecha|" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "|FormaPago|01|SubTotal|100.00|Moneda|MXN|Total|116.00|TipoDeComprobante|I|MetodoPago|PUE"
            + "|Receptor|Rfc<::>XAXX010101000<::>Nombre<::>Publico en general<::>UsoCFDI<::>G03"
            + "|Concepto|ClaveProdServ<::>84111506<::>Cantidad<::>1<::>ClaveUnidad<::>E48<::>Descripcion<::>Servicio de facturacion<::>ValorUnitario<::>100.00<::>Importe<::>100.00"
            + "|TotalImpuestosTrasladados|16.00|Traslado|Impuesto<::>002<::>TipoFactor<::>Tasa<::>TasaOCuota<::>0.160000<::>Importe<::>16.00");
        Muestra(w, "doxmlcfdi", "xml\\" + w.cfilexml);

        w.doautosellado();
        Muestra(w, "doautosellado", "Sello " + w.mysealed);

        w.dotimbra();
        string uuid = w.myuuid;
        Muestra(w, "dotimbra", "UUID " + uuid + ", QR " + w.cfilebidimensional);

        w.doestatustimbrado(0, uuid);
        Muestra(w, "doestatustimbrado", string.Join(" | ", w.myestatustimbrado));

        w.docancelatimbrado("", uuid);
        Muestra(w, "docancelatimbrado", uuid);

        w.doestatustimbrado(0, uuid);
        Muestra(w, "doestatustimbrado", string.Join(" | ", w.myestatustimbrado));
    }
}
