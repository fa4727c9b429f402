<?xml version="1.0" encoding="UTF-8"?>
<!-- Plantillas comunes de la cadena original: cada valor va precedido de "|" y con sus espacios normalizados. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <!-- Atributo requerido: siempre se escribe, aunque falte. -->
  <xsl:template name="Requerido">
    <xsl:param name="valor"/>|<xsl:value-of select="normalize-space($valor)"/>
  </xsl:template>
  <!-- Atributo opcional: solo si viene en el documento. -->
  <xsl:template name="Opcional">
    <xsl:param name="valor"/>
    <xsl:if test="$valor">|<xsl:value-of select="normalize-space($valor)"/></xsl:if>
  </xsl:template>
  <!-- Atributos del nodo actual en el orden de la lista; "?" al final del nombre lo marca opcional. -->
  <xsl:template name="Atributos">
    <xsl:param name="lista"/>
    <xsl:if test="normalize-space($lista)">
      <xsl:variable name="l" select="concat(normalize-space($lista), ' ')"/>
      <xsl:variable name="nom" select="substring-before($l, ' ')"/>
      <xsl:choose>
        <xsl:when test="substring($nom, string-length($nom)) = '?'">
          <xsl:call-template name="Opcional">
            <xsl:with-param name="valor" select="@*[local-name() = substring($nom, 1, string-length($nom) - 1)]"/>
          </xsl:call-template>
        </xsl:when>
        <xsl:otherwise>
          <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="@*[local-name() = $nom]"/></xsl:call-template>
        </xsl:otherwise>
      </xsl:choose>
      <xsl:call-template name="Atributos"><xsl:with-param name="lista" select="substring-after($l, ' ')"/></xsl:call-template>
    </xsl:if>
  </xsl:template>
  <!-- Nodo de complemento: sus atributos en el orden del documento y después sus nodos hijos. -->
  <xsl:template match="*" mode="nodo">
    <xsl:for-each select="@*[namespace-uri() != 'http://www.w3.org/2001/XMLSchema-instance']">
      <xsl:call-template name="Requerido"><xsl:with-param name="valor" select="."/></xsl:call-template>
    </xsl:for-each>
    <xsl:apply-templates select="*" mode="nodo"/>
  </xsl:template>
  <!-- Un complemento solo (sin comprobante) da su propia cadena. -->
  <xsl:template match="/">|<xsl:apply-templates select="*"/>||</xsl:template>
</xsl:stylesheet>
