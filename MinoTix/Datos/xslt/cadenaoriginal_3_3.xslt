<?xml version="1.0" encoding="UTF-8"?>
<!-- Cadena original del CFDI 3.3: Comprobante, CfdiRelacionados, Emisor, Receptor, Conceptos (con sus
     impuestos), Impuestos y Complemento, en el orden de atributos del esquema. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:cfdi="http://www.sat.gob.mx/cfd/3">
  <xsl:import href="complementos.xslt"/>
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>
  <xsl:template match="/">|<xsl:apply-templates select="/cfdi:Comprobante"/>||</xsl:template>
  <xsl:template match="cfdi:Comprobante">
    <xsl:call-template name="Atributos">
      <xsl:with-param name="lista" select="'Version Serie? Folio? Fecha FormaPago? NoCertificado CondicionesDePago? SubTotal Descuento?
        Moneda TipoCambio? Total TipoDeComprobante MetodoPago? LugarExpedicion Confirmacion?'"/>
    </xsl:call-template>
    <xsl:for-each select="cfdi:CfdiRelacionados">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'TipoRelacion'"/></xsl:call-template>
      <xsl:for-each select="cfdi:CfdiRelacionado">
        <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'UUID'"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="cfdi:Emisor">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Rfc Nombre? RegimenFiscal'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfdi:Receptor">
      <xsl:call-template name="Atributos">
        <xsl:with-param name="lista" select="'Rfc Nombre? ResidenciaFiscal? NumRegIdTrib? UsoCFDI'"/>
      </xsl:call-template>
    </xsl:for-each>
    <xsl:apply-templates select="cfdi:Conceptos/cfdi:Concepto"/>
    <xsl:for-each select="cfdi:Impuestos">
      <xsl:for-each select="cfdi:Retenciones/cfdi:Retencion">
        <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Impuesto Importe'"/></xsl:call-template>
      </xsl:for-each>
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'TotalImpuestosRetenidos?'"/></xsl:call-template>
      <xsl:for-each select="cfdi:Traslados/cfdi:Traslado">
        <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Impuesto TipoFactor TasaOCuota Importe'"/></xsl:call-template>
      </xsl:for-each>
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'TotalImpuestosTrasladados?'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:apply-templates select="cfdi:Complemento/*"/>
  </xsl:template>
  <xsl:template match="cfdi:Concepto">
    <xsl:call-template name="Atributos">
      <xsl:with-param name="lista" select="'ClaveProdServ NoIdentificacion? Cantidad ClaveUnidad Unidad? Descripcion ValorUnitario Importe Descuento?'"/>
    </xsl:call-template>
    <xsl:for-each select="cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Base Impuesto TipoFactor TasaOCuota? Importe?'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfdi:Impuestos/cfdi:Retenciones/cfdi:Retencion">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Base Impuesto TipoFactor TasaOCuota Importe'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfdi:InformacionAduanera">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'NumeroPedimento'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfdi:CuentaPredial">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Numero'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:apply-templates select="cfdi:ComplementoConcepto/*"/>
    <xsl:for-each select="cfdi:Parte">
      <xsl:call-template name="Atributos">
        <xsl:with-param name="lista" select="'ClaveProdServ NoIdentificacion? Cantidad Unidad? Descripcion ValorUnitario? Importe?'"/>
      </xsl:call-template>
      <xsl:for-each select="cfdi:InformacionAduanera">
        <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'NumeroPedimento'"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
