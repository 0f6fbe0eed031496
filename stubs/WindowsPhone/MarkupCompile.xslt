<?xml version="1.0" encoding="utf-8"?>
<!-- Stands in for the Windows Phone 8 SDK's markup compiler: from one .xaml it writes the partial class
     with a field for each x:Name and InitializeComponent(), which loads the markup and looks each named
     element up. WindowsPhone.targets runs it at build time. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:x="http://schemas.microsoft.com/winfx/2006/xaml">
  <xsl:output method="text"/>
  <xsl:param name="Uri"/>

  <!-- The named elements are all of the presentation namespace, whose controls stand in System.Windows.Controls. -->
  <xsl:template match="/*">
    <xsl:text>// Generated from the markup at build time.&#10;namespace </xsl:text>
    <xsl:value-of select="substring-before(@x:Class, '.')"/>
    <xsl:text>&#10;{&#10;    public partial class </xsl:text>
    <xsl:value-of select="substring-after(@x:Class, '.')"/>
    <xsl:text>&#10;    {&#10;</xsl:text>
    <xsl:for-each select="//*[@x:Name]">
      <xsl:value-of select="concat('        internal System.Windows.Controls.', local-name(), ' ', @x:Name, ';&#10;')"/>
    </xsl:for-each>
    <xsl:text>        private bool contentLoaded;&#10;&#10;        public void InitializeComponent()&#10;        {&#10;</xsl:text>
    <xsl:text>            if (contentLoaded)&#10;            {&#10;                return;&#10;            }&#10;            contentLoaded = true;&#10;</xsl:text>
    <xsl:value-of select="concat('            System.Windows.Application.LoadComponent(this, new System.Uri(&quot;', $Uri, '&quot;, System.UriKind.Relative));&#10;')"/>
    <xsl:for-each select="//*[@x:Name]">
      <xsl:value-of select="concat('            ', @x:Name, ' = (System.Windows.Controls.', local-name(), ')FindName(&quot;', @x:Name, '&quot;);&#10;')"/>
    </xsl:for-each>
    <xsl:text>        }&#10;    }&#10;}&#10;</xsl:text>
  </xsl:template>
</xsl:stylesheet>
