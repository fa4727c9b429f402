// Stand-in for the DPFP fingerprint reader SDK (no reader here): a capture is the bytes of a sample
// file, a template keeps the bytes it was enrolled from, and a capture verifies against a template
// when both hold the same bytes.
using System;
using System.IO;

namespace DPFP
{
    public class FeatureSet
    {
        internal byte[] Datos;

        internal FeatureSet(byte[] datos)
        {
            Datos = datos;
        }

        /// <summary>
        /// Lee la captura del archivo de muestra que nombra la variable de entorno DPFP_MUESTRA;
        /// sin variable o sin archivo no hay captura (null).
        /// </summary>
        internal static FeatureSet Capturar()
        {
            string muestra = Environment.GetEnvironmentVariable("DPFP_MUESTRA");
            if (String.IsNullOrEmpty(muestra) || !File.Exists(muestra))
                return null;
            return new FeatureSet(File.ReadAllBytes(muestra));
        }
    }

    public class Template
    {
        internal byte[] Datos;

        internal Template(byte[] datos)
        {
            Datos = datos;
        }

        public Template(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            Datos = ms.ToArray();
        }

        public void Serialize(Stream stream)
        {
            stream.Write(Datos, 0, Datos.Length);
        }
    }

    namespace Verification
    {
        public class Verification
        {
            public class Result
            {
                public bool Verified;
            }

            public void Verify(FeatureSet FeatureSet, Template Template, ref Result Result)
            {
                Result.Verified = System.Linq.Enumerable.SequenceEqual(FeatureSet.Datos, Template.Datos);
            }
        }
    }

    namespace Error
    {
        public class SDKException : Exception
        {
        }
    }

    namespace Gui
    {
        public enum EventHandlerStatus
        {
            Success,
            Failure
        }
    }
}
