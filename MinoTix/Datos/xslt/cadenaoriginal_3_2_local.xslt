<?xml version="1.0" encoding="UTF-8"?>
<!-- Variante "local" de cadenaoriginal_3_2.xslt: da la misma cadena original. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:import href="cadenaoriginal_3_2.xslt"/>
  <xsl:output method="text" version="1.0" encoding="UTF-8" indent="no"/>
</xsl:stylesheet>
