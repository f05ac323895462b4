namespace Norlebex.PhonemeTest.ApplicationServices.Noah.PublicDataFormat
{
/// <remarks/>
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.norlebex.com/PhonemeTest")]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
[System.SerializableAttribute()]
public enum LogatomType {
    
    /// <remarks/>
    Unclear,
    
    /// <remarks/>
    ABa,
    
    /// <remarks/>
    ADa,
    
    /// <remarks/>
    AFa,
    
    /// <remarks/>
    AGa,
    
    /// <remarks/>
    AHa,
    
    /// <remarks/>
    AJa,
    
    /// <remarks/>
    AKa,
    
    /// <remarks/>
    ALa,
    
    /// <remarks/>
    AMa,
    
    /// <remarks/>
    ANa,
    
    /// <remarks/>
    APa,
    
    /// <remarks/>
    ARa,
    
    /// <remarks/>
    ASa,
    
    /// <remarks/>
    ASa5,
    
    /// <remarks/>
    ASa533,
    
    /// <remarks/>
    ASa566,
    
    /// <remarks/>
    ASa6,
    
    /// <remarks/>
    ASa6org,
    
    /// <remarks/>
    ASa9,
    
    /// <remarks/>
    ASa9org,
    
    /// <remarks/>
    AScha,
    
    /// <remarks/>
    AScha3,
    
    /// <remarks/>
    AScha3org,
    
    /// <remarks/>
    AScha5,

    /// <remarks/>
    AScha5org,
    
    /// <remarks/>
    ATa,
    
    /// <remarks/>
    ATHa,
    
    /// <remarks/>
    AVa,
    
    /// <remarks/>
    AZa,
    
    /// <remarks/>
    SAs,
    
    /// <remarks/>
    A_AE,
    
    /// <remarks/>
    A_E,
    
    /// <remarks/>
    A_I,
    
    /// <remarks/>
    A_O,
    
    /// <remarks/>
    A_OE,
    
    /// <remarks/>
    A_U,
    
    /// <remarks/>
    A_UE,
    
    /// <remarks/>
    AScha1,
}
}
