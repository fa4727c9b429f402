using System;
using Microsoft.Win32;


namespace EvdaTra
    {
    /// <summary>
    ///Clase para definir las propiedade a emplear en el proxy
    /// </summary>
    public class ProxyConfig
        {

        public enum WcfServiceProvider
            {

                ///<summary>
                ///Especifica que se utilizaran los servicios de desarrollo, los cuales hacen uso de
                ///Certificados de prueba del SAT, por lo tanto los CFDI expedidos con estos certificados no poseen 
                ///validez legal
                ///</summary>
                Development,

	          ///<summary>
                ///Especifica que se utilizaran los servicios de Preproduccion
                ///llos cuales hacen uso de
                ///Certificados de produccion del SAT, por lo tanto los CFDI expedidos con estos certificados SI poseen 
                ///validez legal. ESTOS SERVICIOS SOLO SON PARA FACTURAS DE PRUEBA
                ///</summary>
                PreProduction,

	        /// <summary>
	          ///Especifica que se utilizaran los servicios de Produccion
                ///llos cuales hacen uso de
                ///Certificados de produccion del SAT, por lo tanto los CFDI expedidos con estos certificados SI poseen 
                ///validez legal
                ///</summary>
	        Production}

        /// <summary>
        /// Obtiene la URL del Proveedor del Servicio WCF de acuerdo a la configuracion de la instancia
        /// </summary>
        internal string UrlServiceProvider
            {
            get {
                #if DEBUG
                return _urlprovider =(EvdaTra.AlmeliaProxy.IsDevelopmentEnviroment)?ProxyConfig.UrlDesarrollo:ProxyConfig.UrlProduccion;
                #else
                return _urlprovider=UrlProduccion;
                #endif
                }

            }
        /// <summary>
        /// Obtiene el idioma del mensaje si es una BizTalkMessage
        /// </summary>
        internal string LanguageResponse
            {
            get { return _language; }

            }

        private string _urlprovider;

        /// <summary>
        /// Obtiene la contraseña para el servicio WCF del RolUsuario al instanciar la clase proxy CFDI
        /// </summary>
        internal string PasswordServiceProvider
            {
            get { return _password; }


            }
        /// <summary>
        /// Obtiene el nombre del RolUsuario para el servicio WCF al instanciar la clase proxy CFDI
        /// </summary>
        internal string UserNameServiceProvider
            {
            get { return _username; }

            }


        #region Urls
        /// <summary>
        /// Gets the Test URL Almelia 3.1
		/// </summary>
        internal const string UrlDesarrollo= "https://cfdidemo.timbrado.example:8080/TimbradoPreProdCFDIv33.svc?singleWsdl";
		 


        /// <summary>
        /// Gets the Production URL Almelia 3.1
		/// </summary>
        internal const string UrlProduccion= "https://cfdipac.timbrado.example:8080/TimbradoCFDIv33.svc?singleWsdl";
        #endregion

        #region Credenciales

        private static string _username = "YOUR_USERNAME";
        private static string _password = "YOUR_PASSWORD";
        private string _language = "ESLP";
        #endregion
        private static WcfServiceProvider _tipoProveedor ;

        #region Constructores



        public ProxyConfig()
            {/*Constructor default*/
            }

        /// <summary>
        /// Obtiene el tipo de proveedor WCF, seleccionado por la instancia 
        /// </summary>
        public static WcfServiceProvider GetProviderType()
            {
            return _tipoProveedor;
            }
       




        static ProxyConfig()
            {
            try
                {

                GetCredentialsFromRegistry();

                }
            catch(Exception ex)
                {
                    throw new Exception(ex.Message);
                }



            }

        public static void GetCredentialsFromRegistry()
            {

            GetKeyValue();

            RegistryKey llave =
                Registry.LocalMachine.OpenSubKey(@"SYSTEM\InstanceAlmeliaProxy");
            if (llave == null)
            {
                try
                {
                    llave = Registry.LocalMachine.CreateSubKey(@"SYSTEM\InstanceAlmeliaProxy");
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException)
                {
                    // Sin derechos para crear la llave de la máquina (usuario no administrador): quedan los valores por defecto
                    return;
                }

                llave.SetValue("UserName",_username);
                llave.SetValue("Password", _password);
                llave.SetValue("WCFProvider", (int)GetProviderType());
            }
            llave.Close();

            }

        public static void GetKeyValue()
            {
            RegistryKey llave =
            Registry.LocalMachine.OpenSubKey(@"SYSTEM\InstanceAlmeliaProxy");

            if(llave != null)
                {
                _username = (string)llave.GetValue("UserName");
                _password = (string)llave.GetValue("Password");
                _tipoProveedor =  (WcfServiceProvider)llave.GetValue("WCFProvider");
                llave.Close();
                }

            }
        #endregion
        }

    /// <summary>
    /// Indica si la instancia usa los servicios de desarrollo
    /// </summary>
    internal static class AlmeliaProxy
        {
        internal static bool IsDevelopmentEnviroment { get; set; }
        }
    }
