<?xml version="1.0" encoding="UTF-8"?>
<!-- Cadena original del comprobante CFDI 3.2: atributos del Comprobante, Emisor, Receptor, Conceptos, Impuestos y Complemento. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:cfd="http://www.sat.gob.mx/cfd/2" xmlns:cfdi="http://www.sat.gob.mx/cfd/3">
  <xsl:import href="cfd_comun.xslt"/>
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>
  <xsl:template match="cfd:Comprobante | cfdi:Comprobante">
    <xsl:call-template name="Atributos">
      <xsl:with-param name="lista" select="'version fecha tipoDeComprobante formaDePago condicionesDePago? subTotal descuento? TipoCambio? Moneda? total metodoDePago LugarExpedicion NumCtaPago? FolioFiscalOrig? SerieFolioFiscalOrig? FechaFolioFiscalOrig? MontoFolioFiscalOrig?'"/>
    </xsl:call-template>
    <xsl:call-template name="Nodos"/>
  </xsl:template>
</xsl:stylesheet>
