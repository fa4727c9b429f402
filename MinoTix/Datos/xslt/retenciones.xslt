<?xml version="1.0" encoding="UTF-8"?>
<!-- Cadena original de Retenciones e información de pagos 1.0: Retenciones, Emisor, Receptor, Periodo,
     Totales (con ImpRetenidos) y Complemento. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:retenciones="http://www.sat.gob.mx/esquemas/retencionpago/1">
  <xsl:import href="utilerias.xslt"/>
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>
  <xsl:template match="/">|<xsl:apply-templates select="/retenciones:Retenciones"/>||</xsl:template>
  <xsl:template match="retenciones:Retenciones">
    <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Version FolioInt? NumCert FechaExp CveRetenc DescRetenc?'"/></xsl:call-template>
    <xsl:for-each select="retenciones:Emisor">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'RFCEmisor NomDenRazSocE? CURPE?'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="retenciones:Receptor">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'Nacionalidad'"/></xsl:call-template>
      <xsl:for-each select="retenciones:Nacional">
        <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'RFCRecep NomDenRazSocR? CURPR?'"/></xsl:call-template>
      </xsl:for-each>
      <xsl:for-each select="retenciones:Extranjero">
        <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'NumRegIdTrib? NomDenRazSocR'"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:for-each select="retenciones:Periodo">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'MesIni MesFin Ejerc'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="retenciones:Totales">
      <xsl:call-template name="Atributos">
        <xsl:with-param name="lista" select="'montoTotOperacion montoTotGrav montoTotExent montoTotRet'"/>
      </xsl:call-template>
      <xsl:for-each select="retenciones:ImpRetenidos">
        <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'BaseRet? Impuesto? montoRet TipoPagoRet'"/></xsl:call-template>
      </xsl:for-each>
    </xsl:for-each>
    <xsl:apply-templates select="retenciones:Complemento/*" mode="nodo"/>
  </xsl:template>
</xsl:stylesheet>
