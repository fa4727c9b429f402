<?xml version="1.0" encoding="UTF-8"?>
<!-- Cadena original del complemento Comercio Exterior 1.1: los atributos de cada nodo en el orden del documento. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:cce11="http://www.sat.gob.mx/ComercioExterior11">
  <xsl:import href="utilerias.xslt"/>
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>
  <xsl:template match="cce11:ComercioExterior"><xsl:apply-templates select="." mode="nodo"/></xsl:template>
</xsl:stylesheet>
