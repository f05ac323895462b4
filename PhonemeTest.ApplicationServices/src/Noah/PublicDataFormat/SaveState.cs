namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
/// <remarks/>
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
public enum SaveState {
    
    /// <remarks/>
    InProgress,
    
    /// <remarks/>
    Final,
}
}
