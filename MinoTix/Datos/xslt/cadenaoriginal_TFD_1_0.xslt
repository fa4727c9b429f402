<?xml version="1.0" encoding="UTF-8"?>
<!-- Cadena original del Timbre Fiscal Digital 1.0: ||version|UUID|FechaTimbrado|selloCFD|noCertificadoSAT|| -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:tfd="http://www.sat.gob.mx/TimbreFiscalDigital">
  <xsl:import href="utilerias.xslt"/>
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>
  <xsl:template match="tfd:TimbreFiscalDigital">
    <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="'version UUID FechaTimbrado selloCFD noCertificadoSAT'"/></xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
