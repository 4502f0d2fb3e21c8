// A stand-in for the commercial IrisSkin skinning engine, which no registry serves. It holds the
// settings that SimpleSync's designer code gives it and does nothing with them: it draws nothing and
// reads no skin file or stream, so the window keeps the plain WinForms look.
using System.ComponentModel;
using System.IO;

namespace Sunisoft.IrisSkin
{
    public class SkinEngine : Component
    {
        /// <summary>Takes the form to be skinned, which this stand-in leaves as it is.</summary>
        public SkinEngine(Component component)
        {
        }

        public string SerialNumber { get; set; }

        public string SkinFile { get; set; }

        public Stream SkinStreamMain { get; set; }
    }
}
