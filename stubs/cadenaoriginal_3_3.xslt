<?xml version="1.0" encoding="UTF-8"?>
<!-- Stand-in for the SAT's cadena original 3.3 stylesheet (cadenaoriginal_3_3.xslt), which is not in this repository:
     "||", each attribute value of cfdi:Comprobante and of the elements inside it in document order, each followed by "|",
     then "|". Sello, Certificado, namespace and schemaLocation attributes, cfdi:Complemento and cfdi:Addenda are left out. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:cfdi="http://www.sat.gob.mx/cfd/3">
  <xsl:output method="text" encoding="UTF-8"/>
  <xsl:template match="/">||<xsl:apply-templates select="cfdi:Comprobante"/>|</xsl:template>
  <xsl:template match="*">
    <xsl:for-each select="@*[not(name()='Sello' or name()='Certificado' or local-name()='schemaLocation')]"><xsl:value-of select="."/>|</xsl:for-each>
    <xsl:apply-templates select="*[not(self::cfdi:Complemento or self::cfdi:Addenda)]"/>
  </xsl:template>
</xsl:stylesheet>
