<?xml version="1.0" encoding="UTF-8"?>
<!-- Complementos que entran en la cadena original del comprobante (nodos hijos de Complemento). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
  xmlns:implocal="http://www.sat.gob.mx/implocal" xmlns:iedu="http://www.sat.gob.mx/iedu"
  xmlns:pago10="http://www.sat.gob.mx/Pagos" xmlns:detallista="http://www.sat.gob.mx/detallista">
  <xsl:import href="cadenaoriginal_nomina11.xslt"/>
  <xsl:import href="cadenaoriginal_nomina12.xslt"/>
  <xsl:import href="ComercioExterior10.xslt"/>
  <xsl:import href="ComercioExterior11.xslt"/>
  <xsl:template match="implocal:ImpuestosLocales">
    <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'version TotaldeRetenciones TotaldeTraslados'"/></xsl:call-template>
    <xsl:for-each select="implocal:RetencionesLocales">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'ImpLocRetenido TasadeRetencion Importe'"/></xsl:call-template>
    </xsl:for-each>
    <xsl:for-each select="implocal:TrasladosLocales">
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'ImpLocTrasladado TasadeTraslado Importe'"/></xsl:call-template>
    </xsl:for-each>
  </xsl:template>
  <xsl:template match="iedu:instEducativas | pago10:Pagos | detallista:detallista">
    <xsl:apply-templates select="." mode="nodo"/>
  </xsl:template>
</xsl:stylesheet>
