using System;
using System.IO;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.Tps.Controls
{
    /// <summary>
    /// The data of the pendant's four programmable keys, kept in an XML file beside the binaries.
    /// </summary>
    public class TpsProgrammableKeys : IDisposable
    {
        public enum ProgKeyNameEnum : int
        {
            Key_1 = 0,
            Key_2 = 1,
            Key_3 = 2,
            Key_4 = 3,
            Key_undef = 4
        }

        public enum ProgKeyTypeEnum : int
        {
            None = 0,
            Input = 1,
            Output = 2,
            System = 3
        }

        /// <summary>
        /// The actions of an output key, in the order of the key-pressed combo box.
        /// </summary>
        public enum KeyPressedEnum : int
        {
            Toggle = 0,
            SetToOne = 1,
            SetToZero = 2,
            PressRelease = 3,
            Pulse = 4
        }

        /// <summary>
        /// In the order of the allow-in-auto combo box.
        /// </summary>
        public enum AllowInAutoEnum : int
        {
            Yes = 0,
            No = 1
        }

        public class ProgKey
        {
            public ProgKeyNameEnum KeyName;
            public string KeyTarget;
            public KeyPressedEnum KeyPressed;
            public ProgKeyTypeEnum KeyType;
            public AllowInAutoEnum KeyAllowInAuto;
        }

        /// <summary>
        /// keyID[0] to keyID[3] hold keys 1 to 4.
        /// </summary>
        public ProgKey[] keyID;

        private static readonly string _fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TpsProgrammableKeys.xml");
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(ProgKey[]), new XmlRootAttribute("ProgrammableKeys"));

        public void GetKeyDataFromXMLFile()
        {
            using (FileStream stream = File.OpenRead(_fileName))
            {
                keyID = (ProgKey[])_serializer.Deserialize(stream);
            }
        }

        public void WriteKeyDataToXMLFile()
        {
            using (FileStream stream = File.Create(_fileName))
            {
                _serializer.Serialize(stream, keyID);
            }
        }

        public void Dispose()
        {
            keyID = null;
        }
    }
}
