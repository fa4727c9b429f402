<?xml version="1.0" encoding="UTF-8"?>
<!-- Nodos comunes a CFD 2.0/2.2 y CFDI 3.0/3.2; cada versión pone los atributos de su Comprobante. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:cfd="http://www.sat.gob.mx/cfd/2" xmlns:cfdi="http://www.sat.gob.mx/cfd/3">
  <xsl:import href="complementos.xslt"/>
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>
  <xsl:template match="/">|<xsl:apply-templates select="/cfd:Comprobante | /cfdi:Comprobante"/>||</xsl:template>
  <!-- Después de los atributos del Comprobante. -->
  <xsl:template name="Nodos">
    <xsl:apply-templates select="cfd:Emisor | cfdi:Emisor"/>
    <xsl:apply-templates select="cfd:Receptor | cfdi:Receptor"/>
    <xsl:apply-templates select="cfd:Conceptos/cfd:Concepto | cfdi:Conceptos/cfdi:Concepto"/>
    <xsl:apply-templates select="cfd:Impuestos | cfdi:Impuestos"/>
    <xsl:apply-templates select="cfd:Complemento/* | cfdi:Complemento/*"/>
  </xsl:template>
  <xsl:template match="cfd:Emisor | cfdi:Emisor">
    <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'rfc nombre?'"/></xsl:call-template>
    <xsl:apply-templates select="cfd:DomicilioFiscal | cfdi:DomicilioFiscal"/>
    <xsl:apply-templates select="cfd:ExpedidoEn | cfdi:ExpedidoEn"/>
    <xsl:for-each select="cfd:RegimenFiscal | cfdi:RegimenFiscal">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Regimen'"/></xsl:call-template>
    </xsl:for-each>
  </xsl:template>
  <xsl:template match="cfd:Receptor | cfdi:Receptor">
    <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'rfc nombre?'"/></xsl:call-template>
    <xsl:apply-templates select="cfd:Domicilio | cfdi:Domicilio"/>
  </xsl:template>
  <xsl:template match="cfd:DomicilioFiscal | cfdi:DomicilioFiscal | cfd:ExpedidoEn | cfdi:ExpedidoEn | cfd:Domicilio | cfdi:Domicilio">
    <xsl:call-template name="Atributos">
      <xsl:with-param name="lista" select="'calle? noExterior? noInterior? colonia? localidad? referencia? municipio? estado? pais codigoPostal?'"/>
    </xsl:call-template>
  </xsl:template>
  <xsl:template match="cfd:Concepto | cfdi:Concepto | cfd:Parte | cfdi:Parte">
    <xsl:call-template name="Atributos">
      <xsl:with-param name="lista" select="'cantidad unidad? noIdentificacion? descripcion valorUnitario? importe?'"/>
    </xsl:call-template>
    <xsl:for-each select="cfd:InformacionAduanera | cfdi:InformacionAduanera">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'numero fecha aduana?'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="cfd:CuentaPredial | cfdi:CuentaPredial">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'numero'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:apply-templates select="cfd:ComplementoConcepto/* | cfdi:ComplementoConcepto/*"/>
    <xsl:apply-templates select="cfd:Parte | cfdi:Parte"/>
  </xsl:template>
  <xsl:template match="cfd:Impuestos | cfdi:Impuestos">
    <xsl:for-each select="cfd:Retenciones/cfd:Retencion | cfdi:Retenciones/cfdi:Retencion">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'impuesto importe'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'totalImpuestosRetenidos?'"/></xsl:call-template>
    <xsl:for-each select="cfd:Traslados/cfd:Traslado | cfdi:Traslados/cfdi:Traslado">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'impuesto tasa importe'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'totalImpuestosTrasladados?'"/></xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
