<?xml version="1.0" encoding="UTF-8"?>
<!-- Cadena original del complemento Nómina 1.1: los atributos de cada nodo en el orden del documento. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:nomina="http://www.sat.gob.mx/nomina">
  <xsl:import href="utilerias.xslt"/>
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>
  <xsl:template match="nomina:Nomina"><xsl:apply-templates select="." mode="nodo"/></xsl:template>
</xsl:stylesheet>
